// The host's part, which the engine and its "game" scene do in the real game: builds the scene's
// objects, lets time pass and delivers the clicks typed on standard input, one command a line,
// then prints what the screen would show.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "game" scene: the objects, components and links that the scripts expect.
/// </summary>
public class GameScene
{
	/// <summary>
	/// Player names in panel order; player i is also panel i, action bar i and area i.
	/// </summary>
	static string[] names = { "Marco", "Giulia", "Luca", "Sara" };
	/// <summary>
	/// Each area's action bar: the spells that SQLiteDAO.getSpellForProfession lists for it.
	/// </summary>
	public static int[][] barSpells = { new[] { 2, 14, 15, 16 }, new[] { 17, 18, 19, 20 }, new[] { 11, 12, 13, 27 }, new[] { 21, 22, 23, 24 } };

	public GameController gameController;
	public PlayerController[] players = new PlayerController[4];
	public GameObject[] panels = new GameObject[4];
	public ButtonController buttons;
	public RectTransform menu;
	public ProgressBarController progressBars;
	public AudioSource music;

	/// <summary>
	/// Loads the "game" level afresh, as the start does, and builds it.
	/// </summary>
	public static GameScene load(){
		// LoadLevel only records the request; this Step runs Start on components still waiting,
		// then empties the scene and all pending invokes, so the new scene begins from nothing.
		Application.LoadLevel ("game");
		Engine.Step (0);
		// The constructor's components are only queued: their Start runs at the next Engine.Step.
		return new GameScene ();
	}

	public GameScene(){
		// Built first, so its Start seeds Skill.db and Spell.db before anything reads them.
		GameObject database = new GameObject ("Database");
		database.AddComponent<ProfessioniDAO> ();
		database.AddComponent<SQLiteDAO> ();

		GameObject manager = new GameObject ("GameManager");
		gameController = manager.AddComponent<GameController> ();
		gameController.game = new GameModel { target = "Game jam", codingRequired = 60, designRequired = 40, graphicRequired = 40, soundRequired = 40 };
		gameController.players = new GameObject[4];
		gameController.actionBars = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			players [i] = new GameObject (names [i]).AddComponent<PlayerController> ();
			players [i].id = i;
			players [i].name = names [i];
			players [i].rendimento = 50;
			// Only the area is given here, so player i starts in area i; the tests see the
			// profession's name once the components have started.
			players [i].professioneOriginale = new Professione (null, null, (Constants.SkillArea)i, 0);
			players [i].game = manager;
			gameController.players [i] = players [i].gameObject;
		}

		GameObject canvas = new GameObject ("Canvas");
		// The RectTransform replaces the plain transform, so children added later hang from it.
		canvas.AddComponent<RectTransform> ().rect.height = 600;
		Canvas refCanvas = canvas.AddComponent<Canvas> ();
		// Only the debuff icon starts with this sprite; the buff image starts with none, which
		// print shows as an empty name.
		Sprite defaultSprite = new Sprite { name = "button" };
		for (int i = 0; i < 4; i++) {
			// Child names form the paths that the scripts and print look up, such as "Name/Text";
			// FindChild takes the first child with a matching name.
			GameObject panel = panels [i] = add (canvas, "Stat" + i);
			StatController stat = panel.AddComponent<StatController> ();
			stat.playerId = i;
			stat.game = manager;
			add (add (panel, "Name"), "Text").AddComponent<Text> ();
			GameObject buff = add (panel, "Buff");
			buff.AddComponent<Image> ();
			buff.AddComponent<Tooltip> ();
			GameObject debuff = add (panel, "Debuff");
			debuff.AddComponent<Image> ().sprite = defaultSprite;
			debuff.AddComponent<Tooltip> ();
			GameObject skill = add (panel, "Skill");
			skill.AddComponent<Image> ();
			// Two panels in the upper half of the canvas, two in the lower.
			skill.transform.position = new Vector3 (200 + 400 * (i % 2), i < 2 ? 450 : 150);
			add (add (panel, "Produttivita"), "Text").AddComponent<Text> ();
			// The panel's "ActionBar" child doubles as the controller's action bar i, hidden until
			// a bar command shows it.
			GameObject bar = gameController.actionBars [i] = add (panel, "ActionBar");
			bar.SetActive (false);
			for (int k = 0; k < barSpells [i].Length; k++) {
				GameObject button = add (bar, "Button" + k);
				button.AddComponent<ActionBarElement> ().spellId = barSpells [i] [k];
				button.AddComponent<Tooltip> ();
				button.AddComponent<ButtonController> ().game = manager;
			}
		}

		// One menu serves every panel: MenuController keeps the player who opened it, and each
		// Area child carries the area that a skill command picks.
		GameObject menuObject = new GameObject ("MenuProfessioni");
		menu = menuObject.AddComponent<RectTransform> ();
		menu.rect.height = 200;
		menu.parent = canvas.transform;
		menuObject.AddComponent<MenuController> ();
		for (int area = 0; area < 4; area++)
			add (menuObject, "Area" + area).AddComponent<SkillController> ().skillArea = (Constants.SkillArea)area;
		menuObject.SetActive (false);

		GameObject bars = new GameObject ("ProgressBars");
		progressBars = bars.AddComponent<ProgressBarController> ();
		progressBars.ProgressBarCoding = add (bars, "Coding").AddComponent<Image> ();
		progressBars.ProgressBarDesign = add (bars, "Design").AddComponent<Image> ();
		progressBars.ProgressBarArtist = add (bars, "Artist").AddComponent<Image> ();
		progressBars.ProgressBarSound = add (bars, "Sound").AddComponent<Image> ();
		gameController.progressBars = bars;

