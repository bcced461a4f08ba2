/*
 * xUnit facts that drive GameScene through its typed commands, through direct SpellController
 * casts and through Engine.Step, then check the players, panels, progress bars, seeded databases
 * and the level a match ends on. Most facts begin with start, which loads the level afresh and so
 * empties the engine's lists left by the previous fact. The engine clock is static and keeps
 * running across facts, so durations here are counted from each fact's own steps.
 */
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

// The engine stand-in and the databases are shared, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// A new game whose components have started; each player's first second is still to come.
	/// </summary>
	static GameScene start(){
		GameScene scene = GameScene.load ();
		// load stepped before the constructor ran, so this second zero-second Step is what runs
		// the new components' Start; it runs no invoke, because an invoke falls due only before
		// the step's end time.
		Engine.Step (0);
		return scene;
	}

	[Fact]
	public void startSeedsTheTablesAndShowsThePlayers(){
		// Deleting both files, which File.Delete allows when they are missing, makes the database
		// objects' Start seed them anew.
		File.Delete ("Skill.db");
		File.Delete ("Spell.db");
		GameScene scene = GameScene.load ();
		// One step both starts the components and runs the first second's work.
		Engine.Step (1);
		string[] professions = { "Coder", "Designer", "Artist", "Sound" };
		for (int i = 0; i < 4; i++) {
			Assert.Equal (professions [i], scene.players [i].professione.name);
			Assert.Equal ((Constants.SkillArea)i, scene.players [i].professione.area);
			Assert.Equal (scene.players [i].name, GameScene.text (scene.panels [i], "Name/Text"));
			Assert.Equal (scene.players [i].rendimento + "%", GameScene.text (scene.panels [i], "Produttivita/Text"));
		}
		Assert.Equal ("Caffè", new SQLiteDAO ().getSpell (2).name);
		Assert.Equal (new[] { "loop", "theme" }, scene.music.played.Select (clip => clip.name));
	}

	[Fact]
	public void eachSecondProductivityFillsTheProgressBars(){
		GameScene scene = start ();
		// The designer works as a coder: 50/250 to coding, 50/200 to design.
		scene.deliver ("menu 1");
		scene.deliver ("skill 0");
		Engine.Step (1);
		// Coding gets 0.5 from the coder and 0.2 from player 1, so the bar reads 0.7/60, about
		// 0.0117.
		Assert.Equal ((0.5 + 0.2) / 60, scene.progressBars.ProgressBarCoding.fillAmount, 5);
		Assert.Equal (0.25 / 40, scene.progressBars.ProgressBarDesign.fillAmount, 5);
		Assert.Equal (0.5 / 40, scene.progressBars.ProgressBarArtist.fillAmount, 5);
		Assert.Equal (0.5 / 40, scene.progressBars.ProgressBarSound.fillAmount, 5);
		Engine.Step (1);
		Assert.True (scene.progressBars.ProgressBarSound.fillAmount > 0.5 / 40);
	}

	[Fact]
	public void statPanelShowsIconsAndAurasUntilTheyEnd(){
		GameScene scene = start ();
		// Raised so coding cannot reach its requirement in the 120 seconds this fact lets pass.
		scene.gameController.game.codingRequired = 1000;
		scene.deliver ("cast 0 0");
		// Spell 3 gives player 0 the Confusione debuff beside the Caffè buff from bar 0's first
		// button.
		new SpellController ().castSpell (scene.players [0], 3);
		Engine.Step (1);
		Assert.Equal ("skills/103", GameScene.image (scene.panels [0], "Skill").sprite.name);
		Assert.Equal ("auras/2", GameScene.image (scene.panels [0], "Buff").sprite.name);
		Assert.Equal ("La tua produttività aumenta del 20 %", GameScene.tooltip (GameScene.child (scene.panels [0], "Buff")));
		Assert.Equal ("auras/3", GameScene.image (scene.panels [0], "Debuff").sprite.name);
		Assert.StartsWith ("E adesso cosa faccio?", GameScene.tooltip (GameScene.child (scene.panels [0], "Debuff")));
		// Confusione lasts 90 seconds and Caffè 120: each falls back to the default icon as it ends.
		Engine.Step (88);
		Assert.Equal ("auras/3", GameScene.image (scene.panels [0], "Debuff").sprite.name);
		Engine.Step (1);
		Assert.Equal ("button", GameScene.image (scene.panels [0], "Debuff").sprite.name);
		Assert.Equal ("auras/2", GameScene.image (scene.panels [0], "Buff").sprite.name);
		Engine.Step (30);
		Assert.Equal ("button", GameScene.image (scene.panels [0], "Buff").sprite.name);
	}

	[Fact]
	public void actionBarButtonLoadsItsSpell(){
		GameScene scene = start ();
		GameObject button = GameScene.child (scene.gameController.actionBars [1], "Button0");
		ActionBarElement element = (ActionBarElement)button.GetComponent ("ActionBarElement");
		// Bar 1's first button holds spell 17, barSpells[1][0].
		Assert.Equal ("Modelli 5d", element.name);
		Assert.Equal (0, element.imageId);
		Assert.StartsWith ("Hai scoperto una nuova tecnologia", GameScene.tooltip (button));
	}

	[Fact]
	public void barClicksShowAndHideTheActionBar(){
		GameScene scene = start ();
		scene.deliver ("bar 2");
		Assert.True (scene.gameController.actionBars [2].activeSelf);
		scene.deliver ("bar 2");
		Assert.False (scene.gameController.actionBars [2].activeSelf);
	}

	[Fact]
	public void castingAppliesEachEffect(){
		GameScene scene = start ();
		scene.deliver ("cast 0 0");
		Assert.Equal ("Caffè", scene.players [0].buff.name);
		// Spell 4 sets a debuff and spell 6 moves the game clock to 60; bar 1's second button
		// casts spell 18, which raises player 1 from 50 to 80.
		new SpellController ().castSpell (scene.players [0], 4);
		Assert.Equal ("Depresso", scene.players [0].debuff.name);
		scene.deliver ("cast 1 1");
		Assert.Equal (80, scene.players [1].rendimento);
		new SpellController ().castSpell (scene.players [1], 6);
		Assert.Equal (60, scene.gameController.time);
	}

	[Fact]
	public void castingRollsTheProcs(){
		GameScene scene = start ();
		// Spell 100 casts Caffè; its proc never succeeds and always procs, so it casts spell 26 (-50).
		using (SqliteConnection connection = new SqliteConnection ("Data Source=Spell.db;Pooling=False")) {
			connection.Open ();
			SqliteCommand command = connection.CreateCommand ();
			command.CommandText = "INSERT INTO spells (id, nome, descrizione, points, duration, effect, iconId, spell_attr) VALUES ($id, 'Test', 'Test', $points, 0, 4, 0, 0);" +
				"INSERT INTO spell_proc VALUES ($id, -1, 7, 2, $alternative);";
			command.Parameters.AddWithValue ("$id", 100);
			command.Parameters.AddWithValue ("$points", 2);
			command.Parameters.AddWithValue ("$alternative", 26);
			command.ExecuteNonQuery ();
		}
		new SpellController ().castSpell (scene.players [0], 100);
		Assert.Equal ("Caffè", scene.players [0].buff.name);
		// Player 0's 50 minus the 50 of spell 26 leaves 0.
		Assert.Equal (0, scene.players [0].rendimento);
		Assert.Null (scene.players [0].debuff);
		// Proc rows with NULL columns: Schizzo and the sound's Opera d'arte run to their end, and the
		// artist's Opera d'arte (chance 100) always causes Morto.
		scene.deliver ("cast 2 1");
		scene.deliver ("cast 3 3");
		scene.deliver ("cast 2 2");
		Assert.Equal ("Morto", scene.players [2].debuff.name);
	}

	[Fact]
	public void professionMenuOpensBesideTheButton(){
		GameScene scene = start ();
		MenuController menu = (MenuController)scene.menu.GetComponent ("MenuController");
		scene.deliver ("menu 0");
		Assert.True (scene.menu.gameObject.activeSelf);
		// Panel 0's skill icon is at y 450 and the menu opens below it at 299.5; panel 3's is at y
		// 150 and the menu opens above it at 300.5, at that icon's x of 600.
		Assert.Equal (450 - 100 - 0.5f - 50, scene.menu.position.y);
		Assert.Equal (0, menu.playerId);
		scene.deliver ("menu 3");
		Assert.Equal (150 + 100 + 0.5f + 50, scene.menu.position.y);
		Assert.Equal (600, scene.menu.position.x);
		Assert.Equal (3, menu.playerId);
	}

	[Fact]
	public void menuChangesTheProfessionAndHides(){
		GameScene scene = start ();
		scene.deliver ("menu 2");
		scene.deliver ("skill 3");
		Assert.False (scene.menu.gameObject.activeSelf);
		Assert.Equal ("Sound", scene.players [2].professione.name);
		// The original profession keeps the area the player started in, area 2.
		Assert.Equal (Constants.SkillArea.AREA_ARTIST, scene.players [2].professioneOriginale.area);
		Engine.Step (1);
		Assert.Equal ("skills/104", GameScene.image (scene.panels [2], "Skill").sprite.name);
	}

	[Fact]
	public void matchEndsWonInTimeAndLostOnTimeout(){
		GameScene scene = start ();
		GameModel model = scene.gameController.game;
		// Coding met in the first second, before the other areas: lost.
		model.codingRequired = model.designRequired = model.graphicRequired = model.soundRequired = 0.5f;
		Assert.Equal ("matchLost", Engine.Step (1));

		scene = start ();
		model = scene.gameController.game;
		// With 50 productivity each area gains 0.5 a second, enough for these three in the first
		// second.
		model.designRequired = model.graphicRequired = model.soundRequired = 0.5f;
		// Coding is met in the second second, whether or not the coder lost a point in the first.
		model.codingRequired = 0.99f;
		Assert.Equal ("matchWon", Engine.Step (2));
		Assert.Equal ("matchWon", Application.loadedLevelName);

		scene = start ();
		scene.gameController.addTime (scene.gameController.game.maxTimeAllowed + 1);
		Assert.Equal ("matchLost", Engine.Step (1));
		// Loading a level empties the engine's object list, so the old manager is gone.
		Assert.Null (GameObject.Find ("GameManager"));
	}

	[Fact]
	public void restartLoadsTheGameAndResetFieldClearsIt(){
		GameScene scene = start ();
		scene.deliver ("restart");
		// Unlike Main, the fact builds no new scene after the reload, so nothing named GameManager
		// remains.
		Assert.Equal ("game", Engine.Step (0));
		Assert.Null (GameObject.Find ("GameManager"));

		scene = start ();
		Engine.Step (1);
		scene.gameController.resetField ();
		// resetField empties the coding total and takes player 1's profession away, and the next
		// two seconds add nothing to design.
		Assert.Equal (0, scene.gameController.CurrentCoding);
		Assert.Null (scene.players [1].professione);
		Engine.Step (2);
		Assert.Equal (0, scene.gameController.CurrentDesign);
		scene.players [1].restart ();
		scene.deliver ("cast 1 1");
		Engine.Step (1);
		// After player 1 restarts, one second with the cast from bar 1's second button adds 0.3 to
		// design.
		Assert.Equal (0.3, scene.gameController.CurrentDesign, 5);
	}

	[Fact]
	public void spellsForProfessionAreTheBarsAndNoGenericOnes(){
		start ();
		for (int area = 0; area < 4; area++) {
			var ids = new SQLiteDAO ().getSpellForProfession ((Constants.SkillArea)area).Cast<Spell> ().Select (spell => spell.id);
			Assert.Equal (GameScene.barSpells [area], ids);
		}
	}

	[Fact]
	public void auraProductivityIsClampedToZeroAndHundred(){
		GameScene scene = start ();
		// 90 with Caffè's 20% rise passes 100 and is held at 100, a full point of coding a second;
		// spell 7 leaves player 1 adding nothing to design rather than a negative amount.
		scene.players [0].rendimento = 90;
		scene.deliver ("cast 0 0");
		new SpellController ().castSpell (scene.players [1], 7);
		Engine.Step (1);
		Assert.Equal (1, scene.gameController.CurrentCoding, 5);
		Assert.Equal (0, scene.gameController.CurrentDesign, 5);
	}
}
