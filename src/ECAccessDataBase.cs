/*
 * Loads product data from database files and a binary file under an install folder read from the
 * registry. Initialize must run first: it stores that folder and creates the single
 * OleDbConnection that all later queries reuse. GetDataTable turns a file name and language flag
 * into a full path, keeps that file open across calls while the path stays the same, and fills the
 * caller's table through LocalGetRecordData. MakeSQLString and LocalJoinString build the SELECT
 * text that callers pass to GetDataTable, and GetDefParamData copies raw bytes from a file.
 * Results are reported as int codes, 0 meaning success.
 */
using Microsoft.Win32;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Collections;

namespace ESProductDataBase2
{
	public class ECAccessDataBase
	{
		/// <summary>
		/// Set by SetLanguage; it is 0 until then, which matches no case in GetDataTable, so
		/// language-specific lookups fail with an error code until it is set.
		/// </summary>
		protected int		m_iLanguage;
		/// <summary>
		/// Full path of the file currently open on m_oleConn, or empty when none is; GetDataTable
		/// compares against it to avoid reopening the same file.
		/// </summary>
		protected string	m_szOpenedDBFilePath;
		/// <summary>
		/// Folder names are appended to this value directly, with no separator added.
		/// </summary>
		protected	string	m_szInstallPath;

		/// <summary>
		/// Null until Initialize runs, so LocalOpen, LocalClose and LocalGetRecordData must not be
		/// reached before it.
		/// </summary>
		protected OleDbConnection	m_oleConn;

		public ECAccessDataBase()
		{
			//-------------------------------------------------
			// コンストラクタ
			//-------------------------------------------------
			this.m_iLanguage				= 0;
			this.m_szOpenedDBFilePath		= "";
			this.m_szInstallPath			= "";
			this.m_oleConn					= null;
		}

		public int Initialize()
		{
			string	szRegistryKeys;
			string	szRegistryValues;

			RegistryKey	key;
			szRegistryKeys	= @"SOFTWARE\MELVIRIX\MelsecEasysocket\CurrentVersion";
			szRegistryValues	= "InstallPath";

			try
			{
				key = Registry.LocalMachine.OpenSubKey( szRegistryKeys );
			}
			catch
			{
				return unchecked((int)0x03040001);
			}
			
			try
			{
				this.m_szInstallPath = key.GetValue( szRegistryValues ).ToString();
			}
			catch
			{
				// OpenSubKey returns null for a missing key, so both a missing key and a missing
				// value end here.
				key?.Close();
				return unchecked((int)0x03040001);
			}
			
			key.Close();

			// No connection string is set here; LocalOpen sets one for each file it opens.
			this.m_oleConn			= new OleDbConnection();

			return 0;
		}

		public void SetLanguage( int iLanguage )
		{
			this.m_iLanguage = iLanguage;
		}

		/// <summary>
		/// With bLanguage false the file comes from the common DataBase folder; with true the
		/// folder is chosen by m_iLanguage. Returns the first error code from path selection,
		/// opening or querying, else 0.
		/// </summary>
		public int GetDataTable(	string		szFileName,
									bool		bLanguage,
									string		szSQL,
									ref DataTable	dtDataTable )
		{
			string		szDBFilePath;
			int			iRet;

			szDBFilePath	= "";
			iRet			= 0;

			//----------------------
			// 言語別のパスの取得
			//----------------------
			if( !bLanguage )
			{
				szDBFilePath = this.m_szInstallPath
								+ @"ProductDataBase2\DataBase\"
								+ szFileName;
			}
			else
			{
				// Each supported value picks its own folder for the same file name; for example
				// 936 with "A.mdb" gives the install path + ProductDataBase2\DataBaseC\A.mdb.
				switch( m_iLanguage )
				{
					case 932:
						szDBFilePath = this.m_szInstallPath
						 				+ @"ProductDataBase2\DataBaseJ\"
										+ szFileName;
						break;

					case 936:
						szDBFilePath = this.m_szInstallPath
										+ @"ProductDataBase2\DataBaseC\"
										+ szFileName;
						break;

					case 949:
						szDBFilePath = this.m_szInstallPath
										+ @"ProductDataBase2\DataBaseK\"
										+ szFileName;
						break;

					case 950:
						szDBFilePath = this.m_szInstallPath
										+ @"ProductDataBase2\DataBaseCT\"
										+ szFileName;
						break;

					case 1252:
						szDBFilePath = this.m_szInstallPath
										+ @"ProductDataBase2\DataBaseE\"
										+ szFileName;
						break;

					case 20106:
						szDBFilePath = this.m_szInstallPath
										+ @"ProductDataBase2\DataBaseG\"
										+ szFileName;
						break;

					case 131252:
						szDBFilePath = this.m_szInstallPath
										+ @"ProductDataBase2\DataBaseI\"
										+ szFileName;
						break;

					// Any other value, including the initial 0, fails before any file is touched
					// and leaves the current connection as it was.
					default:
						return unchecked((int)0x03040004);
				}
			}

			//-------------------------------
			// クラス共通の処理をする
			// 対象データベースのオープン
			// 対象データベースのクローズ
			// 必要なレコードの取得
			//-------------------------------
			if( m_szOpenedDBFilePath != szDBFilePath )
			{
				// A connection string cannot be changed while open, so the old file is closed
				// first; if opening then fails, m_szOpenedDBFilePath stays empty and the next call
				// tries again.
				LocalClose();

				iRet = LocalOpen( szDBFilePath );
				if( iRet != 0 )
				{
					return iRet;
				}

				m_szOpenedDBFilePath = szDBFilePath;
			}
			iRet = LocalGetRecordData( szSQL, ref dtDataTable );

			return iRet;
		}

