/*
 * Runs xUnit tests that each drive the app through a Play session of scripted steps (tap, type,
 * submit, drag, wait, show), then check the screen shown, widget texts and visibility, the files
 * saved under the profile folders and static User fields. A test keeps one Play for all its
 * phases, calls Start() on it between them, and disposes it at the end.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, each driving the host's screens as a user would.
/// </summary>
public class JobTests {

	[Fact]
	public void StartPlaysTheVideoThenAsksForAProfile() {
		// Replace strips carriage returns so the expected newlines match on any platform; the
		// output is cleared before the second run so EndsWith checks only that run, where on
		// Android no Video screen is expected.
		using (Play play = new Play().Do("tap Start")) {
			Assert.EndsWith("screen: EntryPoint\nscreen: Video\nscreen: ChooseUser\n", play.output.ToString().Replace("\r", ""));
			play.output.GetStringBuilder().Clear();
			play.Start(android: true).Do("tap Start");
			Assert.EndsWith("screen: EntryPoint\nscreen: ChooseUser\n", play.output.ToString().Replace("\r", ""));
		}
	}

	[Fact]
	public void CreatesAProfileAndRefusesAnEmptyOrTakenName() {
		using (Play play = new Play().Do("tap Start", "submit NameInput")) {
			Assert.Equal("ChooseUser", play.Screen);
			Assert.False(play.Shows("OK"));
			// An empty name, whether never typed or typed over Sam, must leave OK hidden; only a
			// typed name lets OK move on and create the profile's user.txt.
			play.Do("type NameInput Sam", "type NameInput ");
			Assert.False(play.Shows("OK"));
			play.Do("type NameInput Sam", "tap OK");
			Assert.Equal("ChooseGuide", play.Screen);
			Assert.True(File.Exists(play.Folder("Sam", "user.txt")));

			// A second profile with a taken name shows Warning and keeps OK hidden, and submitting
			// it leaves the user on ChooseUser.
			play.Start().Do("tap Start", "type NameInput Sam");
			Assert.True(play.Shows("Warning"));
			Assert.False(play.Shows("OK"));
			play.Do("submit NameInput");
			Assert.Equal("ChooseUser", play.Screen);
		}
	}

	[Fact]
	public void APickedProfileResumesAtItsFirstUnfinishedStep() {
		using (Play play = new Play().NewUser("New")) {
			play.Start().NewUser("Guided").Do("tap Dan", "tap TutorialOK", "tap TutorialOK");
			play.Start().Home("Made");
			// Each pair is a profile and the screen it must open on: no guide chosen gives
			// ChooseGuide, a guide with its tutorial closed gives EditAvatar, and one set up
			// through Home gives EditEmotion.
			foreach (string[] resume in new[] { new[] { "New", "ChooseGuide" }, new[] { "Guided", "EditAvatar" }, new[] { "Made", "EditEmotion" } }) {
				play.Start().Do("tap Start", "tap " + resume[0]);
				Assert.Equal(resume[1], play.Screen);
			}
		}
	}

	[Fact]
	public void DeletesAProfile() {
		using (Play play = new Play().NewUser("Ann")) {
			play.Start().NewUser("Bob").Start().Do("tap Start", "tap DeleteMode", "tap Delete#1");
			// Of the two profiles only one folder and one grid entry may remain, and the Delete
			// buttons are hidden once a delete is done.
			Assert.Single(Directory.GetDirectories(play.data));
			Assert.False(play.Shows("Delete"));
			Assert.Equal(1, play.host.Find("UserGrid").transform.childCount);
		}
	}

	[Fact]
	public void ChoosesAGuideAndGoesOnWhenTheTutorialCloses() {
		using (Play play = new Play().NewUser("Sam").Do("tap Katy")) {
			Assert.Equal("Wave", play.host.Find("Katy").GetComponent<SkeletonAnimation>().AnimationName);
			Assert.Equal(1, User.AvatarChoice);
			Assert.False(play.Shows("Home"));
			// The tutorial takes two TutorialOK taps; after the first the screen is still
			// ChooseGuide.
			play.Do("tap TutorialOK");
			Assert.Equal("ChooseGuide", play.Screen);
			play.Do("tap TutorialOK");
			Assert.Equal("EditAvatar", play.Screen);

			// With user.txt holding only MadeAvatar=1, the guide screen offers Home and the same
			// guide steps lead to HomeScreen rather than EditAvatar.
			File.WriteAllText(play.Folder("Sam", "user.txt"), "MadeAvatar=1\n");
			play.Start().Do("tap Start", "tap Sam");
			Assert.True(play.Shows("Home"));
			play.Do("tap Dan", "tap TutorialOK", "tap TutorialOK");
			Assert.Equal("HomeScreen", play.Screen);
		}
	}

	[Fact]
	public void BuildsTheAvatarAndRenamesTheProfile() {
		using (Play play = new Play().NewUser("Sam").Do("tap Dan", "tap TutorialOK", "tap TutorialOK")) {
			Assert.Equal("Sam", play.Text("NameInput"));
			Assert.Equal("Make someone who looks like you", play.Text("Message"));
			play.Do("type NameInput ", "tap Done");
			Assert.Equal("EditAvatar", play.Screen);
			// Of cap and crown only the later tap is saved as item.hat; renaming moves the profile
			// folder from Sam to Samantha, so the old folder must be gone.
			play.Do("tap cap", "tap crown", "tap jumper", "tap Skin3", "type NameInput Samantha", "tap Done");
			Assert.Equal("EditEmotion", play.Screen);
			Assert.False(Directory.Exists(play.Folder("Sam")));
			Assert.Contains("MadeAvatar=1", play.File("Samantha", "user.txt"));
			string avatar = play.File("Samantha", "Avatars", "default.txt");
			foreach (string line in new[] { "name=Samantha", "item.hat=crown", "item.top=jumper", "skin=0.4 0.25 0.15" })
				Assert.Contains(line, avatar);
		}
	}

	[Fact]
	public void PicksAFeeling() {
		using (Play play = new Play().NewUser("Sam").Do("tap Dan", "tap TutorialOK", "tap TutorialOK", "tap Done")) {
			Assert.False(play.Shows("OK"));
			// The tapped label is shown and played as pretty sad while the avatar file stores
			// quite sad, which Mood later shows in the label.
			play.Do("tap pretty sad");
			Assert.Equal("pretty sad", play.Text("EmotionLabel"));
			Assert.Contains("emotion=quite sad", play.File("Sam", "Avatars", "default.txt"));
			Assert.Equal("dan pretty sad", play.Playing);
			play.Do("tap OK");
			Assert.Equal("HomeScreen", play.Screen);
			play.Do("tap Mood");
			Assert.Equal("quite sad", play.Text("EmotionLabel"));
		}
	}

	[Fact]
	public void TheHomeScreenOpensEachActivityAndAgesTheWishTrees() {
		using (Play play = new Play().Home("Sam")) {
			Assert.Contains("ShownHome=1", play.File("Sam", "user.txt"));
			string[][] buttons = {
				new[] { "Avatar", "EditAvatar" }, new[] { "Mood", "EditEmotion" }, new[] { "Story", "StoryBook" },
				new[] { "FamilyCircle", "FamilyCircle" }, new[] { "WorryBalloons", "WorryBalloons" }, new[] { "SadBear", "SadBear" },
				new[] { "AngryMonster", "MrCalmBuilder" }, new[] { "TwoHomes", "ChooseMyHomesOrRoom" }, new[] { "WishTrees", "WishTrees" } };
			foreach (string[] button in buttons) {
				play.Do("tap " + button[0]);
				Assert.Equal(button[1], play.Screen);
				// LoadLevel only sets Engine.pendingLevel, which is loaded at the end of the next
				// Engine.Frame, so each button is tapped from a freshly loaded HomeScreen.
				Application.LoadLevel("HomeScreen");
				play.Do("show");
			}
			// AgeTrees must move the stored grow time back by one day; the value is escaped as
			// user.txt stores it.
			File.AppendAllText(play.Folder("Sam", "user.txt"), "WishTreeGrowTime0=" + Uri.EscapeDataString("2026-12-13T10:00:00.0000000Z") + "\n");
			User.UserId = "Sam";
			play.Do("tap AgeTrees");
			Assert.Contains("WishTreeGrowTime0=" + Uri.EscapeDataString("2026-12-12T10:00:00.0000000Z"), play.File("Sam", "user.txt"));
		}
	}

	[Fact]
	public void TogglesTheGuide() {
		using (Play play = new Play().Home("Sam")) {
			Assert.True(play.Shows("katy"));
			play.Do("tap Guide");
			Assert.True(play.Shows("dan"));
			Assert.Contains("AvatarChoice=0", play.File("Sam", "user.txt"));
			Assert.Equal("dan hello", play.Playing);
			play.Do("tap Guide");
			Assert.Equal("katy hello", play.Playing);
		}
	}

	[Fact]
	public void AddsEditsAndDeletesAFamilyMember() {
		using (Play play = new Play().Home("Sam").Do("tap FamilyCircle")) {
			Assert.Equal("Tap + to add someone in your family", play.Text("Message"));
			// Message must hide while a member is being added and come back with the next hint
			// after OK, and Well done! must be gone after the following wait 3.
			play.Do("tap Add", "type MemberName Grandma", "submit MemberName", "tap Emotion", "wait 3");
			Assert.False(play.Shows("Message"));
			play.Do("tap OK");
			Assert.Equal("Tap a family member to move or change them", play.Text("Message"));
			Assert.True(play.Shows("Well done!"));
			play.Do("wait 3");
			Assert.False(play.Shows("Well done!"));
			string file = play.Folder("Sam", "Avatars", "member1.txt");
			Assert.Contains("emotion=quite happy", File.ReadAllText(file));

			play.Do("tap Home", "tap FamilyCircle");
			// Reopening the circle must restore the saved member once, not twice.
			Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(FamilyMemberAvatar)));
			play.Do("tap Grandma", "tap EditMember");
			Assert.Equal("Grandma", play.Text("MemberName"));
			play.Do("type MemberName Granny", "tap OK");
			Assert.True(play.Shows("Granny"));
			Assert.Contains("name=Granny", File.ReadAllText(file));
			Assert.Equal(2, Directory.GetFiles(play.Folder("Sam", "Avatars")).Length);

			play.Do("tap Granny", "tap Delete");
			Assert.False(File.Exists(file));
			Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(FamilyMemberAvatar)));
		}
	}

	[Fact]
	public void APetDroppedOnTheCircleIsSavedRestoredAndDeleted() {
		using (Play play = new Play().Home("Sam").Do("tap FamilyCircle", "tap ShowPets")) {
			Assert.Equal(AnimationOrTween.Direction.Forward, play.host.Find("PetsPanel").GetComponent<UIPlayTween>().playDirection);
			// A drop on Add is not kept and the dropped dog counts once; after the circle is
			// reopened it sits at its last drop's position 50,60.
			play.Do("drag dog Background 120 -40", "drag cat Add 5 5", "drag dog#2 Background 50 60");
			Assert.Equal(1, User.NumberOfFamilyCirclePets);
			Assert.Equal(1, play.host.Find("Pets").transform.childCount);

			play.Do("tap Home", "tap FamilyCircle");
			Transform pet = play.host.Find("Pets").transform.GetChild(0);
			Assert.Equal("dog", pet.name);
			Assert.Equal(new Vector3(50, 60, 0), pet.localPosition);
			play.Do("tap dog#2");
			Assert.False(play.Shows("EditMember"));
			play.Do("tap Delete");
			Assert.Equal(0, User.NumberOfFamilyCirclePets);
		}
	}

	[Fact]
	public void TalkTimeClosesWhenDone() {
		using (Play play = new Play().Home("Sam")) {
			User.ShownFamilyCircleAddTutorial = true;
			play.Do("tap FamilyCircle", "tap TalkTime");
			Assert.Equal("Back to Family", play.Text("Done"));
			play.Do("tap Done");
			Assert.False(play.Shows("Who is in your family?"));
		}
	}

	[Fact]
	public void ThePhotoStoryBookKeepsTitlesStoriesAndStickers() {
		using (Play play = new Play().Home("Sam")) {
			File.WriteAllText(Path.Combine(User.PhotosDirectory, "beach.png"), "photo");
			play.Do("tap Story", "type TitleText Our trip", "type StoryText We went to the sea", "submit StoryText");
			// Stickers dropped on a page container or on the story text stay on that page, and one
			// dropped on Bin is not kept: the left page ends with one sticker, at the last drop's
			// 70,80, and the right with the heart.
			play.Do("drag star ContainerLeft 10 20", "drag heart StoryText 30 40", "drag rainbow Bin 1 1", "drag Sticker#4 ContainerLeft 70 80");

			play.Do("tap Home", "tap Story");
			Assert.Equal("Our trip", play.Text("TitleText"));
			Assert.Equal("We went to the sea", play.Text("StoryText"));
			Transform left = play.host.Find("ContainerLeft").transform.GetChild(0), right = play.host.Find("ContainerRight").transform.GetChild(0);
			Assert.Equal(1, left.childCount);
			Assert.Equal(new Vector3(70, 80, 0), left.GetChild(0).localPosition);
			Assert.Equal("heart", right.GetChild(0).GetComponent<UI2DSprite>().sprite2D.name);
			Assert.Equal(1, right.childCount);

			// Renaming the profile must keep the story, so its title is still shown.
			play.Do("tap Home", "tap Avatar", "type NameInput Sammy", "tap Done", "tap Story");
			Assert.Equal("Our trip", play.Text("TitleText"));
		}
	}

	[Fact]
	public void TurnsAndDeletesPages() {
		using (Play play = new Play().Home("Sam")) {
			foreach (string photo in new[] { "one.png", "two.png" })
				File.WriteAllText(Path.Combine(User.PhotosDirectory, photo), photo);
			play.Do("tap Story", "type TitleText Last page");
			Sprite shown = play.host.Find("Picture").GetComponent<UI2DSprite>().sprite2D;
			play.Do("tap TurnLeft");
			// Here == is the stub's operator, true once the sprite is destroyed, so turning the
			// page must destroy the old sprite and its texture while the reference can still read
			// them.
			Assert.True(shown == null);
			Assert.True(shown.texture == null);
			Assert.Equal("1", play.Text("PageLeft"));
			Assert.False(play.Shows("TurnLeft"));
			play.Do("tap TurnRight");
			Assert.Equal("Last page", play.Text("TitleText"));

			// Deleting a page removes its photo file and keeps the title page; after wait 2
			// DeletePage is hidden again, and deleting the last photo page returns to HomeScreen.
			play.Do("tap TurnLeft", "tap Picture", "tap DeletePage");
			Assert.Single(Directory.GetFiles(User.PhotosDirectory));
			Assert.Equal("Last page", play.Text("TitleText"));
			play.Do("tap Picture", "wait 2");
			Assert.False(play.Shows("DeletePage"));
			play.Do("tap Picture", "tap DeletePage");
			Assert.Equal("HomeScreen", play.Screen);
			Assert.Empty(Directory.GetFiles(User.PhotosDirectory));
		}
	}

	[Fact]
	public void TheBuilderCameraFitsBetweenItsCorners() {
		using (Play play = new Play().Home("Sam").Do("tap FamilyCircle")) {
			Camera camera = play.host.Find("AvatarCam").GetComponent<Camera>();
			// At 1024 by 768 the rect is a 400-pixel square from pixel 312,284, so x is centred
			// (312 + 200 = 512); through WorldToScreenPoint the size gives 400 / (2 × 400/768) =
			// 384 pixels a unit, as a full-screen camera of size 1 gives (768 / 2).
			Assert.Equal(new Rect(312f / 1024, 284f / 768, 400f / 1024, 400f / 768), camera.rect);
			Assert.Equal(400f / 768, camera.orthographicSize, 4);
		}
	}
}
