/*
 * Loads spells and their proc rules from Spell.db. The constructor opens a connection and a
 * command that every query reuses, and each query overwrites the shared reader and closes it
 * before returning. getSpell builds one Spell for ActionBarElement and SpellController,
 * getSpellForProfession lists spells tied to a skill area, and getSpellProcChance lists the
 * follow-up spells a cast can trigger. Start drops, rebuilds and seeds both tables, so after it
 * runs the data is exactly the rows inserted there.
 */
using UnityEngine;
using System.Collections;
using System.Data;
using Mono.Data.SqliteClient;

public class SQLiteDAO : MonoBehaviour
{

	/// <summary>
	/// Connection for this instance; Start closes it and replaces it with a fresh one to Spell.db.
	/// </summary>
	private IDbConnection connection;
	private IDbCommand command;
	/// <summary>
	/// Shared by all queries; each query closes it before returning, so none is left open between
	/// calls.
	/// </summary>
	private IDataReader dataReader;
	private string _constr = "URI=file:Spell.db";

	public SQLiteDAO(){
		connection = new SqliteConnection (_constr);
		//Apro la connessione
		connection.Open ();
		command = connection.CreateCommand ();
	}

	/// <param name="spellId">Spell identifier.</param>
	public Spell getSpell(int spellId){
		Spell spell=null;
		command.CommandText = "SELECT id, iconId, nome, descrizione, duration, effect, spell_attr, points FROM spells where id = "+spellId;
		dataReader = command.ExecuteReader ();
		while(dataReader.Read ()) {
			// Integer columns are read as 16-bit values and widened; the largest seeded value,
			// duration 20000 of spell 7, fits.
			int id = dataReader.GetInt16 (0);
			int imageId = dataReader.GetInt16 (1);
			string name = dataReader.GetString (2);
			string description = dataReader.GetString (3);
			int duration = dataReader.GetInt16 (4);
			int effect = dataReader.GetInt16 (5);
			int spell_attr = dataReader.GetInt16 (6);
			int points = dataReader.GetInt16 (7);
			// The SELECT lists columns in the Spell constructor's parameter order, so indexes 4–7
			// map straight to duration, effect, spell_attr and points.
			spell =new Spell(id, imageId, name, description,  duration,  effect,  spell_attr, points);
		}
		dataReader.Close ();
		return spell;
	}
	
	/// <summary>
	/// Lists every spell whose professione equals the area's number; rows with NULL professione
	/// never match, so spells 1, 3–10, 25 and 26 are reachable only by id.
	/// </summary>
	public ArrayList getSpellForProfession(Constants.SkillArea professione){
		ArrayList spells = new ArrayList ();
		Spell spell=null;
		// Example: AREA_CODING (0) returns spells 2, 14, 15 and 16; AREA_ARTIST (2) returns 11,
		// 12, 13 and 27.
		command.CommandText = "SELECT id, iconId, nome, descrizione, duration, effect, spell_attr, points, professione FROM spells where professione = "+(int)professione;
		Debug.Log (command.CommandText);
		dataReader = command.ExecuteReader ();
		while(dataReader.Read ()) {
			int id = dataReader.GetInt16 (0);
			int imageId = dataReader.GetInt16 (1);
			string name = dataReader.GetString (2);
			string description = dataReader.GetString (3);
			int duration = dataReader.GetInt16 (4);
			int effect = dataReader.GetInt16 (5);
			int spell_attr = dataReader.GetInt16 (6);
			int points = dataReader.GetInt16 (7);
			spell =new Spell(id, imageId, name, description,  duration,  effect,  spell_attr, points);
			spells.Add (spell);
		}
		dataReader.Close ();
		
		return spells;
	}

	/// <summary>
	/// Lists every proc rule whose trigger is this spell, as SpellProc objects; an empty list means
	/// the spell triggers nothing, e.g. spells 1–10.
	/// </summary>
	public ArrayList getSpellProcChance(int spellId){
		int proc_spell, chance, spell_to_proc,spell_proc_attr, alternative_spell;
		ArrayList spells_proc = new ArrayList ();
		command.CommandText = "SELECT proc_spell, chance, spell_to_proc, spell_proc_attr, alternative_spell FROM spell_proc where proc_spell = "+spellId;
		dataReader = command.ExecuteReader ();
		
		while(dataReader.Read ()) {
			proc_spell = dataReader.GetInt16 (0);
			chance = dataReader.GetInt16 (1);
			spell_to_proc = dataReader.GetInt16 (2);
			// A NULL reads as 0: no attribute, no alternative spell.
			spell_proc_attr = dataReader.IsDBNull (3) ? 0 : dataReader.GetInt16 (3);
			alternative_spell	= dataReader.IsDBNull (4) ? 0 : dataReader.GetInt16 (4);
			// SpellProc takes alternative_spell before spell_attr, the reverse of the column
			// order; row 20 becomes SpellProc(20, 50, 25, 26, 2).
			spells_proc.Add(new SpellProc(proc_spell, chance, spell_to_proc, alternative_spell, spell_proc_attr));
		}
		dataReader.Close ();
		return spells_proc;
	}
	
