/*
 * Holds the running work totals for each skill area and the elapsed time, and decides when the
 * match ends and whether it is won. Players push work through SendMessage to UpdateStat, which
 * adds to one total and forwards the four completion ratios to the progress-bar object;
 * PlayerController polls isGameActive each tick and asks isMatchWon once it returns false.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour
{
	//Players
	public GameObject[] players;
	public GameObject[] actionBars;
	public GameObject progressBars;

	public float CurrentCoding;
	public float CurrentGraphic;
	public float CurrentSound;
	public float CurrentDesign;
	public float time;
	public GameModel game;

	public void resetField(){
		CurrentSound=0;
		CurrentGraphic=0;
		CurrentDesign=0;
		CurrentCoding=0;
		
		// Sends reset to each player object, which in PlayerController clears its state and
		// cancels UpdateGame.
		for ( int i = 0; i < players.Length; i++){
			players[i].SendMessage("reset");
		}
	}

	/// <summary>
	/// Reached by SendMessage, which also calls private methods; expects a boxed
	/// Constants.SkillArea under area and a boxed float under value.
	/// </summary>
	private void UpdateStat(Hashtable statParam) {
		Constants.SkillArea area = (Constants.SkillArea)statParam[@"area"];
		float value = (float)statParam[@"value"];

		switch (area) {
		case Constants.SkillArea.AREA_CODING:
			CurrentCoding = CurrentCoding + value;
			break;
		case Constants.SkillArea.AREA_ARTIST:
			CurrentGraphic = CurrentGraphic + value;
			break;
		case Constants.SkillArea.AREA_DESIGN:
			CurrentDesign = CurrentDesign + value;
			break;
		case Constants.SkillArea.AREA_SOUND:
			CurrentSound = CurrentSound + value;
			break;
		}

		Hashtable progressParams = new Hashtable ();
		// Ratio of total to requirement, e.g. 30 of 120 gives 0.25; values above 1 pass through,
		// and a 0/0 NaN fails the comparison and becomes 0.
		progressParams.Add ("CODER", (CurrentCoding / game.codingRequired) >= 0 ? (CurrentCoding / game.codingRequired) : 0f);
		progressParams.Add ("ARTIST", (CurrentGraphic / game.graphicRequired) >= 0 ? (CurrentGraphic / game.graphicRequired) : 0f);
		progressParams.Add ("DESIGN", (CurrentDesign / game.designRequired) >= 0 ? (CurrentDesign / game.designRequired) : 0f);
		progressParams.Add ("SOUND", (CurrentSound / game.soundRequired) >= 0 ? (CurrentSound / game.soundRequired) : 0f);
		
		progressBars.SendMessage ("updateProgressBars", progressParams);
	}

	public GameObject getPlayer(int id){
		// Any id at or beyond the array length returns null.
		if (id < players.Length) {
			return players [id];
		} else {
			return null;
		}
	}

	public GameObject getActionBar(int id){
		if (id < actionBars.Length) {
			return actionBars [id];
		} else {
			return null;
		}
	}

	public bool isGameActive(){
		if(CurrentCoding >= game.codingRequired){
			return false;
		}
		if (time > game.maxTimeAllowed) {
			return false;
		}

		return true;
	}

	public bool isMatchWon(){
		if (time > game.maxTimeAllowed) {
			return false;
		}
		if ((time < game.maxTimeAllowed) && (CurrentSound >= game.soundRequired) && (CurrentGraphic >= game.graphicRequired) && (CurrentDesign >= game.designRequired) && (CurrentCoding >= game.codingRequired)) {
			return true;
		}
		
		return false;
	}

	public void addTime(float timeAdded){
		time = time + timeAdded;
	}

	private void debugCurrentStats(){
		Debug.Log ("Stat:  CurrentCoding " + CurrentCoding + " CurrentGraphic " + CurrentGraphic + " CurrentSound " + CurrentSound + " CurrentDesign " + CurrentDesign);
	}
}
