using System;
using System.IO;
using Microsoft.Win32;
using Mono.Data.Sqlite;
using Xunit;

// Every test reads or changes the one registry key that Initialize reads.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace ESProductDataBase2.Tests
{
	/// <summary>
	/// Plays the installer: makes an install folder in a temp directory, registers it, and makes
	/// SQLite files in it.
	/// </summary>
	internal static class TestInstall
	{
		public const string	REGISTRY_KEY	= @"SOFTWARE\MELVIRIX\MelsecEasysocket\CurrentVersion";

		// Returns the new install folder, ending in '/' as Initialize expects.
		public static string Register()
		{
			string	szInstallPath = Path.Combine( Path.GetTempPath(), Path.GetRandomFileName() ) + "/";

			Directory.CreateDirectory( szInstallPath + "ProductDataBase2/DataBase" );
			using( RegistryKey key = Registry.LocalMachine.CreateSubKey( REGISTRY_KEY ) )
			{
				key.SetValue( "InstallPath", szInstallPath );
			}
			return szInstallPath;
		}

		// Registers a new install folder and returns an ECAccessDataBase initialized on it.
		public static ECAccessDataBase MakeInitialized( out string szInstallPath )
		{
			ECAccessDataBase	cAccessDataBase = new ECAccessDataBase();

			szInstallPath = Register();
			Assert.Equal( 0, cAccessDataBase.Initialize() );
			return cAccessDataBase;
		}

		// Runs szSQL on the SQLite file at szPath, made if missing, once for each row of values
		// (once when none is given); each "?" takes the row's next value.
		public static void Run( string szPath, string szSQL, params object[][] aryRows )
		{
			Directory.CreateDirectory( Path.GetDirectoryName( szPath ) );
			using( SqliteConnection sqlConn = new SqliteConnection( "Data Source=" + szPath ) )
			{
				sqlConn.Open();
				foreach( object[] aryValues in ( aryRows.Length == 0 ? new object[][] { new object[0] } : aryRows ) )
				{
					using( SqliteCommand cmd = new SqliteCommand( szSQL, sqlConn ) )
					{
						foreach( object value in aryValues )
						{
							cmd.Parameters.Add( new SqliteParameter { Value = value } );
						}
						cmd.ExecuteNonQuery();
					}
				}
			}
		}
	}
}
