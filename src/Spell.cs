/*
 * One spells row plus a countdown: durationLeft starts at duration, and PlayerController lowers it
 * by 1 each tick while the spell holds a buff or debuff slot.
 */
using System;
using UnityEngine;

[Serializable]
public class Spell
{
	public int id;
	public int imageId;
	public string name;
	public string description;
	public int duration;
	private int durationLeft;
	public int points;
	public int effect;
	public int spell_attr;

	public Spell(int id, int imageId, string name, string description, int duration, int effect, int spell_attr, int points){
		this.id = id;
		this.imageId = imageId;
		this.name = name;
		this.description =description;
		this.duration = duration;
		this.durationLeft = duration;
		this.effect = effect;
		this.spell_attr = spell_attr;
		this.points = points;
	}

	public void modifyDuration(int diff){ //Valore positivo o negativo accettati
		durationLeft += diff;
	}

	public void modifyDuration(float diff){  //Valore positivo o negativo accettati
		modifyDuration (Mathf.CeilToInt(diff));
	}

	/// <summary>
	/// A duration of 90 applies points on 89 ticks: the 90th decrement reaches 0 and the aura is
	/// dropped before its points are added.
	/// </summary>
	public bool isAuraStillValid(){
		return durationLeft > 0;
	}
}