		// This ButtonController on the canvas handles the menu, skill, bar and restart commands;
		// casts go through each button's own.
		buttons = add (canvas, "Buttons").AddComponent<ButtonController> ();
		buttons.Menuprof = menu;
		buttons.refCanvas = refCanvas;
		buttons.game = manager;

		GameObject musicObject = new GameObject ("Music");
		music = musicObject.AddComponent<AudioSource> ();
		// Play records this clip and PlayOneShot the one passed; the start test expects "loop"
		// then "theme".
		music.clip = new AudioClip { name = "theme" };
		MusicController musicController = musicObject.AddComponent<MusicController> ();
		musicController.playLoop = new AudioClip { name = "loop" };
		musicController.playSound = new AudioClip { name = "sound" };
	}

	static GameObject add(GameObject parent, string name){
		GameObject child = new GameObject (name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>
	/// A missing path makes FindChild return null and this line throw NullReferenceException, which
	/// Main prints when it comes from deliver.
	/// </summary>
	public static GameObject child(GameObject parent, string path){
		return parent.transform.FindChild (path).gameObject;
	}

	/// <summary>
	/// Delivers one typed command as the engine delivers clicks, and returns the seconds it lets pass.
	/// </summary>
	public float deliver(string line){
		// Empty words are dropped, so extra spaces do no harm; an empty line falls to the default
		// case.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length > 0 ? words [0] : "") {
		case "wait":
			// The only command that lets time pass: "wait 5" hands 5 seconds to Main's Step.
			return float.Parse (words [1]);
		case "menu":
			buttons.OnMouseDown (child (panels [int.Parse (words [1])], "Skill"));
			break;
		case "skill":
			buttons.changeSkill (child (menu.gameObject, "Area" + int.Parse (words [1])));
			break;
		case "bar":
			buttons.clickOpenActionBar (gameController.actionBars [int.Parse (words [1])]);
			break;
		case "cast":
			// For example "cast 2 1" finds bar 2's Button1, whose spell is barSpells[2][1], that
			// is 12.
			GameObject button = child (gameController.actionBars [int.Parse (words [1])], "Button" + int.Parse (words [2]));
			((ButtonController)button.GetComponent ("ButtonController")).castSpell (button);
			break;
		case "restart":
			buttons.restartGame ();
			break;
		default:
			Console.WriteLine ("unknown command: " + line);
			break;
		}
		// Other commands pass no time, but Main still steps zero seconds, which starts new
		// components and carries out a requested level load.
		return 0;
	}

	public void print(){
		foreach (GameObject panel in panels) {
			GameObject bar = child (panel, "ActionBar");
			string spells = "";
			// Four buttons are read, the length of each barSpells row.
			for (int k = 0; k < 4; k++)
				spells += " | " + ((ActionBarElement)child (bar, "Button" + k).GetComponent ("ActionBarElement")).name;
			Console.WriteLine ("{0} [{1}] {2}; buff [{3}]; debuff [{4}]; action bar {5}{6}", text (panel, "Name/Text"), image (panel, "Skill").sprite?.name,
				text (panel, "Produttivita/Text"), image (panel, "Buff").sprite?.name, image (panel, "Debuff").sprite?.name, bar.activeSelf ? "shown" : "hidden", spells);
			foreach (string aura in new[] { "Buff", "Debuff" }) {
				string auraTooltip = tooltip (child (panel, aura));
				if (auraTooltip != null)
					Console.WriteLine ("  {0} tooltip: {1}", aura, auraTooltip);
			}
		}
		// fillAmount is clamped to 0–1, so a met requirement prints 1.00.
		Console.WriteLine ("progress: coding {0:0.00} design {1:0.00} artist {2:0.00} sound {3:0.00}", progressBars.ProgressBarCoding.fillAmount,
			progressBars.ProgressBarDesign.fillAmount, progressBars.ProgressBarArtist.fillAmount, progressBars.ProgressBarSound.fillAmount);
		Console.WriteLine ("time {0}; menu {1} at ({2}, {3}) for player {4}; music: {5}; level: {6}", gameController.time,
			menu.gameObject.activeSelf ? "shown" : "hidden", menu.position.x, menu.position.y, ((MenuController)menu.GetComponent ("MenuController")).playerId,
			string.Join (", ", music.played.ConvertAll (clip => clip.name)), Application.loadedLevelName);
	}

	public static string text(GameObject panel, string path){
		return ((Text)child (panel, path).GetComponent ("Text")).text;
	}

	public static Image image(GameObject panel, string path){
		return (Image)child (panel, path).GetComponent ("Image");
	}

	public static string tooltip(GameObject button){
		return ((Tooltip)button.GetComponent ("Tooltip")).toolTipText;
	}
}

public static class Program
{
	public static void Main(){
		GameScene scene = GameScene.load ();
		// The first pass uses "wait 0" in place of a typed line, so the starting screen prints
		// before any input; end of input ends the loop.
		for (string line = "wait 0"; line != null; line = Console.ReadLine ()) {
			float seconds = 0;
			try {
				// A failing command is printed and passes no time, so the session goes on.
				seconds = scene.deliver (line);
			} catch (Exception e) {
				Console.WriteLine (e.GetType ().Name + ": " + e.Message);
			}
			string level = Engine.Step (seconds);
			if (level == "game") {
				// A restart asks for "game" again: the scene is rebuilt, and since its components
				// start only at the next Step, the print below shows it before Start.
				scene = new GameScene ();
			} else if (level != null) {
				// Any other level, such as "matchWon" or "matchLost", ends the session.
				Console.WriteLine ("level: " + level);
				return;
			}
			scene.print ();
		}
	}
}
