using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace EldeRex.Avatar {

	/// <summary>
	/// One avatar: its name, emotion, width, skin colour and clothing items by tab, saved as
	/// key=value lines in a text file.
	/// </summary>
	public class AvatarDresser : MonoBehaviour {

		public string avatarName;
		public string emotion;
		public float XScalePercentage;
		public Color skinColour;
		public Dictionary<string, string> clothing;
		public SkeletonAnimation skeleton;
		/// <summary>
		/// Loads the user's own avatar once ready, for a screen that asks for no load itself.
		/// </summary>
		public bool loadUserAvatarWhenReady;

		public delegate void AvatarEvent();
		public event AvatarEvent OnAvatarReady;
		public event AvatarEvent OnAvatarLoaded;

		private string saveFile;
		private bool ready;

		/// <summary>
		/// The user's own avatar is saved into the profile's folder as it is named at save time.
		/// </summary>
		public string AvatarSaveFileName {
			get { return saveFile ?? Path.Combine(User.PersistentDataFolder, "Avatars", "default.txt"); }
		}

		void Update() {
			if (ready)
				return;
			ready = true;
			if (loadUserAvatarWhenReady)
				LoadUserAvatar();
			if (OnAvatarReady != null)
				OnAvatarReady();
		}

		public void LoadUserAvatar() {
			saveFile = null;
			Load(File.Exists(AvatarSaveFileName) ? AvatarSaveFileName : null);
		}

		public void LoadAvatar(string fileName) {
			saveFile = fileName;
			Load(fileName);
		}

		/// <summary>
		/// The base look, saved later to a new file in the profile's Avatars folder.
		/// </summary>
		public void LoadBaseAvatar() {
			int number = 1;
			do
				saveFile = Path.Combine(User.PersistentDataFolder, "Avatars", "member" + number++ + ".txt");
			while (File.Exists(saveFile));
			Load(null);
		}

		public void SetEmotion(string emotionName) {
			emotion = emotionName;
			skeleton.AnimationName = emotionName;
		}

		public void SaveAvatar() {
			List<string> lines = new List<string> {
				"name=" + avatarName,
				"emotion=" + emotion,
				"xscale=" + XScalePercentage.ToString("R", CultureInfo.InvariantCulture),
				"skin=" + string.Join(" ", new[] { skinColour.r, skinColour.g, skinColour.b }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)))
			};
			lines.AddRange(clothing.Select(item => "item." + item.Key + "=" + item.Value));
			Directory.CreateDirectory(Path.GetDirectoryName(AvatarSaveFileName));
			File.WriteAllLines(AvatarSaveFileName, lines);
		}

		private void Load(string fileName) {
			Dictionary<string, string> saved = new Dictionary<string, string>();
			if (fileName != null) {
				foreach (string line in File.ReadAllLines(fileName))
					saved[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
			}
			avatarName = saved.ContainsKey("name") ? saved["name"] : "";
			XScalePercentage = float.Parse(saved.ContainsKey("xscale") ? saved["xscale"] : "0.5", CultureInfo.InvariantCulture);
			float[] rgb = (saved.ContainsKey("skin") ? saved["skin"] : "1 0.8 0.6").Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
			skinColour = new Color(rgb[0], rgb[1], rgb[2]);
			clothing = saved.Where(pair => pair.Key.StartsWith("item.")).ToDictionary(pair => pair.Key.Substring(5), pair => pair.Value);
			SetEmotion(saved.ContainsKey("emotion") ? saved["emotion"] : "happy");
			if (OnAvatarLoaded != null)
				OnAvatarLoaded();
		}
	}
}
