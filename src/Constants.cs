/*
 * SkillArea numbers 0–3 are the area codes stored in both databases.
 */
using System;

[Serializable]
public class Constants
{
	public Constants ()
	{
		
	}
	
	public enum SkillArea
	{
		AREA_CODING = 0,
		AREA_DESIGN,
		AREA_ARTIST,
		AREA_SOUND
	}
}
