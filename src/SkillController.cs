/*
 * Holds the skill area that ButtonController.changeSkill assigns to a player.
 */
using UnityEngine;

public class SkillController : MonoBehaviour
{
	public Constants.SkillArea skillArea;
}
