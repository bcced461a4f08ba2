/*
 * Runs one player's work loop: Start reloads the original profession and schedules UpdateGame once
 * a second. Each tick checks for the match end, ages and drops the buff and debuff, lets base
 * output decay, applies aura points to an effective value and sends it to GameController as work
 * in one or two skill areas. SpellController writes rendimento, buff and debuff directly.
 */
using UnityEngine;
using System.Collections;


public class PlayerController : MonoBehaviour
{
	//Player
	public int id;
	public string name;
	public int rendimento;
	public Spell buff;
	public Spell debuff;
	public Professione professioneOriginale;
	public Professione professione;
	public GameObject game;

	private GameController gameController;
	private int rendimentoEffettivo;

	public void reset(){
		rendimento = 0;
		rendimentoEffettivo = 0;
		buff = null;
		debuff = null;
		professione = null;
		CancelInvoke ("UpdateGame");
	}

	public void restart (){
		Start ();
	}

	void Start(){
		ProfessioniDAO dao = new ProfessioniDAO ();
		// Only the area of professioneOriginale is used, so it must be set before Start; the rest
		// is reloaded from the skills table.
		professioneOriginale = dao.getProfessione ((int)professioneOriginale.area);
		gameController = (GameController)this.game.GetComponent ("GameController");
		updateProfession (professioneOriginale);
		InvokeRepeating ("UpdateGame", 0, 1);
	}

	void UpdateGame(){
		if (!gameController.isGameActive ()) {
			if (gameController.isMatchWon ()) {
				Application.LoadLevel ("matchWon");
			} else {
				Application.LoadLevel ("matchLost");
			}
		}
		//Rendimento di partenza
		rendimentoEffettivo = rendimento;

		//Auree modificano il rendimento di partenza
		UpdateAura(buff);
		UpdateAura(debuff);
		//Auree scadute rendimento prende il sopravvento
		RemoveUnnecessaryAuras();

		// Range(0, 100) yields 0–99, so this lowers base output by 1 on 11% of ticks, only while
		// it is above 1; the cap at 100 runs only on ticks without decay.
		if(UnityEngine.Random.Range(0, 100) <= 10 && rendimento > 1){
			rendimento = rendimento -1;
		}
		else if (rendimento >= 100){
			rendimento = 100;
		}

		AggiornaValoreRendimentoDipendenteDaAuree (buff);
		AggiornaValoreRendimentoDipendenteDaAuree (debuff);

		if (rendimentoEffettivo < 0) {
			rendimentoEffettivo = 0;
		}

		//Send to Game
		SendStatUpdateToGame();
	}
	
	private void UpdateAura(Spell aura){
		if (aura != null && aura.isAuraStillValid ()) {
			aura.modifyDuration (-1);
		}
	}

	private void RemoveUnnecessaryAuras(){
		if (buff != null && !buff.isAuraStillValid()) {
			buff = null;
		}
		if (debuff != null && !debuff.isAuraStillValid()) {
			debuff = null;
		}
	}

	private void SendStatUpdateToGame() {
		if (professione.area != professioneOriginale.area) {

			Hashtable statParams = new Hashtable ();
			statParams.Add ("area", professione.area);
			// Effective output 40 sends 0.16 to the new area and 0.2 to the original; an unchanged
			// profession sends 0.4.
			statParams.Add ("value", (rendimentoEffettivo / 250f));
			game.SendMessage ("UpdateStat", statParams);

			statParams = new Hashtable ();
			statParams.Add ("area", professioneOriginale.area);
			statParams.Add ("value", (rendimentoEffettivo / 200f));
			game.SendMessage ("UpdateStat", statParams);

		} else {
			Hashtable statParams = new Hashtable ();
			statParams.Add ("area", professione.area);
			statParams.Add ("value", (rendimentoEffettivo / 100f));
			game.SendMessage ("UpdateStat", statParams);
		}
	}

	public void updateProfession(Professione newProfession){
		professione = newProfession;
	}

	/// <summary>
	/// Example: base 60 with buff +20 and debuff -40 goes to 80, then 40, each step clamped to
	/// 0–100.
	/// </summary>
	private void AggiornaValoreRendimentoDipendenteDaAuree(Spell aura){
		if(aura != null){
			rendimentoEffettivo = rendimentoEffettivo + aura.points;

			if (rendimentoEffettivo < 0) {
				rendimentoEffettivo = 0;
			} else if (rendimentoEffettivo >= 100){
				rendimentoEffettivo = 100;
			}
		}
	}
}
