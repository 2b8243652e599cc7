/*
 * Tests ECAccessDataBase: SQL string assembly, Initialize against the registry value, reads from
 * the default and language folders, the error codes for missing files and tables, and fixed-length
 * reads of parameter files. Each test that touches files registers a fresh temp install folder
 * through TestInstall, so tests don't see each other's files.
 */
using System.Collections;
using System.Data;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace ESProductDataBase2.Tests
{
	public class ECAccessDataBaseTests
	{
		//----------------------
		// SQL文字列の作成
		//----------------------
		[Fact]
		public void MakeSQLStringJoinsClausesAndLeavesOutEmptyOnes()
		{
			ECAccessDataBase	cAccessDataBase = new ECAccessDataBase();

			// Lists are joined with " , " and conditions with " AND ", true adds DISTINCT, and ASC
			// follows the ORDER BY list.
			Assert.Equal( "SELECT DISTINCT A.x , B.y FROM A , B WHERE A.x=B.x AND B.y=1 ORDER BY A.x , B.y ASC;",
				cAccessDataBase.MakeSQLString( new ArrayList { "A.x", "B.y" }, new ArrayList { "A", "B" },
					new ArrayList { "A.x=B.x", "B.y=1" }, new ArrayList { "A.x", "B.y" }, true ) );
			// With empty WHERE and ORDER lists, both clauses are dropped, false leaves out
			// DISTINCT, and the space before ';' remains.
			Assert.Equal( "SELECT A.x FROM A ;",
				cAccessDataBase.MakeSQLString( new ArrayList { "A.x" }, new ArrayList { "A" },
					new ArrayList(), new ArrayList(), false ) );
		}

		//----------------------
		// 初期化
		//----------------------
		[Fact]
		public void InitializeReturnsZeroWithInstallPathRegistered()
		{
			TestInstall.Register();

			Assert.Equal( 0, new ECAccessDataBase().Initialize() );
		}

		[Fact]
		public void InitializeReturnsErrorWithoutInstallPathOrKey()
		{
			// Both the missing value and the missing key must give the same error code.
			TestInstall.Register();
			using( RegistryKey key = Registry.LocalMachine.OpenSubKey( TestInstall.REGISTRY_KEY, true ) )
			{
				key.DeleteValue( "InstallPath" );
			}
			Assert.Equal( unchecked((int)0x03040001), new ECAccessDataBase().Initialize() );

			// This removes the whole key; later tests create it again through Register.
			Registry.LocalMachine.DeleteSubKeyTree( TestInstall.REGISTRY_KEY );
			Assert.Equal( unchecked((int)0x03040001), new ECAccessDataBase().Initialize() );
		}

		//----------------------
		// レコードの取得
		//----------------------
		private static void MakeNameFile( string szPath, string szName )
		{
			// Makes table T with one row, ID 1, whose Name is the text that tells which file was
			// read.
			TestInstall.Run( szPath, "CREATE TABLE T ( ID INTEGER, Name TEXT );" );
			TestInstall.Run( szPath, "INSERT INTO T VALUES ( ?, ? );", new object[] { 1, szName } );
		}

		private static string GetName( ECAccessDataBase cAccessDataBase, bool bLanguage )
		{
			DataTable	dtTable = new DataTable();

			// The arguments are a file name, a language flag and the SQL; every call here must
			// succeed and return exactly one row.
			Assert.Equal( 0, cAccessDataBase.GetDataTable( "Names.mdb", bLanguage, "SELECT Name FROM T WHERE ID=1;", ref dtTable ) );
			Assert.Single( dtTable.Rows );
			return (string)dtTable.Rows[0]["Name"];
		}

		[Fact]
		public void GetDataTableReadsDefaultAndLanguageFolders()
		{
			string				szInstallPath;
			ECAccessDataBase	cAccessDataBase = TestInstall.MakeInitialized( out szInstallPath );

			// Both files have the same name, so the returned Name shows which folder GetDataTable
			// opened.
			MakeNameFile( szInstallPath + "ProductDataBase2/DataBase/Names.mdb", "default" );
			MakeNameFile( szInstallPath + "ProductDataBase2/DataBaseJ/Names.mdb", "japanese" );
			// After SetLanguage(932), the true flag reads the file under DataBaseJ, as the
			// assertions below expect.
			cAccessDataBase.SetLanguage( 932 );

			Assert.Equal( "default", GetName( cAccessDataBase, false ) );
			Assert.Equal( "japanese", GetName( cAccessDataBase, true ) );
			// Reading false again after true checks that the language read does not carry over to
			// later reads.
			Assert.Equal( "default", GetName( cAccessDataBase, false ) );
		}

		[Fact]
		public void GetDataTableReturnsErrors()
		{
			string				szInstallPath;
			ECAccessDataBase	cAccessDataBase = TestInstall.MakeInitialized( out szInstallPath );
			DataTable			dtTable = new DataTable();

			MakeNameFile( szInstallPath + "ProductDataBase2/DataBase/Names.mdb", "default" );

			// 0 is no code page, so no language folder
			Assert.Equal( unchecked((int)0x03040004), cAccessDataBase.GetDataTable( "Names.mdb", true, "SELECT Name FROM T;", ref dtTable ) );
			// A missing file gives one code and a missing table (269) another.
			Assert.Equal( unchecked((int)0x03040005), cAccessDataBase.GetDataTable( "Missing.mdb", false, "SELECT Name FROM T;", ref dtTable ) );
			Assert.Equal( unchecked((int)0x0304000C), cAccessDataBase.GetDataTable( "Names.mdb", false, "SELECT Name FROM Missing;", ref dtTable ) );
			// After the failed calls, the same object still reads normally.
			Assert.Equal( "default", GetName( cAccessDataBase, false ) );
		}

		//----------------------
		// 既定パラメータの取得
		//----------------------
		[Fact]
		public void GetDefParamDataReadsRequestedBytes()
		{
			string				szInstallPath;
			ECAccessDataBase	cAccessDataBase = TestInstall.MakeInitialized( out szInstallPath );
			// The buffer holds five bytes, the file has six, and three are requested: only 1,2,3
			// are copied, and the last two stay 0.
			byte[]				cData = new byte[5];

			File.WriteAllBytes( szInstallPath + "ProductDataBase2/DataBase/Param.dat", new byte[] { 1, 2, 3, 4, 5, 6 } );

			Assert.Equal( 0, cAccessDataBase.GetDefParamData( "Param.dat", 3, ref cData ) );
			Assert.Equal( new byte[] { 1, 2, 3, 0, 0 }, cData );
			// A missing parameter file gives its own code, separate from the missing-database
			// code.
			Assert.Equal( unchecked((int)0x03040006), cAccessDataBase.GetDefParamData( "Missing.dat", 3, ref cData ) );
		}
	}
}