	/// <summary>
	/// Unity calls Start once the component is active; it reopens the connection and rebuilds both
	/// tables, discarding whatever they held.
	/// </summary>
	void Start() {
		connection.Close ();
		connection = new SqliteConnection (_constr);
		//Apro la connessione
		connection.Open ();
		command = connection.CreateCommand ();
		// Dropping before creating means the IF NOT EXISTS clause always creates a fresh, empty
		// table.
		command.CommandText = "DROP TABLE IF EXISTS `spells`;";
		command.ExecuteNonQuery ();

		// id is the primary key, so getSpell sees at most one row per id; points is required, and
		// the other numeric columns default to NULL.
		string createTableSpellSQL = "CREATE TABLE IF NOT EXISTS `spells` ( `id` int(11) NOT NULL, `nome` varchar(45) NOT NULL, `descrizione` longtext NOT NULL, `points` int(11) NOT NULL, `duration` int(11) DEFAULT NULL, `effect` int(11) DEFAULT NULL, `iconId` int(11) DEFAULT NULL, `spell_attr` int(20) DEFAULT NULL, `professione` int(20) DEFAULT NULL, PRIMARY KEY (`id`) );";
		command.CommandText = createTableSpellSQL;
		command.ExecuteNonQuery ();

		command.CommandText = "DROP TABLE IF EXISTS `spell_proc`;";
		command.ExecuteNonQuery ();

		// One proc rule per pair of trigger and result spell, enforced by the composite primary
		// key.
		string createTableSpellProcSQL = "CREATE TABLE IF NOT EXISTS `spell_proc` (   `proc_spell` int(11) NOT NULL,   `chance` int(11) DEFAULT NULL,   `spell_to_proc` int(11) NOT NULL,   `spell_proc_attr` int(20) DEFAULT NULL,   `alternative_spell` int(11) DEFAULT NULL,   PRIMARY KEY (`proc_spell`,`spell_to_proc`) ); ";
		command.CommandText = createTableSpellProcSQL;
		command.ExecuteNonQuery ();

		// effect codes follow SpellController: 1 aura, 2 time, 3 instant output; professione holds
		// a SkillArea number or NULL. Spells 2 and 27 share a name and values, differing only in
		// professione (0 and 2).
		string insertSpellDataSQL = "INSERT INTO `spells` (`id`, `nome`, `descrizione`, `points`, `duration`, `effect`, `iconId`, `spell_attr`, `professione`) VALUES (1, \"Arrabbiato\", \"La connessione internet è andata, i database non rispondono e i compagni cominciano a criticare le tue scelte. Rendimento ridotto del 40%\", -40, 300, 1, 1, 0, NULL), (2, \"Caffè\", \"La tua produttività aumenta del 20 %\", 20, 120, 1, 2, 0, 0), (3, \"Confusione\", \"E adesso cosa faccio? Manchi di ispirazione. Produttività ridotta del 10%\", -10, 90, 1, 3, 0, NULL), (4, \"Depresso\", \"Non ricordi dove hai salvato gli ultimi documenti e sembra non esserci alcun modo per riprendere a lavorare. Rendimento ridotto del 25%\", -25, 180, 1, 4, 0, NULL), (5, \"Felice\", \"La beta del gioco sembra funzionare abbastanza bene, il tuo lavoro procede velocemente. Rendimento aumentato del 30%\", 30, 90, 1, 5, 0, NULL), (6, \"Indifferente\", \"Il tuo compagno chiede dei suggerimenti. Il tuo rendimento non viene alterato, ma hai la possibilità di aumentare o diminuire del 50% la tua produttività \", 60, 0, 2, 6, 0, NULL), (7, \"Morto\", \"Di studio non è mai morto nessuno. Ma tu hai decisamente lavorato troppo. Riposa in pace. Rendimento diminuito del 100% \", -100, 20000, 1, 7, 0, NULL), (8, \"Rassegnato\", \"Mancano poche ore alla chiusura e la disperazione ti fa agire con un incredibile sangue freddo. Rendimento aumentato del 25%\", 25, 180, 1, 8, 0, NULL), (9, \"Spavaldo\", \"Stranamente tutto sembra funzionare al lancio della prima beta in locale. Rendimento aumentato del 30%\", 30, 120, 1, 9, 0, NULL), (10, \"Zombie (Poche ore di sonno)\", \" I dubbi ti assalgono e le 16 ore di sonno saltate cominciano a farsi sentire. Rendimento diminuito del 50%\", 50, 180, 1, 10, 0, NULL), (11, \"Mano ferma\", \"Ti permette di aumentare la tua produttività del 25% istantaneamente. Possibilità del 25% di causare Depresso.\", 25, 0, 3, 0, 0, 2), (12, \"Schizzo\", \"Crei velocemente una bozza del tuo progetto aumentando il rendimento del 20%. 50% probabilità di causare Confusione.\", 20, 0, 3, 0, 0, 2), (13, \"Opera d''arte\", \"La tua percentuale di guadagno del rendimento raddoppia al prossimo turno, ma tutta la tintura che usi rischia di soffocarti. 40% probabilità di causare Morte.\", 0, 0, 3, 0, 0, 2), (14, \"Co-op\", \"Sfrutta i tuoi contatti skype per ottenere lo script giusto in maniera veloce. Rendimento aumentato del 20% ma possibilità di causare Depresso\", 20, 0, 3, 0, 0, 0), (15, \"Disperazione\", \"Causa istantaneamente lo stato rassegnato, ma hai la possibilità del 30% di ottenere il debuff zombie.\", 20, 0, 3, 0, 0, 0), (16, \"Versione pro\", \"I tuoi programmi inspiegabilmente non rispondono ai tuoi comandi. Decidi di crackare la versione pro. Produttività aumentata del 20%. 20% probabilità di causare Confusione.\", 20, 0, 3, 0, 0, 0), (17, \"Modelli 5d\", \"Hai scoperto una nuova tecnologia che ti consente di prendere parte in prima persona al tuo gioco. Guadagni il buff Spavaldo. 30% possibilità di ricevere il debuff Arrabbiato.\", 30, 120, 1, 0, 0, 1), (18, \"Idee geniali\", \"Sei a cavallo, gli altri jammer ti invidiano. Guadagni lo stato Felice.\", 30, 0, 3, 0, 0, 1), (19, \"Abbinamento colori\", \"Ti senti ispirato dal panorama che ammiri dalla finestra e decidi il look della tua ui. Guadagni il 15% di produttività. 30% probabilità Confusione.\", 15, 0, 3, 0, 0, 1), (20, \"Offset\", \"I livelli non combaciano, chiedi aiuto ad uno specialista. Stato indifferente. Possibilità di guadagno produttività 50%. Possibilità di perdita del guadagno 50 %\", 0, 0, 3, 0, 0, 1), (21, \"Speaker\", \"Decidi di comporre un brano di sottofondo utilizzando solo ed esclusivamente la tua voce. Produttività aumentata del 30%. 35% possibilità Depresso.\", 30, 0, 3, 0, 0, 3), (22, \"Violatore di Copiright\", \"Sei a corto di idee, perchè non utilizzare quelle degli altri? rendimento aumentato del 35%. 25% possibilità Zombie.\", 35, 0, 3, 0, 0, 3), (23, \"Idee geniali\", \"Sei a cavallo, gli altri jammer ti invidiano. Guadagni lo stato Felice.\", 30, 0, 3, 0, 0, 3), (24, \"Opera d''arte\", \"La tua percentuale di guadagno del rendimento raddoppia al prossimo turno, ma rischi di romperti i timpani morendo di dolore. 40% probabilità di causare Morte.\", 0, 0, 3, 0, 0, 3), (25, \"Aggiungi produttivita\", \"Aggiunge instantaneamente 50% di produttivita.\", 50, 0, 3, 0, 0, NULL), (26, \"Rimuovi Produttivita\", \"Riduce instantameamente la produttività del player del 50%\", -50, 0, 3, 0, 0, NULL), (27, \"Caffè\", \"La tua produttività aumenta del 20 %\", 20, 120, 1, 2, 0, 2); "; 
		command.CommandText = insertSpellDataSQL;
		command.ExecuteNonQuery ();
		
		// Columns are trigger, chance in percent, spell cast on success, attribute and alternative
		// spell. Attribute 2 casts the alternative when the roll fails: rule 17 casts spell 9 on
		// 70% of casts of 17 and spell 1 otherwise. Rule 13 has chance 100, so it always fires.
		string insertSpellProcDataSQL = "INSERT INTO `spell_proc` (`proc_spell`, `chance`, `spell_to_proc`, `spell_proc_attr`, `alternative_spell`) VALUES (11, 25, 4, 0, 0), (12, 50, 3, 0, NULL), (13, 100, 7, 1, NULL), (14, 40, 4, 0, NULL), (16, 20, 3, 0, NULL), (17, 70, 9, 2, 1), (19, 30, 1, 1, NULL), (20, 50, 25, 2, 26), (21, 35, 4, 1, NULL), (22, 25, 10, 1, NULL), (24, 40, 7, NULL, NULL); ";
		command.CommandText = insertSpellProcDataSQL;
		command.ExecuteNonQuery ();
	}
}
