/*
 * Handles UI button events: opening the profession menu beside a player's stat panel, toggling an
 * action bar, casting the spell behind an action-bar button, switching a player's profession and
 * reloading the scene. The player involved is found through a StatController or MenuController on
 * a parent object, whose playerId indexes GameController.players.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour
{
	//Menu a tendina aperto al click
	public RectTransform Menuprof;
	public Canvas refCanvas; 
	public GameObject game;
	static int VERTICAL_OFFSET = 50;

	public void OnMouseDown (GameObject button)
	{
		RectTransform rect = refCanvas.transform as RectTransform;
		
		GameObject obj = button.transform.parent.gameObject;
		StatController statController = (StatController)obj.GetComponent ("StatController");
		int playerId = statController.playerId;

		float y=0;
		float x;
		Vector3 position;
		x=button.transform.position.x;
		Debug.Log (rect.rect.height);
		// A button in the upper half of the canvas gets the menu below it, otherwise above: with
		// canvas height 600, button y 400, menu height 200 and scale 1, y = 400 - 100 - 0.5 - 50 =
		// 249.5.
		if (button.transform.position.y >= rect.rect.height / 2) {
			y = button.transform.position.y - Menuprof.rect.height/2 - button.transform.lossyScale.y/2 - VERTICAL_OFFSET;
		} else {
			y = button.transform.position.y + Menuprof.rect.height/2 + button.transform.lossyScale.y/2 + VERTICAL_OFFSET;
		}

		position = new Vector3(x,y);
		Menuprof.position=position;
		Menuprof.gameObject.SetActive(true);
		Menuprof.gameObject.SendMessage("setPlayerId",playerId);
	}

	public void clickOpenActionBar(GameObject panelToShow){
		panelToShow.SetActive (!panelToShow.activeSelf);
	}

	public void castSpell(GameObject clickedButton){
		//Chi ha cliccato?
		GameObject panelPlayerStat = transform.parent.gameObject.transform.parent.gameObject;
		StatController statController = (StatController)panelPlayerStat.GetComponent ("StatController");
		ActionBarElement actionBarElement = (ActionBarElement)clickedButton.GetComponent("ActionBarElement");
		GameController gameController = (GameController)game.GetComponent ("GameController");

		//Ottengo il player
		GameObject player = gameController.getPlayer (statController.playerId);
		PlayerController playerController = (PlayerController)player.GetComponent("PlayerController");

		SpellController spellController = new SpellController ();
		// Each cast uses a fresh SpellController, which looks up the GameManager object in its
		// constructor.
		spellController.castSpell (playerController, actionBarElement.spellId);
	}

	public void changeSkill(GameObject buttonPressed){
		ProfessioniDAO professioneDao=new ProfessioniDAO();
		SkillController skillController = (SkillController)buttonPressed.GetComponent("SkillController");
		MenuController menuController = (MenuController)buttonPressed.transform.parent.gameObject.GetComponent("MenuController");
		
		GameController gameController= (GameController)game.GetComponent("GameController");
		Debug.Log (gameController);
		
		PlayerController playerController = (PlayerController)gameController.getPlayer(menuController.playerId).GetComponent("PlayerController");
		// Loads the skills row for the pressed button's area; once it differs from the original
		// profession, PlayerController.SendStatUpdateToGame splits output between both areas.
		playerController.updateProfession(professioneDao.getProfessione ((int)skillController.skillArea));
		//Menu Scomparsa
		Menuprof.gameObject.SetActive(false);
	}
	
	//Restart
	public void restartGame(){
		Application.LoadLevel ("game");
	}
}
