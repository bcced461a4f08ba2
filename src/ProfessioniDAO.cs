/*
 * Reads professions from the skills table of Skill.db. The constructor opens a connection and
 * command that getProfessione reuses for each lookup. Start drops and rebuilds the table and seeds
 * one row per skill area, so after it runs lookups see only those rows.
 */
using UnityEngine;
using System.Data;
using Mono.Data.SqliteClient;

/// <summary>
/// Each instance opens its own connection to Skill.db; Start closes it and opens another, which is
/// never closed here.
/// </summary>
public class ProfessioniDAO : MonoBehaviour {

	private IDbConnection connection;
	private IDbCommand command;
	private IDataReader dataReader;

	private string _constr = "URI=file:Skill.db";

	public ProfessioniDAO(){
		connection = new SqliteConnection (_constr);
		//Apro la connessione
		connection.Open ();
		command = connection.CreateCommand ();
	}
	
	/// <summary>
	/// Returns the last row matching the area, or null when none match; area 2 gives the Artist row
	/// with icon 101.
	/// </summary>
	public Professione getProfessione(int areaCompetenza){
		Professione professione=null;
		// The area code is the SkillArea number, e.g. AREA_SOUND gives 3.
		command.CommandText = "SELECT nome, descrizione, area_competenza, id_icona FROM skills where area_competenza = "+areaCompetenza;
		dataReader = command.ExecuteReader ();
		while(dataReader.Read ()) {
			string nome = dataReader.GetString (0);
			string descrizione = dataReader.GetString (1);
			// Columns are read as 16-bit integers and widened; area_competenza is cast straight to
			// SkillArea without a range check.
			Constants.SkillArea area = (Constants.SkillArea)(dataReader.GetInt16 (2));
			int iconId = dataReader.GetInt16 (3);
			professione = new Professione(nome,descrizione,area,iconId);
		}
		dataReader.Close ();
		return professione;
	}
	
	void Start () {
		connection.Close ();
		connection = new SqliteConnection (_constr);
		//Apro la connessione
		connection.Open ();
		command = connection.CreateCommand ();
		// Dropping first means every Start leaves exactly these four rows, whatever the table held
		// before.
		command.CommandText = "DROP TABLE IF EXISTS `skills`;";
		command.ExecuteNonQuery ();

		command.CommandText = "CREATE TABLE IF NOT EXISTS `skills` (  `id` int(11) DEFAULT NULL,  `nome` varchar(50) DEFAULT NULL,  `descrizione` text,  `area_competenza` int(11) DEFAULT NULL, `id_icona` int(11) DEFAULT NULL );";
		command.ExecuteNonQuery ();

		// area_competenza 0–3 matches SkillArea: Coder 0, Designer 1, Artist 2, Sound 3.
		command.CommandText = "INSERT INTO `skills` (`id`, `nome`, `descrizione`, `area_competenza`, `id_icona`) VALUES (NULL, \"Coder\", \"Anima del gruppo: Il tuo obiettivo è fare in modo che i codici creati prendano vita. Dio creò la terra e riposò al settimo giorno. Tu hai creato un dannato pupazzo e riposi al settimo minuto. Al lavoro, schiavo.\", 0, 103), (NULL, \"Designer\", \"Genio, Miliardario, Playboy, Filantropo. Si lamenta di ogni poligono riuscito male dandone la diretta colpa al povero artista. Il tuo compito è fornire le direttive per la creazione del gioco, nella speranza che quest''ultimo venda milioni di copie.\", 1, 102), (NULL, \"Artist\", \"Il tuo compito è dare un senso alle insensate idee del tuo team. Sei il piccolo braccio destro del designer, ma in realtà vieni considerato più o meno inutile. Ringrazia che ti paghiamo ancora.\", 2, 101), (NULL, \"Sound\", \"Non sei nè Mozart, nè Beethoven... Questo lo sappiamo... Sei qui per dare supporto morale! Sappiamo che fai schifo, ma cerchi comunque di impegnarti facendo in modo che ogni azione di gioco sia accompagnata dalla giusta colonna sonora.\", 3, 104);";
		command.ExecuteNonQuery ();
	}
	

}
