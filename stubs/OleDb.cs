// Stand-in for the Jet OLE DB provider: Mono has no OleDb and no machine here has Jet.
// It holds only the members that src/ calls and hands them on to Mono.Data.Sqlite:
// the connection string's Data Source is the path of an SQLite file, opened read-only.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection
	{
		internal SqliteConnection	m_sqlConn = new SqliteConnection();

		public string ConnectionString
		{
			set
			{
				DbConnectionStringBuilder	cOleDb	= new DbConnectionStringBuilder();
				SqliteConnectionStringBuilder	cSqlite	= new SqliteConnectionStringBuilder();

				cOleDb.ConnectionString	= value;
				cSqlite.DataSource		= cOleDb["Data Source"].ToString().Replace( '\\', '/' );
				cSqlite.ReadOnly		= true;
				// Jet throws on Open for a missing file, and so does this.
				cSqlite.FailIfMissing	= true;
				this.m_sqlConn.ConnectionString = cSqlite.ConnectionString;
			}
		}

		public ConnectionState State
		{
			get { return this.m_sqlConn.State; }
		}

		public void Open()
		{
			this.m_sqlConn.Open();
		}

		public void Close()
		{
			this.m_sqlConn.Close();
		}
	}

	public class OleDbCommand : IDisposable
	{
		internal SqliteCommand	m_sqlCmd;

		public OleDbCommand( string szSQL, OleDbConnection oleConn )
		{
			this.m_sqlCmd = new SqliteCommand( szSQL, oleConn.m_sqlConn );
		}

		public void Dispose()
		{
			this.m_sqlCmd.Dispose();
		}
	}

	public class OleDbDataAdapter : IDisposable
	{
		public OleDbCommand	SelectCommand { get; set; }

		public int Fill( DataTable dtTable )
		{
			using( SqliteDataAdapter adapter = new SqliteDataAdapter( this.SelectCommand.m_sqlCmd ) )
			{
				return adapter.Fill( dtTable );
			}
		}

		public void Dispose()
		{
		}
	}
}
