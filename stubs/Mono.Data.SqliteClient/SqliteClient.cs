// Replacement for Mono.Data.SqliteClient, which no registry reached here serves: it hands the work
// on to Microsoft.Data.Sqlite over the system's SQLite library.
using System.Data;
using System.Data.Common;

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

		public override Microsoft.Data.Sqlite.SqliteCommand CreateCommand ()
		{
			return new SqliteCommand { Connection = this };
		}
	}

	/// <summary>
	/// The game's DAOs never close a reader and give the same command a new text: a new text
	/// closes the reader that the command gave before.
	/// </summary>
	public class SqliteCommand : Microsoft.Data.Sqlite.SqliteCommand
	{
		DbDataReader reader;

		public override string CommandText {
			get { return base.CommandText; }
			set {
				reader?.Dispose ();
				base.CommandText = value;
			}
		}

		protected override DbDataReader ExecuteDbDataReader (CommandBehavior behavior)
		{
			return reader = base.ExecuteDbDataReader (behavior);
		}
	}
}
