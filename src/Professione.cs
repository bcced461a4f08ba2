/*
 * One row of the skills table, built by ProfessioniDAO.getProfessione and assigned as a player's
 * profession.
 */
using System;

[Serializable]
public class Professione
{
	public string name;
	public string description;
	public int iconId;
	public Constants.SkillArea area;
	
	public Professione (string name, string description, Constants.SkillArea area, int iconId)
	{
		this.name = name;
		this.description = description;
		this.area = area;
		this.iconId = iconId;
	}
}
