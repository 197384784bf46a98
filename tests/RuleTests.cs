/*
 * Checks rules that several jobs share, each test on a fresh Play with its own temporary data
 * folder: profile values saved per user and moved on rename, a tutorial's messages in order, a
 * capped sound clip not cutting in on itself, and story lines that grow with the text.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on and that no job's test takes alone.
/// </summary>
public class RuleTests {

	[Fact]
	public void AProfilesValuesComeBackAndMoveWithItsFolder() {
		using (Play play = new Play()) {
			// The static User getters read whichever profile UserId names, so Save must come
			// before switching away to read Sam's values back later.
			User.UserId = "Sam";
			User.MadeAvatar = true;
			// The equals sign, ampersand and newline must all come back unchanged.
			User.SetBookPageTitleText(0, "A=B & C\nD");
			User.SetFamilyCirclePetPos(new Vector3(1.5f, -2, 3), 0);
			User.Save();
			User.UserId = "Other";
			Assert.False(User.MadeAvatar);
			Assert.Equal(-1, User.AvatarChoice);
			User.UserId = "Sam";
			Assert.Equal("A=B & C\nD", User.GetBookPageTitleText(0));
			Assert.Equal(new Vector3(1.5f, -2, 3), User.GetFamilyCirclePetPos(0));

			// The rename moves Sam's folder, so the values are then found under Samantha.
			User.UpdateUserID("Samantha");
			Assert.False(Directory.Exists(play.Folder("Sam")));
			User.UserId = "Samantha";
			Assert.True(User.MadeAvatar);
		}
	}

	[Fact]
	public void ATutorialShowsItsMessagesInOrderThenStaysClosed() {
		using (Play play = new Play().NewUser("Sam").Do("tap Dan", "tap TutorialOK", "tap TutorialOK", "tap Done", "tap happy")) {
			Assert.Equal("Good choice!", play.Text("Message"));
			play.Do("tap angry");
			Assert.Equal("Tap OK when you are done", play.Text("Message"));
			// After the last message, further feeling taps leave it closed.
			play.Do("tap happy", "tap angry");
			Assert.False(play.Shows("Message"));
		}
	}

	[Fact]
	public void ACappedClipDoesNotCutInOnItself() {
		using (Play play = new Play()) {
			// The first clip lasts 1, so the wait of 1.5 outlasts it and frees the "guide" cap for
			// the second.
			AudioClip first = new AudioClip { name = "first", length = 1 }, second = new AudioClip { name = "second" };
			SoundManager.PlayCappedSFX(first, "guide");
			SoundManager.PlayCappedSFX(second, "guide");
			Assert.Equal("first", play.Playing);
			play.Do("wait 1.5");
			SoundManager.PlayCappedSFX(second, "guide");
			Assert.Equal("second", play.Playing);
		}
	}

	[Fact]
	public void TheRuledLinesCoverTheStory() {
		using (Play play = new Play().Home("Sam")) {
			File.WriteAllText(Path.Combine(User.PhotosDirectory, "beach.png"), "photo");
			play.Do("tap Story");
			Transform lines = play.host.Find("Lines").transform;
			// Seven of the 20 line sprites show for empty text; twenty lines of text raise that to
			// ten.
			Assert.Equal(7, Enumerable.Range(0, 20).Count(i => lines.GetChild(i).GetComponent<UI2DSprite>().enabled));
			UIInput story = play.host.Find("StoryText").GetComponent<UIInput>();
			story.value = string.Join("\n", Enumerable.Range(1, 20));
			// The change handlers are run directly so the lines are counted again.
			EventDelegate.Execute(story.onChange);
			Assert.Equal(10, Enumerable.Range(0, 20).Count(i => lines.GetChild(i).GetComponent<UI2DSprite>().enabled));
		}
	}
}
