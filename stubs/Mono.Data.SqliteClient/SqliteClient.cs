// Replacement for Mono.Data.SqliteClient, which no registry reached here serves: it hands the work
// on to Microsoft.Data.Sqlite over the system's SQLite library.
namespace Mono.Data.SqliteClient
{
	public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
	{
		/// <summary>
		/// "URI=file:Skill.db" opens the file Skill.db, relative to the working directory.
		/// </summary>
		public SqliteConnection (string uri) : base ("Data Source=" + uri.Substring ("URI=file:".Length))
		{
		}
	}
}
