/*
 * Applies a spell to a player by its effect code, then rolls each proc rule for that spell and
 * casts the results recursively. Effect 1 fills an aura slot, 2 adds points to match time, 3 adds
 * points to base output and 4 casts the spell whose id is in points.
 */
using UnityEngine;
using System.Collections;
using System;

public class SpellController
{
	const int EFFECT_MOD_PRODUCTIVITY_AURA = 1;
	const int EFFECT_MOD_REMAINING_TIME = 2;
	const int EFFECT_MOD_PRODUCTIVITY_INSTANT = 3;
	const int EFFECT_CAST_SPELL = 4;

	const int SPELL_EFFECT_IGNORE_ALL_AURAS = 1;
	const int SPELL_EFFECT_ALWAYS_PROC = 2;

	/// <summary>
	/// Found by name in the constructor; stays null when no GameManager object exists.
	/// </summary>
	GameObject game;
	GameController gameController;

	public SpellController() {
		game = GameObject.Find ("GameManager");
		if (game != null) {
			gameController = (GameController)game.GetComponent ("GameController");
		}
	}

	public void castSpell (PlayerController player, int spellId) {
		SQLiteDAO dao = new SQLiteDAO ();

		ArrayList spellsProc = dao.getSpellProcChance (spellId);

		Spell spell = dao.getSpell (spellId);

		switch (spell.effect) {
		case EFFECT_MOD_PRODUCTIVITY_AURA: //AURA
			// Zero-point auras go to the debuff slot; a new aura replaces whatever the slot held.
			if (spell.points > 0) {
				player.buff = spell;
			} else {
				player.debuff = spell;
			}
			break;
		case EFFECT_MOD_REMAINING_TIME: //TEMPO
			gameController.addTime(spell.points);
			break;
		case EFFECT_MOD_PRODUCTIVITY_INSTANT: //RENDIMENTO
			player.rendimento = player.rendimento + spell.points;
			break;
		case EFFECT_CAST_SPELL: //CAST SPELL
			castSpell(player, spell.points);
			break;	
		default:
			break;
		}

		if (spellsProc.Count > 0) {
			for(int i=0; i<spellsProc.Count; i++){
				SpellProc spellProc = (SpellProc)spellsProc[i];
				// Random.Range(0, 100) gives 0–99, so a chance of 25 procs 25% of casts.
				if(UnityEngine.Random.Range(0, 100) < spellProc.chance){
					castSpell(player, spellProc.spell_to_proc);
				}
				else if(spellProc.spell_attr == SPELL_EFFECT_ALWAYS_PROC){
					castSpell(player, spellProc.alternative_spell);
				}
			}
		}
	}
}