		/// <summary>
		/// Refuses an already open connection instead of replacing it, so callers close first.
		/// </summary>
		protected int LocalOpen( string szDBFilePath )
		{
			if( ConnectionState.Open == this.m_oleConn.State )
			{
				return unchecked( (int)0x0304000A );
			}

			// Requests read access with exclusive sharing on the given file.
			this.m_oleConn.ConnectionString = "Provider="
											+ "Microsoft.Jet.OLEDB.4.0"
											+ "; Data Source="
											+ szDBFilePath
											+ ";Mode = Read|Share Exclusive;";

			try
			{
				m_oleConn.Open();
			}
			catch
			{
				return unchecked( (int)0x03040005 );
			}

			return 0;
		}

		protected int LocalClose()
		{
			if( ConnectionState.Open == this.m_oleConn.State )
			{
				this.m_oleConn.Close();
				this.m_szOpenedDBFilePath = "";
			}
			return 0;
		}

		/// <summary>
		/// Fill adds the result rows to dtTable and keeps any rows it already holds.
		/// </summary>
		protected int LocalGetRecordData( string szSQL, ref DataTable dtTable )
		{
			if( ConnectionState.Open != this.m_oleConn.State )
			{
				return unchecked( (int)0x0304000B );
			}

			using( OleDbDataAdapter adapter = new OleDbDataAdapter() )
			{
				using( OleDbCommand cmd = new OleDbCommand( szSQL, m_oleConn ) )
				{
					adapter.SelectCommand	= cmd;
					try
					{
						adapter.Fill( dtTable );
					}
					catch
					{
						return unchecked( (int)0x0304000C );
					}
				}
			}
			
			return 0;
		}

		/// <summary>
		/// Copies the first iDataSize bytes of a file in the common DataBase folder into
		/// cDefaultParameterData, which must hold at least iDataSize bytes; an error code is
		/// returned only when the file cannot be opened.
		/// </summary>
		public int GetDefParamData( string szFileName, int iDataSize, ref byte[] cDefaultParameterData )
		{
			//------------
			// 変数宣言
			//------------
			string			szBuf;
			int				iRet;
			int				i;
			FileStream		fsFile;
			BinaryReader	brFile;

			iRet			= 0;
			szBuf			= "";

			i				= 0;

			//---------------
			// ファイルを開く
			//---------------
			szBuf = this.m_szInstallPath + @"ProductDataBase2\DataBase\" + szFileName;
			try
			{
				fsFile = new FileStream( szBuf, FileMode.Open, FileAccess.Read );
			}
			catch
			{
				iRet = unchecked( (int)0x03040006 );
				return iRet;
			}
			//------------------------------------
			// バイナリ専用のリーダを作りデータ引き抜く
			//------------------------------------
			using( brFile = new BinaryReader( fsFile ) )
			{
				i = 0;
				// A file shorter than iDataSize makes ReadByte throw EndOfStreamException.
				for( i = 0; i < iDataSize; i++ )
				{
					cDefaultParameterData[i] = brFile.ReadByte();
				}

				//-------------
				// 後始末
				//-------------
				brFile.Close();
				fsFile.Close();
			}

			return 0;
		}

		/// <summary>
		/// Example: select {a,b}, from {T}, where {x=1,y=2}, empty order, distinct true gives
		/// "SELECT DISTINCT a , b FROM T WHERE x=1 AND y=2 ;". The SELECT and FROM lists must not
		/// be empty.
		/// </summary>
		public string MakeSQLString(
			ArrayList	arySelect,
			ArrayList	aryFrom,
			ArrayList	aryWhere,
			ArrayList	aryOrder,
			bool		bDistinct
		)
		{
			string szBuf = "";

			//----------------
			// SELECT句を作る
			//----------------
			if( bDistinct )
			{
				szBuf = szBuf + this.LocalJoinString(
									"SELECT DISTINCT",
									arySelect,
									"," );
			}
			else
			{
				szBuf = szBuf + this.LocalJoinString(
									"SELECT",
									arySelect,
									"," );
			}
			//--------------
			// FROM句を作る
			//--------------
			szBuf = szBuf + this.LocalJoinString(
								"FROM",
								aryFrom,
								"," );

			//-------------
			// WHERE句を作る
			//-------------
			if( aryWhere.Count != 0 )
			{
				// Empty WHERE and ORDER BY lists drop their clause, because LocalJoinString needs
				// at least one item.
				szBuf = szBuf + this.LocalJoinString(
									"WHERE",
									aryWhere,
									"AND" );
			}

			//--------------
			// ORDER BY 句を作る
			//--------------
			if( aryOrder.Count != 0 )
			{
				szBuf = szBuf + this.LocalJoinString(
									"ORDER BY",
									aryOrder,
									"," ) + "ASC";
			}

			return szBuf + ";";
		}

		/// <summary>
		/// Writes the title, then the items joined by the separator with a space on each side, and
		/// ends with a space so the next clause can be appended; an empty list throws on
		/// aryString[0].
		/// </summary>
		protected string LocalJoinString(
			string		szTitle,		// タイトル
			ArrayList	aryString,		// 文字列配列
			string		szSeparater		// ","など区切り文字列
		)
		{
			//------------
			// 変数宣言
			//------------
			string szBuf;
			int i;

			szBuf	= "";
			i		= 0;
			
			szBuf = szTitle + " " + aryString[0].ToString();

			for( i = 1; i < aryString.Count; i++ )
			{
				szBuf = szBuf + " " + szSeparater + " " + aryString[i].ToString();
			}

			return szBuf + " ";
		}
	}
}
