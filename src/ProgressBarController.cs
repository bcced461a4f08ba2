/*
 * Shows the four completion ratios sent by GameController.UpdateStat as image fill amounts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ProgressBarController : MonoBehaviour
{
	public Image ProgressBarCoding;
	public Image ProgressBarArtist;
	public Image ProgressBarDesign;
	public Image ProgressBarSound;
	
	private void updateProgressBars(Hashtable parametri) {
		// Keys must match UpdateStat's and values must be boxed floats; another boxed type or a
		// missing key makes the cast throw.
		float coding = (float) parametri["CODER"];
		float artist = (float) parametri["ARTIST"];
		float design = (float) parametri["DESIGN"];
		float sound = (float) parametri["SOUND"];
		
		ProgressBarCoding.fillAmount = coding;
		ProgressBarArtist.fillAmount = artist;
		ProgressBarDesign.fillAmount = design;
		ProgressBarSound.fillAmount = sound;
	}
}
