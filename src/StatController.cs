/*
 * Shows one player's stats on a UI panel. Start finds the player through the GameController on the
 * game object, caches the panel's child Text and Image components by path, and schedules a refresh
 * every second. Each refresh shows the player's name and profession icon, adds buff and debuff
 * points to the base rendimento, and shows their aura icons and tooltips.
 */
using UnityEngine;
using UnityEngine.UI;
using Mono.Data.SqliteClient;

public class StatController : MonoBehaviour {
    public GameObject game;

    public int playerId;
    private GameObject player;

    private Sprite defaultButtonSprite;

    private GameObject buff;
    private GameObject debuff;
    private GameObject skill;

    private Text textName;
    private Text textRendimento;

    private Image imageBuff;
    private Image imageDebuff;
    private Image imageProfessione;

	// Use this for initialization
	void Start () {
        GameController gameScript = (GameController)game.GetComponent("GameController");
        // The player is looked up only once, so changing playerId after Start does not switch the
        // panel to another player.
        player = gameScript.getPlayer(playerId);

        GameObject nameText = transform.FindChild("Name/Text").gameObject;
        textName = (Text)nameText.GetComponent("Text");

        buff = transform.FindChild("Buff").gameObject;
        imageBuff = (Image)buff.GetComponent("Image");
        
        debuff = transform.FindChild("Debuff").gameObject;
        imageDebuff = (Image)debuff.GetComponent("Image");
        // The Debuff image's sprite at startup becomes the fallback for all three icon slots, so
        // it must be read here, before any refresh replaces it.
        defaultButtonSprite = imageDebuff.sprite;

        skill = transform.FindChild("Skill").gameObject;
        imageProfessione = (Image)skill.GetComponent("Image");

        GameObject rendimentoText = transform.FindChild("Produttivita/Text").gameObject;
        textRendimento = (Text)rendimentoText.GetComponent("Text");
        textRendimento.text = "0 %";

        // The first refresh runs at once and then every second; the string must match the method
        // name exactly, or no refresh happens.
        InvokeRepeating("updatePlayerStats", 0.0f, 1.0f);
	}
	
	// Called once per second
    private void updatePlayerStats () {
        PlayerController playerScript = (PlayerController)player.GetComponent("PlayerController");
        int rendimento = playerScript.rendimento;

        textName.text = playerScript.name;

        //Skill
        Sprite raster = Resources.Load<Sprite>("skills/" + playerScript.professione.iconId);
        if (raster == null) {
            imageProfessione.sprite = defaultButtonSprite;
        } else {
            imageProfessione.sprite = raster;
        }

        //Buff
        if (playerScript.buff != null) {
            // Points are added to a local copy. For example, rendimento 50 with buff points 10
            // shows "60%", and the player's own value is not changed.
            rendimento += playerScript.buff.points;
            buff.SendMessage("setTooltipMessage", playerScript.buff.description);
            Sprite auraRaster = Resources.Load<Sprite>("auras/" + playerScript.buff.imageId);
            if (auraRaster == null) {
                imageBuff.sprite = defaultButtonSprite;
            } else {
                imageBuff.sprite = auraRaster;
            }
        } else {
            imageBuff.sprite = defaultButtonSprite;
        }

        //Debuff
        if (playerScript.debuff != null) {
            rendimento += playerScript.debuff.points;
            debuff.SendMessage("setTooltipMessage", playerScript.debuff.description);
            Sprite auraRaster = Resources.Load<Sprite>("auras/" + playerScript.debuff.imageId);
            if (auraRaster == null) {
                imageDebuff.sprite = defaultButtonSprite;
            } else {
                imageDebuff.sprite = auraRaster;
            }
        } else {
            imageDebuff.sprite = defaultButtonSprite;
        }

        textRendimento.text = rendimento + "%";
	}
}
