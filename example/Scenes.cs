// The host's scenes, which Unity's scene files would hold: the menu (0) and the game (1) built in
// code from the scripts of src/, every field they read wired, hidden objects starting inactive;
// and what the screen shows. Sprites and clips are named placeholders.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Scenes
{
	/// <summary>
	/// Maps a hold button's object name to the action it runs, true when pressed and false when let
	/// go. A later Hold builder call with the same name replaces the entry. Entries are never
	/// removed, so the lookup in Hold(name, bDown) also asks GameObject.Find whether an object of
	/// that name is active now.
	/// </summary>
	static readonly Dictionary<string, Action<bool>> s_holdButtons = new Dictionary<string, Action<bool>>();

	public static void Register()
	{
		// These indexes are the ones Program passes to SceneManager.LoadScene. Each builder runs
		// inside Engine.Build, which awakes the new objects only after the builder returns, so
		// every field wired here is set before any Awake runs.
		SceneManager.Register(0, BuildMenu);
		SceneManager.Register(1, BuildGame);
	}

	/// <summary>Holds down (true) or lets go of (false) a hold button while it is shown.</summary>
	public static bool Hold(string name, bool bDown)
	{
		// GameObject.Find only returns active objects, so a hold button whose object or parent is
		// hidden can't be pressed or released.
		if (GameObject.Find(name) == null || !s_holdButtons.ContainsKey(name))
			return false;
		s_holdButtons[name](bDown);
		return true;
	}

	/// <summary>Every active object with a text, a picture or a button, in hierarchy order.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		// Depth-first over the roots and then their children, so the lines follow creation order
		// unless a script has moved siblings.
		foreach (Transform root in Engine.Roots)
			Show(root, sb);
		return sb.ToString();
	}

	static void Show(Transform t, StringBuilder sb)
	{
		// An inactive object ends the walk for its whole subtree, whatever the children's own
		// flags are.
		if (!t.gameObject.activeSelf)
			return;
		string line = "";
		Text text = t.GetComponent<Text>();
		if (text != null && text.text != "")
			line += " \"" + text.text.Replace("\n", " ") + "\"";
		Image image = t.GetComponent<Image>();
		if (image != null && image.sprite != null)
			line += " " + image.sprite.name + (image.color.Equals(Color.white) ? "" : " (fouled)");
		Button button = t.GetComponent<Button>();
		if (button != null)
			line += button.interactable ? " [button]" : " [button, disabled]";
		if (s_holdButtons.ContainsKey(t.name))
			line += " [hold button]";
		// Objects with no text, sprite, button or hold entry print nothing, but their children are
		// still walked.
		if (line != "")
			sb.AppendLine(t.name + ":" + line);
		for (int i = 0; i < t.childCount; i++)
			Show(t.GetChild(i), sb);
	}

	static void BuildMenu()
	{
		// The object must keep this exact name, because the Skillz stub finds its receiver with
		// GameObject.Find("SkillzDelegate") before sending match messages.
		GameObject keeper = new GameObject("SkillzDelegate");
		keeper.AddComponent<Save>();
		SoundManager sound = keeper.AddComponent<SoundManager>();
		sound.SourceAudio = keeper.AddComponent<AudioSource>();
		sound.DefaultClip = new AudioClip("click");
		sound.PickCardAudio = new AudioClip("pick");
		sound.DropCardAudio = new AudioClip("drop");
		sound.FlipCardAudio = new AudioClip("flip");
		keeper.AddComponent<SkillzDelegate>();

		MainMenuManager menu = Add<MainMenuManager>("MainMenu", null);
		menu.EnterGingle = new AudioClip("jingle");
		menu.BestScore = BestScore(menu.transform);
		Button("Play", menu.transform, menu.OnSPButtonPressed);
		Button("Skillz", menu.transform, menu.OnMPButtonPressed);
		menu.SoundButton = SoundButton(menu.transform);
	}

	static void BuildGame()
	{
		GameManager manager = Add<GameManager>("GameManager", null);
		CardDeck deck = Add<CardDeck>("CardDeck", null);
		deck.Cards = new Card[52];
		for (int i = 0; i < deck.Cards.Length; i++)
			deck.Cards[i] = new Card { m_nValue = (byte)(i / 4 + 2), m_suit = (eSuitTypes)(i % 4),
				m_sprite = new Sprite("23456789TJQKA"[i / 4] + "shdc"[i % 4].ToString()) };
		manager.CardDeckCont = deck;
		manager.GameRules = Add<GameRules>("GameRules", null);
		Sprite back = new Sprite("back");

		HudController hud = Add<HudController>("Hud", null);
		manager.HudController = hud;
		hud.CardBack = back;
		hud.BestScore = BestScore(hud.transform);

		HudTableArea table = Add<HudTableArea>("Table", hud.transform);
		hud.Table = table;
		string[] rows = { "Top", "Middle", "Bottom" };
		table.TableRows = new HudTableRow[rows.Length];
		for (int r = 0; r < rows.Length; r++)
		{
			HudTableRow row = Add<HudTableRow>(rows[r], table.transform);
			// The Top row gets 3 slots, and Middle and Bottom get 5 each, 13 in all.
			row.CardSlots = new HudCardSlot[r == 0 ? 3 : 5];
			for (int i = 0; i < row.CardSlots.Length; i++)
				row.CardSlots[i] = Slot<HudCardSlot, HudCard>(rows[r], i, row.transform);
			table.TableRows[r] = row;
		}
		// Deal is added after the three rows, so it is Table's fourth child.
		HudDealingArea deal = Add<HudDealingArea>("Deal", table.transform);
		table.DealtingArea = deal;
		deal.DealtSlots = new HudDealSlot[5];
		for (int i = 0; i < deal.DealtSlots.Length; i++)
			deal.DealtSlots[i] = Slot<HudDealSlot, HudDealCard>("Deal", i, deal.transform);
		deal.SetClip = new AudioClip("set");
		deal.ThirdCardClip = new AudioClip("third-card");

		// Both the table and the fantasy window use the same Bonuses builder, and the prefix tells
		// their names apart: BonusTop here, FantasyBonusTop there.
		table.Bonuses = Bonuses("Bonus", hud.transform);
		hud.PerLineScore = Add<HudPerLineScore>("PerLineScore", hud.transform, false);
		hud.PerLineScore.gameObject.AddComponent<Image>().sprite = new Sprite("per-line-scores");

		HudSetButton set = Add<HudSetButton>("Set", hud.transform);
		set.OnSprite = new Sprite("set");
		set.OffSprite = new Sprite("set-flash");
		set.SetImage = set.gameObject.AddComponent<Image>();
		set.SetImage.sprite = set.OnSprite;
		set.SetButton = set.gameObject.AddComponent<Button>();
		set.SetButton.onClick.AddListener(deal.OnPlayerPressedSet);
		deal.SetButton = set;
		deal.MoveFeedbackMsg = Add<HudMoveFeeback>("MoveFeedback", hud.transform, false);
		deal.MoveFeedbackMsg.MoveFeedback = deal.MoveFeedbackMsg.gameObject.AddComponent<Text>();
		// It starts hidden, and Hold(name, bDown) ignores it until something activates it. Its
		// sprite is the lowercased name, "discards".
		deal.DiscardedCardsBut = Hold("Discards", hud.transform, deal.OnDiscardedCardsPressed, deal.OnDiscardedCardsReleased, false);
		deal.DiscardedCards = Add<HudDiscardedCards>("DiscardedCards", hud.transform, false);
		// The cast holds because every GameObject's transform is created as a RectTransform.
		deal.DiscardedCards.DiscardedButton = (RectTransform)deal.DiscardedCardsBut.transform;
		deal.DiscardedCards.DiscardedCards = new Image[4];
		for (int i = 0; i < 4; i++)
			deal.DiscardedCards.DiscardedCards[i] = Picture("Discarded" + i, deal.DiscardedCards.transform, null, false);

		HudScoreFeedback total = Add<HudScoreFeedback>("TotalScore", hud.transform, false);
		total.TotalScoreStat = Label("TotalScoreLabel", total.transform);
		total.Feedback = Label("Feedback", total.transform);
		total.TotalScore = Label("TotalScoreValue", total.transform);
		total.Animator = total.gameObject.AddComponent<Animator>();
		total.FoulAudio = new AudioClip("foul");
		total.VictoryAudio = new AudioClip("victory");
		total.FireworksAudio = new AudioClip("fireworks");
		hud.TotalScore = total;

		hud.PlayAgain = Button("Replay", hud.transform, hud.OnPlayAgainPressed, false);
		Button("Back", hud.transform, hud.BackButtonPressed);
		hud.SoundButton = SoundButton(hud.transform);
		Hold("Scoring", hud.transform, hud.OnScoringButPressed, hud.OnScoringButRelease);
		// The scoring chart starts hidden, while its Scoring hold button is visible from the
		// start.
		hud.Scoring = Picture("ScoringChart", hud.transform, new Sprite("scoring-chart"), false);

		HudFantasyLandWindow fantasy = Add<HudFantasyLandWindow>("FantasyLand", hud.transform, false);
		fantasy.FantasyLandSound = new AudioClip("fantasy-land");
		fantasy.Title = Label("FantasyTitle", fantasy.transform);
		fantasy.Cards = new Image[13];
		for (int i = 0; i < fantasy.Cards.Length; i++)
			fantasy.Cards[i] = Picture("Fantasy" + i, fantasy.transform, back);
		fantasy.Bonuses = Bonuses("FantasyBonus", fantasy.transform);
		fantasy.Score = Label("FantasyScore", fantasy.transform, false);
		fantasy.Continue = Button("Continue", fantasy.transform, hud.OnFantasyLandClose, false);
		fantasy.Animator = fantasy.gameObject.AddComponent<Animator>();
		hud.FantasyLand = fantasy;

		// The background is created before the pop-up, so it sits earlier among the Hud's
		// children.
		Image exitBkg = Picture("ExitBkg", hud.transform, new Sprite("overlay"), false);
		HudExitPopUp exit = Add<HudExitPopUp>("ExitPopUp", hud.transform, false);
		exit.Bkg = exitBkg;
		exit.ExitText = Label("ExitText", exit.transform);
		exit.Animator = exit.gameObject.AddComponent<Animator>();
		Button("Exit", exit.transform, exit.OnExitPressed);
		Button("Cancel", exit.transform, exit.OnCancelPressed);
		hud.ExitWindow = exit;
		// FPSDisplay is added before its Text. Its Awake only runs after the build, when the Text
		// already exists.
		Add<FPSDisplay>("FPS", hud.transform).gameObject.AddComponent<Text>();

		TutorialManager tutorial = Add<TutorialManager>("TutorialManager", null);
		tutorial.SetButton = set;
		manager.TutorialManager = tutorial;
		Image tutorialBkg = Picture("TutorialBkg", tutorial.transform, new Sprite("overlay"), false);
		HudTutorial window = Add<HudTutorial>("Tutorial", tutorial.transform, false);
		window.Bkg = tutorialBkg;
		window.TutorialWindowPos = (RectTransform)window.transform;
		// The stub's TextGenerator uses 10-unit glyphs and 20-unit lines, so the 560-wide text
		// rect fits 56 characters per line and 200 units of height fit 10 lines.
		window.TutorialWindowPos.sizeDelta = new Vector2(600, 300);
		window.TutorialText = Label("TutorialText", window.transform);
		window.TextTutorialRect = (RectTransform)window.TutorialText.transform;
		window.TextTutorialRect.sizeDelta = new Vector2(560, 200);
		window.Next = Button("Next", window.transform, tutorial.OnCloseTutWindowCont);
		window.Skip = Button("Skip", window.transform, tutorial.OnCloseTutWindowSkip);
		window.Animator = window.gameObject.AddComponent<Animator>();
		tutorial.TutorialWindow = window;
	}

	static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new()
	{
		// The new object starts as a root, and its scene is whichever one Engine.Build is building
		// at that moment.
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent);
		// During a build, SetActive(true) does not awake the object. Objects built inactive are
		// awoken later, when a script activates them.
		go.SetActive(active);
		return go.AddComponent<T>();
	}

	static Text Label(string name, Transform parent, bool active = true)
	{
		return Add<Text>(name, parent, active);
	}

	static Image Picture(string name, Transform parent, Sprite sprite, bool active = true)
	{
		Image image = Add<Image>(name, parent, active);
		image.sprite = sprite;
		return image;
	}

	static Button Button(string name, Transform parent, Action onClick, bool active = true)
	{
		Button button = Add<Button>(name, parent, active);
		// A Button made here has no Image, so Show reports it only as a button, with its name.
		button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>A picture that does one thing while held down and another when let go.</summary>
	static GameObject Hold(string name, Transform parent, Action press, Action release, bool active = true)
	{
		// The lambda captures both actions and picks one per call, so press and release may be any
		// two methods.
		s_holdButtons[name] = bDown => (bDown ? press : release)();
		return Picture(name, parent, new Sprite(name.ToLowerInvariant()), active).gameObject;
	}

	/// <summary>A slot of a row and its card, named like Top0, hidden until dealt or placed.</summary>
	static TSlot Slot<TSlot, TCard>(string row, int i, Transform parent) where TSlot : HudCardSlot, new() where TCard : HudCard, new()
	{
		// Slots are named like TopSlot0 and their cards like Top0, which are the names the click
		// and drag commands use. Dealing slots follow the same pattern, with DealSlot0 and Deal0.
		TSlot slot = Add<TSlot>(row + "Slot" + i, parent);
		slot.gameObject.AddComponent<Image>();
		// The card starts inactive, so GameObject.Find, and with it Pointer.Drag, can't reach it
		// until it is activated.
		slot.Card = Add<TCard>(row + i, slot.transform, false);
		slot.Card.CardFace = slot.Card.gameObject.AddComponent<Image>();
		return slot;
	}

	static HudBestScore BestScore(Transform parent)
	{
		HudBestScore best = Add<HudBestScore>("BestScore", parent);
		best.BestScoreStat = Label("BestScoreLabel", best.transform);
		best.BestScore = Label("BestScoreValue", best.transform);
		best.Animator = best.gameObject.AddComponent<Animator>();
		return best;
	}

	static HudSoundButton SoundButton(Transform parent)
	{
		HudSoundButton sound = Add<HudSoundButton>("Sound", parent);
		sound.SoundButton = sound.gameObject.AddComponent<Image>();
		sound.SoundOn = new Sprite("sound-on");
		sound.SoundOff = new Sprite("sound-off");
		sound.gameObject.AddComponent<Button>().onClick.AddListener(sound.OnSoundPressed);
		return sound;
	}

	/// <summary>The row bonuses, named like BonusTop, hidden until shown.</summary>
	static HudBonusees Bonuses(string prefix, Transform parent)
	{
		// The container is named like Bonuses or FantasyBonuses, and it and its three scores all
		// start hidden.
		HudBonusees bonuses = Add<HudBonusees>(prefix + "es", parent, false);
		bonuses.BonusAudio = new AudioClip("bonus");
		bonuses.BottomScore = Add<HudBonusScore>(prefix + "Bottom", bonuses.transform, false);
		bonuses.MiddleScore = Add<HudBonusScore>(prefix + "Middle", bonuses.transform, false);
		bonuses.TopScore = Add<HudBonusScore>(prefix + "Top", bonuses.transform, false);
		// Each score gets its own Text component, wired after all three exist.
		foreach (HudBonusScore score in new[] { bonuses.BottomScore, bonuses.MiddleScore, bonuses.TopScore })
			score.Score = score.gameObject.AddComponent<Text>();
		return bonuses;
	}
}
