/*
 * Keeps one profile's settings in a string dictionary that is loaded when UserId is set and
 * written back by Save and AdvanceWishTreeGrowTimes. Values are URI-escaped on disk, so text
 * containing = or line breaks still fits on one line per key. Properties store under their own
 * names through CallerMemberName, while indexed values build keys such as PageTitle2 or
 * StickerPos1_3. Every path sits under persistentDataPath/userId, so UpdateUserID moves all of a
 * profile's files together.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

/// <summary>
/// The current profile's saved values, kept as key=value lines in user.txt in the profile's folder.
/// </summary>
public static class User {

	/// <summary>
	/// Keys that start with this are the ones AdvanceWishTreeGrowTimes shifts.
	/// </summary>
	const string WishTreeGrowTimePrefix = "WishTreeGrowTime";

	/// <summary>
	/// The folder name under persistentDataPath. The values dictionary stays empty, with nothing
	/// read from disk, until UserId is set.
	/// </summary>
	private static string userId = "default";
	private static Dictionary<string, string> values = new Dictionary<string, string>();

	/// <summary>
	/// Setting the id loads that profile's values; a new name starts from defaults.
	/// </summary>
	public static string UserId {
		get { return userId; }
		set {
			userId = value;
			values = new Dictionary<string, string>();
			if (File.Exists(DataFile)) {
				foreach (string line in File.ReadAllLines(DataFile)) {
					// Splits at the first =, because Save escapes = inside values.
					// PageTitle1=My%20book gives key PageTitle1 and value "My book".
					int split = line.IndexOf('=');
					values[line.Substring(0, split)] = Uri.UnescapeDataString(line.Substring(split + 1));
				}
			}
		}
	}

	public static string PersistentDataFolder {
		// Follows userId, so every path below moves to the new profile at once.
		get { return Path.Combine(Application.persistentDataPath, userId); }
	}

	private static string DataFile {
		get { return Path.Combine(PersistentDataFolder, "user.txt"); }
	}

	public static string PhotosDirectory {
		// The folder is created on each read, so callers get a folder that exists.
		get { return Directory.CreateDirectory(Path.Combine(PersistentDataFolder, "Photos")).FullName; }
	}

	public static void EnsurePersistentDataFolderExists() {
		Directory.CreateDirectory(Path.Combine(PersistentDataFolder, "Avatars"));
	}

	public static void Save() {
		Directory.CreateDirectory(PersistentDataFolder);
		// Setters only change the dictionary; nothing reaches the file until this runs.
		File.WriteAllLines(DataFile, values.Select(pair => pair.Key + "=" + Uri.EscapeDataString(pair.Value)));
	}

	/// <summary>
	/// Renames the profile: its folder moves to the new name with all its files, and the values stay.
	/// </summary>
	public static void UpdateUserID(string newId) {
		// The old folder is read before userId changes, so the move goes from the old name to the
		// new one. The same name, or a profile with no folder yet, moves nothing.
		string oldFolder = PersistentDataFolder;
		userId = newId;
		if (oldFolder != PersistentDataFolder && Directory.Exists(oldFolder))
			Directory.Move(oldFolder, PersistentDataFolder);
	}

	/// <summary>
	/// Stored under the key AvatarChoice through CallerMemberName; reads -1 when unset.
	/// </summary>
	public static int AvatarChoice { get { return GetInt(-1); } set { Set(value); } }
	/// <summary>
	/// True once AvatarChoice has any value, even -1.
	/// </summary>
	public static bool ChosenGuide { get { return values.ContainsKey("AvatarChoice"); } }
	/// <summary>
	/// Flags are stored as 0 or 1 under their own property names.
	/// </summary>
	public static bool MadeAvatar { get { return GetInt(0) == 1; } set { Set(value ? 1 : 0); } }
	public static bool ShownIntroTutorial { get { return GetInt(0) == 1; } set { Set(value ? 1 : 0); } }
	public static bool ShownHome { get { return GetInt(0) == 1; } set { Set(value ? 1 : 0); } }
	public static bool ShownFamilyCircleAddTutorial { get { return GetInt(0) == 1; } set { Set(value ? 1 : 0); } }
	public static bool ShownFamilyCircleMoveTutorial { get { return GetInt(0) == 1; } set { Set(value ? 1 : 0); } }

	/// <summary>
	/// Pets are a count plus PetName and PetPos keys, one of each per index.
	/// </summary>
	public static int NumberOfFamilyCirclePets { get { return GetInt(0); } set { Set(value); } }
	public static string GetFamilyCirclePetName(int index) { return Get("PetName" + index); }
	public static void SetFamilyCirclePetName(int index, string petName) { Set(petName, "PetName" + index); }
	public static Vector3 GetFamilyCirclePetPos(int index) { return GetVector("PetPos" + index); }
	public static void SetFamilyCirclePetPos(Vector3 position, int index) { SetVector(position, "PetPos" + index); }

	public static int NumberStoryBookPages { get { return GetInt(0); } set { Set(value); } }
	public static string GetBookPageTitleText(int page) { return Get("PageTitle" + page); }
	public static void SetBookPageTitleText(int page, string text) { Set(text, "PageTitle" + page); }
	public static string GetBookPageStoryText(int page) { return Get("PageStory" + page); }
	public static void SetBookPageStoryText(int page, string text) { Set(text, "PageStory" + page); }
	// Kept as the file's name in PhotosDirectory, so that a page keeps its photo when the profile is renamed.
	public static string GetBookPageImagePath(int page) { return Path.Combine(PhotosDirectory, Get("PageImage" + page)); }
	/// <summary>
	/// Only the file name is kept, so any/dir/photo.jpg is stored as photo.jpg.
	/// </summary>
	public static void SetBookPageImagePath(int page, string path) { Set(Path.GetFileName(path), "PageImage" + page); }
	public static int GetBookPageNumberStickers(int page) { return GetInt(0, "PageStickers" + page); }
	public static void SetBookPageNumberStickers(int page, int count) { Set(count, "PageStickers" + page); }
	/// <summary>
	/// Sticker keys join page and sticker with an underscore, so page 1, sticker 12 is
	/// StickerPos1_12 and stays apart from page 11, sticker 2, which is StickerPos11_2.
	/// </summary>
	public static Vector3 GetBookPageStickerPosition(int page, int sticker) { return GetVector("StickerPos" + page + "_" + sticker); }
	public static void SetBookPageStickerPosition(int page, int sticker, Vector3 position) { SetVector(position, "StickerPos" + page + "_" + sticker); }
	public static string GetBookPageStickerSpriteName(int page, int sticker) { return Get("StickerSprite" + page + "_" + sticker); }
	public static void SetBookPageStickerSpriteName(int page, int sticker, string spriteName) { Set(spriteName, "StickerSprite" + page + "_" + sticker); }
	/// <summary>
	/// The side reads 1 when it was never set.
	/// </summary>
	public static int GetBookPageStickerLeftRightFlag(int page, int sticker) { return GetInt(1, "StickerSide" + page + "_" + sticker); }
	public static void SetBookPageStickerLeftRightFlag(int page, int sticker, int leftRight) { Set(leftRight, "StickerSide" + page + "_" + sticker); }

	/// <summary>
	/// The wish trees count as a day older: each saved grow time moves a day earlier.
	/// </summary>
	public static void AdvanceWishTreeGrowTimes() {
		foreach (string key in values.Keys.Where(k => k.StartsWith(WishTreeGrowTimePrefix)).ToList()) {
			// RoundtripKind keeps the stored kind, and the o format writes it back in the same
			// round-trip form.
			DateTime time = DateTime.Parse(values[key], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			values[key] = time.AddDays(-1).ToString("o", CultureInfo.InvariantCulture);
		}
		// Saves at once, unlike the setters.
		Save();
	}

	private static string Get(string key) {
		string value;
		return values.TryGetValue(key, out value) ? value : null;
	}

	/// <summary>
	/// CallerMemberName fills the key with the calling property's name, such as
	/// NumberOfFamilyCirclePets; indexed getters pass their own key instead.
	/// </summary>
	private static int GetInt(int defaultValue, [CallerMemberName] string key = null) {
		string value = Get(key);
		// Invariant culture on both read and write keeps numbers stable across locales.
		return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
	}

	private static void Set(object value, [CallerMemberName] string key = null) {
		// Writes ints as plain digits and strings unchanged; bools arrive here already as 0 or 1.
		values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	private static Vector3 GetVector(string key) {
		string value = Get(key);
		if (value == null)
			return Vector3.zero;
		float[] xyz = value.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
		return new Vector3(xyz[0], xyz[1], xyz[2]);
	}

	private static void SetVector(Vector3 value, string key) {
		// The R format keeps each float exact through the text file, stored as three
		// space-separated numbers such as 0.1 1.5 -3.
		Set(string.Join(" ", new[] { value.x, value.y, value.z }.Select(v => v.ToString("R", CultureInfo.InvariantCulture))), key);
	}
}
