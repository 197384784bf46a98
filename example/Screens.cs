/*
 * Builds each screen's objects in code when Build is called with the screen's name. A fresh
 * inactive prefab holder is made first, then the builder from the table runs. The builders share
 * helpers that make named objects, attach components and wire UIButton onClick delegates to script
 * methods by name, so a tap sent to an object calls its handler. Objects meant as templates go
 * under the prefab holder, where Host's search cannot reach them. Sprites and clips are new
 * objects that carry only a name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EldeRex.Avatar;
using SunAndMoon.Avatar;
using UnityEngine;

/// <summary>
/// Builds in code the objects that each screen's scene holds, with their controls wired to the
/// scripts' handlers. Art is blank: sprites and clips are named placeholders.
/// </summary>
public static class Screens {

	/// <summary>
	/// Replaced on every Build; builders that make prefabs read it, so it must be set before they
	/// run.
	/// </summary>
	static Transform prefabs;

	/// <summary>
	/// Keys are screen names as loaded. A name missing here builds nothing beyond the prefab
	/// holder.
	/// </summary>
	static readonly Dictionary<string, Action> screens = new Dictionary<string, Action> {
		{ "Startup", () => Add<StartupScript>("Startup") },
		{ "EntryPoint", EntryPoint }, { "Video", Video }, { "ChooseUser", ChooseUser }, { "ChooseGuide", ChooseGuide },
		{ "EditAvatar", EditAvatar }, { "EditEmotion", EditEmotion }, { "HomeScreen", Home },
		{ "FamilyCircle", FamilyCircle }, { "StoryBook", StoryBook },
	};

	/// <summary>
	/// The activities whose scripts are not here load as empty screens.
	/// </summary>
	public static void Build(string screen) {
		// Prefabs wait under an inactive holder, out of play, as assets do.
		prefabs = Obj("Prefabs", null, false).transform;
		if (screens.ContainsKey(screen))
			screens[screen]();
	}

	static void EntryPoint() {
		StartScreen s = Add<StartScreen>("StartScreen");
		// The tapped Start object also carries the TweenScale kept as the start button's tween, so
		// the screen animates the same object that is tapped.
		s.startButtonTween = Button("Start", s.transform, s, "StartGame").gameObject.AddComponent<TweenScale>();
	}

	static void Video() {
		IntroVideo intro = Add<IntroVideo>("IntroVideo");
		intro.vt = Add<VideoTexture>("VideoTexture");
		intro.vt.gameObject.AddComponent<VideoPlayer>().sceneManager = intro;
	}

	static void ChooseUser() {
		ChooseUserScreen s = Add<ChooseUserScreen>("ChooseUserScreen");
		s.newUserPanel = Add<UIPanel>("NewUserPanel", s.transform);
		s.chooseUserPanel = Add<UIPanel>("ChooseUserPanel", s.transform);
		s.scroller = Add<UIScrollView>("Scroller", s.chooseUserPanel.transform);
		s.userGrid = Add<UIGrid>("UserGrid", s.scroller.transform);
		// The user button is built under the inactive prefab holder and handed over as
		// buttonPrefab, so it is neither shown nor found itself.
		ExistingUserButton user = Add<ExistingUserButton>("UserButton", prefabs);
		user.label = user.gameObject.AddComponent<UILabel>();
		// This button taps through to OnHit on its own ExistingUserButton component, not on the
		// screen.
		Wire(user.gameObject, user, "OnHit");
		user.deleteButton = Button("Delete", user.transform, user, "OnDeleteHit");
		s.buttonPrefab = user.gameObject;
		s.userInput = Input("NameInput", s.newUserPanel.transform);
		// onChange calls a handler by name, while onSubmit uses a lambda because its handler takes
		// the typed value.
		s.userInput.onChange.Add(new EventDelegate(s, "OnUserNameChange"));
		s.userInput.onSubmit.Add(new EventDelegate(() => s.onSubmitNewUser(s.userInput.value)));
		s.okButton = Button("OK", s.newUserPanel.transform, s, "CreateUser");
		// The warning is built with its text already set.
		s.warningLabel = Label("Warning", s.newUserPanel.transform, "That name is taken");
		// This button is not stored on the screen; only its tap is wired, to ToggleDelete.
		Button("DeleteMode", s.chooseUserPanel.transform, s, "ToggleDelete");
	}

	static void ChooseGuide() {
		ChooseGuideScreen s = Add<ChooseGuideScreen>("ChooseGuideScreen");
		// Each guide object gets a button and a SkeletonAnimation. The screen keeps the animation,
		// not the button.
		s.maleGuide = Wire(Obj("Dan", s.transform), s, "ChooseMale").gameObject.AddComponent<SkeletonAnimation>();
		s.femaleGuide = Wire(Obj("Katy", s.transform), s, "ChooseFemale").gameObject.AddComponent<SkeletonAnimation>();
		// The screen object itself is the close listener, so it receives TutorialDialogClosed when
		// the messages run out.
		s.tutorial = AddTutorial("guideTutorial", s.gameObject, "Tap the guide you like", "Your guide will help you");
		// Adds the top bar with its home button hidden.
		TopNav(false);
	}

	static void EditAvatar() {
		EditAvatarScreen s = Add<EditAvatarScreen>("EditAvatarScreen");
		s.avatar = Dresser(Obj("Avatar", s.transform));
		s.heightBar = Add<UIScrollBar>("HeightBar", s.transform);
		s.nameInput = Input("NameInput", s.transform);
		Button("Done", s.transform, s, "DoneBuildingAvatar");
		// This tutorial has no close listener, so closing it tells no object.
		AddTutorial("avatarTutorial", null, "Make someone who looks like you", "Type your name, then tap Done");
		// The builder shares the screen's avatar and name input, so its taps dress the same avatar
		// the screen holds.
		AvatarBuilderUI builder = Add<AvatarBuilderUI>("AvatarBuilder", s.transform);
		builder.avatar = s.avatar;
		builder.nameInput = s.nameInput;
		// Each entry is tab/item. hat/cap makes a button named cap with tabName hat and itemName
		// cap. Its tap passes the button itself to ClothingItemTapped, which sets clothing["hat"]
		// = "cap".
		foreach (string item in new[] { "hat/cap", "hat/crown", "top/jumper", "top/tshirt" }) {
			ClothingItembutton button = Add<ClothingItembutton>(item.Split('/')[1], builder.transform);
			button.tabName = item.Split('/')[0];
			button.itemName = item.Split('/')[1];
			Wire(button.gameObject, builder, "ClothingItemTapped", button);
		}
		// The first tint matches the skin AvatarDresser falls back to when none is saved, 1 0.8
		// 0.6.
		Color[] colours = { new Color(1, 0.8f, 0.6f), new Color(0.8f, 0.6f, 0.4f), new Color(0.4f, 0.25f, 0.15f) };
		for (int i = 0; i < colours.Length; i++) {
			// The buttons are named Skin1 to Skin3, so Skin2 is the middle colour.
			SkinColourButton button = Add<SkinColourButton>("Skin" + (i + 1), builder.transform);
			button.skinTint = button.gameObject.AddComponent<AvatarBuilderSkinTint>();
			button.skinTint.colour = colours[i];
			Wire(button.gameObject, builder, "SkinColourTapped", button);
		}
	}

	static void EditEmotion() {
		ChooseEmotionScreen s = Add<ChooseEmotionScreen>("ChooseEmotionScreen");
		s.avatar = Dresser(Obj("Avatar", s.transform));
		// This screen starts no load itself, so the dresser loads the user's own avatar on its
		// first Update.
		s.avatar.loadUserAvatarWhenReady = true;
		s.emotionLabel = Label("EmotionLabel", s.transform);
		s.okButton = Button("OK", s.transform, s, "AllDone").gameObject;
		AddTutorial("emotionTutorial", null, "Good choice!", "Tap OK when you are done");
		// Each feeling names its button and its clips, sets the button's emotion, and is passed to
		// EmotionSelected as the tap's argument.
		foreach (string feeling in new[] { "happy", "pretty happy", "pretty sad", "very sad", "angry" }) {
			EmotionButton button = Add<EmotionButton>(feeling, s.transform);
			button.emotion = feeling;
			button.audioClipMale = Clip("dan " + feeling);
			button.audioClipFemale = Clip("katy " + feeling);
			Wire(button.gameObject, s, "EmotionSelected", feeling);
		}
	}

	static void Home() {
		HomeScreen s = Add<HomeScreen>("HomeScreen");
		// Buttons come from HomeScreen's public methods by reflection. A method named XClicked
		// makes a button named X, and AgeTrees keeps its own name.
		foreach (MethodInfo handler in typeof(HomeScreen).GetMethods().Where(m => m.Name.EndsWith("Clicked") || m.Name == "AgeTrees"))
			Button(handler.Name.Replace("Clicked", ""), s.transform, s, handler.Name);
		ChooseGuideButton guide = Add<ChooseGuideButton>("Guide", s.transform);
		// Both guides' sprites and greeting clips are handed to this one button, whose tap goes to
		// its own ToggleGuide.
		guide.spr = guide.gameObject.AddComponent<UI2DSprite>();
		guide.danSprite = Art("dan");
		guide.katySprite = Art("katy");
		guide.danClip = Clip("dan hello");
		guide.katyClip = Clip("katy hello");
		Wire(guide.gameObject, guide, "ToggleGuide");
		TopNav(false);
	}

	static void FamilyCircle() {
		Camera main = Add<Camera>("MainCamera");
		// Uses integer division, so a 768-pixel-high screen gives an orthographic size of 384.
		main.orthographicSize = Screen.height / 2;
		FamilyCircleManager m = Add<FamilyCircleManager>("FamilyCircleManager");
		Transform t = m.transform;
		// The background collider is both the tap target for BackgroundPressed and the drop
		// surface that PetDragAndDropItem checks before keeping a new pet.
		m.backgroundCollider = Add<BoxCollider2D>("Background", t);
		Wire(m.backgroundCollider.gameObject, m, "BackgroundPressed");
		m.petsPanelTween = Add<UIPlayTween>("PetsPanel", t);
		Transform grid = Add<UIGrid>("Grid", m.petsPanelTween.transform).transform;
		// The panel's pets are clone-on-drag templates. A dragged copy becomes a pet only when
		// dropped on the background; anywhere else it is destroyed.
		foreach (string pet in new[] { "dog", "cat", "rabbit" }) {
			PetDragAndDropItem item = Add<PetDragAndDropItem>(pet, grid);
			item.spr = item.gameObject.AddComponent<UI2DSprite>();
			item.spr.sprite2D = Art(pet);
			item.cloneOnDrag = true;
			item.highlight = Highlight(item.transform);
		}
		Button("ClosePets", m.petsPanelTween.transform, m, "HidePetsPanel");
		m.familyMemberContainer = Obj("Members", t).transform;
		m.petsContainer = Obj("Pets", t).transform;
		// The member prefab, under the inactive holder, gets its own avatar, name label and
		// highlight. FamilyMemberAvatar loads the avatar file and fills the label when it starts.
		FamilyMemberAvatar member = Add<FamilyMemberAvatar>("Member", prefabs);
		member.avatar = Dresser(member.gameObject);
		member.nameLabel = Label("Name", member.transform);
		member.highlight = Highlight(member.transform);
		m.familyMemberPrefab = member.gameObject;
		// Edit and Delete sit together under the one object kept as familyMemberControls.
		m.familyMemberControls = Obj("Controls", t);
		Button("EditMember", m.familyMemberControls.transform, m, "HandleEditFamilyMember");
		Button("Delete", m.familyMemberControls.transform, m, "HandleDeleteFamilyMember");
		m.showPetsButton = Button("ShowPets", t, m, "HandleShowPetsPanel").gameObject;
		Button("Add", t, m, "AddNewFamilyMember");
		m.talkTimeButton = Button("TalkTime", t, m, "HandleTalkTime").gameObject;

		FamilyBuilderUI b = Add<FamilyBuilderUI>("FamilyBuilder", t);
		m.familyBuilderUI = b;
		b.bgTween = Add<UIPlayTween>("BuilderBackground", b.transform);
		b.colliderMask = Add<BoxCollider2D>("Mask", b.transform);
		b.avatarBuilderPositioner = Obj("Positioner", b.transform).transform;
		b.positionTween = b.avatarBuilderPositioner.gameObject.AddComponent<UIPlayTween>();
		b.avatarBuilder = Add<AvatarBuilderUI>("AvatarBuilder", b.avatarBuilderPositioner);
		b.avatarBuilder.avatar = Dresser(Obj("BuilderAvatar", b.avatarBuilder.transform));
		b.avatarBuilder.nameInput = Input("MemberName", b.avatarBuilder.transform);
		// Submitting a member's name calls the manager's FamilyNameDeselect, not a builder method.
		b.avatarBuilder.nameInput.onSubmit.Add(new EventDelegate(m, "FamilyNameDeselect"));
		// The five emotion sprites are kept as a list, in this order.
		b.emotionSprites = new[] { "happy", "quite happy", "quite sad", "really sad", "angry" }.Select(Art).ToList();
		b.emotionButton = Add<UI2DSprite>("Emotion", b.avatarBuilderPositioner);
		// Wire returns the UIButton, so a second delegate can be added; one tap then runs both
		// ChangeEmotion and EndTutorial1.
		Wire(b.emotionButton.gameObject, b, "ChangeEmotion").onClick.Add(new EventDelegate(m, "EndTutorial1"));
		b.emotionLabel = Label("EmotionLabel", b.avatarBuilderPositioner);
		m.okButton = Button("OK", b.avatarBuilderPositioner, m, "SaveNewFamilyMember").gameObject;
		b.avatarBuilderAvatarCam = Add<Camera>("AvatarCam", b.transform);
		UIViewport viewport = b.avatarBuilderAvatarCam.gameObject.AddComponent<UIViewport>();
		// The viewport follows the main camera and frames the area between the two corners set
		// below, 400 wide by 400 high in local units.
		viewport.sourceCamera = main;
		viewport.topLeft = Obj("TopLeft", b.transform).transform;
		viewport.topLeft.localPosition = new Vector3(-200, 300);
		viewport.bottomRight = Obj("BottomRight", b.transform).transform;
		viewport.bottomRight.localPosition = new Vector3(200, -100);

		// The messages are shown one per TutorialOK tap. Neither family circle tutorial has a
		// close listener.
		AddTutorial("familycircle", null, "Tap + to add someone in your family", "Type their name", "Tap the face to choose how they feel");
		AddTutorial("familycircledrag", null, "Tap a family member to move or change them");
		TutorialEncorage praise = Add<TutorialEncorage>("Encouragement");
		// The praise panel starts inactive; TutorialEncorage shows it and hides it again.
		praise.panel = Obj("Praise", praise.transform, false);
		praise.messageLabel = Label("PraiseText", praise.panel.transform);
		// With two messages, ShowEncoragement alternates between them.
		praise.messages = new List<string> { "Well done!", "Great job!" };
		TalkTime talkTime = Add<TalkTime>("TalkTimePanel");
		talkTime.uiInstance = Add<TalkTimeUI>("TalkTimeUI", talkTime.transform);
		// The talk time panel starts hidden until TalkTime.TurnOn shows it.
		talkTime.uiInstance.gameObject.SetActive(false);
		Label("Question", talkTime.uiInstance.transform, "Who is in your family?");
		// The Done button carries its own label, kept as buttonLabel so that SetButton can change
		// its text.
		talkTime.uiInstance.buttonLabel = Button("Done", talkTime.uiInstance.transform, talkTime.uiInstance, "DoneClicked").gameObject.AddComponent<UILabel>();
		TopNav(true);
	}

	static void StoryBook() {
		MyStoryBookSceneManager m = Add<MyStoryBookSceneManager>("StoryBook");
		Transform t = m.transform;
		m.picSprite = Add<UI2DSprite>("Picture", t);
		Wire(m.picSprite.gameObject, m, "ShowBin");
		m.linesGrid = Add<UIGrid>("Lines", t);
		// Twenty line sprites are placed under the Lines grid.
		for (int i = 0; i < 20; i++)
			Add<UI2DSprite>("Line", m.linesGrid.transform).sprite2D = Art("line");
		m.titleInput = Input("TitleText", t);
		m.storyInput = Input("StoryText", t);
		// Both inputs run OnTextUpdate on each change and SaveBookData on submit.
		foreach (UIInput input in new[] { m.titleInput, m.storyInput }) {
			input.onChange.Add(new EventDelegate(m, "OnTextUpdate"));
			input.onSubmit.Add(new EventDelegate(m, "SaveBookData"));
		}
		m.stickersPicker = Obj("StickersPicker", t);
		m.stickersGrid = Add<UIGrid>("StickersGrid", m.stickersPicker.transform);
		m.stickersGrid.gameObject.AddComponent<UIWidget>();
		// The sticker prefab is clone-on-drag and has a sprite, a drag-scroll view and a collider;
		// it lives under the inactive holder.
		StoryStickerDragNDropItem sticker = Add<StoryStickerDragNDropItem>("Sticker", prefabs);
		sticker.cloneOnDrag = true;
		sticker.gameObject.AddComponent<UI2DSprite>();
		sticker.gameObject.AddComponent<UIDragScrollView>();
		sticker.gameObject.AddComponent<BoxCollider2D>();
		m.stickerPrefab = sticker.gameObject;
		m.stickerSprites = new[] { "star", "heart", "rainbow" }.Select(Art).ToList();
		m.trophySprites = new List<Sprite>();
		// Each page side is a collider with a child named StickersContainer. Both children share
		// that name and show nothing, so Host finds them by name in depth-first order:
		// StickersContainer#2 is the right one.
		m.leftStickersContainer = Obj("StickersContainer", Add<BoxCollider2D>("ContainerLeft", t).transform).transform;
		m.rightStickersContainer = Obj("StickersContainer", Add<BoxCollider2D>("ContainerRight", t).transform).transform;
		m.bin = Add<UI2DSprite>("Bin", t).gameObject;
		m.bin.GetComponent<UI2DSprite>().sprite2D = Art("bin");
		m.pageNumLeft = Label("PageLeft", t);
		m.pageNumRight = Label("PageRight", t);
		m.buttonTurnLeft = Button("TurnLeft", t, m, "TurnLeft").gameObject;
		m.buttonTurnRight = Button("TurnRight", t, m, "TurnRight").gameObject;
		m.deleteButton = Button("DeletePage", t, m, "DeletePage").gameObject;
		m.pageturnSFX = Clip("page turn");
		m.leftPageTween = Add<UIPlayTween>("LeftPage", t);
		m.rightPageTween = Add<UIPlayTween>("RightPage", t);
		TopNav(true);
	}

	/// <summary>
	/// active=false keeps the object and all its children out of play.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, bool active = true) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Every added component gets a new object of its own.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component {
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// The args go to the handler on each tap, for example the clothing button itself or the
	/// feeling string.
	/// </summary>
	static UIButton Wire(GameObject go, MonoBehaviour target, string method, params object[] args) {
		UIButton button = go.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(target, method, args));
		return button;
	}

	static UIButton Button(string name, Transform parent, MonoBehaviour target, string method) {
		return Wire(Obj(name, parent), target, method);
	}

	/// <summary>
	/// The text defaults to empty, and Host still lists a label with no text.
	/// </summary>
	static UILabel Label(string name, Transform parent, string text = "") {
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// The input's label sits on the input's own object.
	/// </summary>
	static UIInput Input(string name, Transform parent) {
		UIInput input = Add<UIInput>(name, parent);
		input.label = input.gameObject.AddComponent<UILabel>();
		return input;
	}

	/// <summary>
	/// Each avatar gets its own skeleton on the same object, and SetEmotion sets that skeleton's
	/// animation name.
	/// </summary>
	static AvatarDresser Dresser(GameObject go) {
		AvatarDresser dresser = go.AddComponent<AvatarDresser>();
		dresser.skeleton = go.AddComponent<SkeletonAnimation>();
		return dresser;
	}

	static GameObject Highlight(Transform parent) {
		UI2DSprite highlight = Add<UI2DSprite>("Highlight", parent);
		highlight.sprite2D = Art("highlight");
		return highlight.gameObject;
	}

	/// <summary>
	/// The dialog starts inactive; ShowNextMessage shows it, and TutorialOK steps through the
	/// messages.
	/// </summary>
	static Tutorial AddTutorial(string id, GameObject closeListener, params string[] messages) {
		Tutorial tutorial = Add<Tutorial>(id);
		tutorial.id = id;
		tutorial.messages = messages.ToList();
		tutorial.closeListener = closeListener;
		tutorial.dialog = Obj("Dialog", tutorial.transform, false);
		tutorial.messageLabel = Label("Message", tutorial.dialog.transform);
		Button("TutorialOK", tutorial.dialog.transform, tutorial, "ShowNextMessage");
		return tutorial;
	}

	/// <summary>
	/// Each screen that calls this gets its own TopNav root.
	/// </summary>
	static void TopNav(bool homeButtonOn) {
		TopNavUi nav = Add<TopNavUi>("TopNav");
		nav.homeButton = Button("Home", nav.transform, nav, "HomeClicked").gameObject;
		nav.homeButton.SetActive(homeButtonOn);
	}

	/// <summary>
	/// A blank sprite that carries only the name, which Host's listing prints.
	/// </summary>
	static Sprite Art(string name) {
		return new Sprite { name = name };
	}

	static AudioClip Clip(string name) {
		// Every clip reports a length of 2 seconds.
		return new AudioClip { name = name, length = 2 };
	}
}
