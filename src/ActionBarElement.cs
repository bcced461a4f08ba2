/*
 * On Start, loads the spell named by spellId from Spell.db and copies its image id, name and
 * description onto itself and a sibling Tooltip.
 */
using UnityEngine;

public class ActionBarElement : MonoBehaviour
{
	public int spellId;
	public int imageId;
	public string name;

	public int getSpellId(){
		return spellId;
	}

	public void setSpellId(int spellId){
		this.spellId = spellId;
	}

	public void setImageId(int imageId){
		this.imageId = imageId;
	}

	void Start(){
		SQLiteDAO dao = new SQLiteDAO ();
		Spell spell = dao.getSpell (spellId);
		Tooltip tooltip = (Tooltip)GetComponent("Tooltip");
		imageId = spell.imageId;
		name = spell.name;
		tooltip.toolTipText = spell.description;
	}
}
