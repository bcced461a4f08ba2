/*
 * One spell_proc row: casting procSpell casts spell_to_proc with chance percent, or
 * alternative_spell on a miss when spell_attr is 2.
 */
using UnityEngine;

public class SpellProc {
	public int procSpell;
	public int chance;
	public int spell_to_proc;
	public int alternative_spell;
	public int spell_attr;

	public SpellProc(int procSpell, int chance, int spell_to_proc, int alternative_spell, int spell_attr){
		this.procSpell = procSpell;
		this.chance = chance;
		this.spell_to_proc = spell_to_proc;
		this.alternative_spell = alternative_spell;
		this.spell_attr = spell_attr;
	}
}
