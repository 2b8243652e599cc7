/*
 * Registers an install folder in the registry, initializes database access, and then walks the
 * connection lookups for one CPU series, printing each row. Each lookup's rows feed their first
 * column into the next lookup, in this order: PC interfaces, PLC interfaces, connection
 * interfaces, single and mixed networks, and other stations. Print indents each row by its nesting
 * level, and Check ends the process on any nonzero return.
 */
using System;
using System.Data;
using Microsoft.Win32;

namespace ESProductDataBase2.Example
{
	/// <summary>
	/// Does the part of a calling program and its installer: registers the install folder, then
	/// walks the connection lookups for one CPU series as a caller chains them.
	/// </summary>
	public class Program
	{
		public static int Main( string[] args )
		{
			// Any argument count other than three prints the usage line and exits with 1.
			if( args.Length != 3 )
			{
				Console.WriteLine( "usage: Example <install folder> <CPU series> <CPU series ID>" );
				return 1;
			}
			string	szCpuSeries		= args[1];
			// int.Parse throws on text that isn't a number, before anything is written to the
			// registry.
			int		iCpuSeriesID	= int.Parse( args[2] );

			//----------------------
			// インストーラの役
			//----------------------
			using( RegistryKey key = Registry.LocalMachine.CreateSubKey( @"SOFTWARE\MELVIRIX\MelsecEasysocket\CurrentVersion" ) )
			{
				// TrimEnd removes every trailing '/' before one is added, so "x//" and "x" both
				// become "x/"; backslashes are left as they are.
				key.SetValue( "InstallPath", args[0].TrimEnd( '/' ) + "/" );
			}

			ECAccessDataBase	cAccessDataBase	= new ECAccessDataBase();
			// Initialize reads the InstallPath value written just above, so this order matters;
			// without that value it returns nonzero and Check exits.
			Check( "Initialize", cAccessDataBase.Initialize() );
			ECCnctDataBase		cCnctDataBase	= new ECCnctDataBase( ref cAccessDataBase );

			//----------------------
			// 接続ルートの検索
			//----------------------
			DataTable	dtPcIF = new DataTable();
			Check( "GetPcIFID", cCnctDataBase.GetPcIFID( szCpuSeries, ref dtPcIF ) );
			foreach( DataRow rowPcIF in dtPcIF.Rows )
			{
				Print( 0, "GetPcIFID", rowPcIF );
				// Column 0 of each row is the ID passed down to the next lookup.
				int			iPcIFID	= Convert.ToInt32( rowPcIF[0] );
				DataTable	dtPlcIF	= new DataTable();
				Check( "GetPlcIFID", cCnctDataBase.GetPlcIFID( szCpuSeries, iPcIFID, ref dtPlcIF ) );
				foreach( DataRow rowPlcIF in dtPlcIF.Rows )
				{
					Print( 1, "GetPlcIFID", rowPlcIF );
					DataTable	dtIF = new DataTable();
					Check( "GetConnectIFID", cCnctDataBase.GetConnectIFID( szCpuSeries, iPcIFID, Convert.ToInt32( rowPlcIF[0] ), ref dtIF ) );
					foreach( DataRow rowIF in dtIF.Rows )
					{
						Print( 2, "GetConnectIFID", rowIF );
						int			iIFID		= Convert.ToInt32( rowIF[0] );
						DataTable	dtSingle	= new DataTable();
						DataTable	dtMixed		= new DataTable();
						// Single-network rows are only printed, while each mixed-network row below
						// also drives GetOtherStationID.
						Check( "GetSingleNetworkID", cCnctDataBase.GetSingleNetworkID( szCpuSeries, iIFID, iCpuSeriesID, ref dtSingle ) );
						foreach( DataRow rowSingle in dtSingle.Rows )
						{
							Print( 3, "GetSingleNetworkID", rowSingle );
						}
						Check( "GetMixedNetworkID", cCnctDataBase.GetMixedNetworkID( szCpuSeries, iIFID, iCpuSeriesID, ref dtMixed ) );
						foreach( DataRow rowMixed in dtMixed.Rows )
						{
							Print( 3, "GetMixedNetworkID", rowMixed );
							DataTable	dtOther = new DataTable();
							Check( "GetOtherStationID", cCnctDataBase.GetOtherStationID( szCpuSeries, iIFID, iCpuSeriesID, Convert.ToInt32( rowMixed[0] ), ref dtOther ) );
							foreach( DataRow rowOther in dtOther.Rows )
							{
								Print( 4, "GetOtherStationID", rowOther );
							}
						}
					}
				}
			}
			return 0;
		}

		private static void Print( int iLevel, string szName, DataRow row )
		{
			// Indent is two spaces per level, so level 3 prints six spaces before the name.
			Console.WriteLine( new string( ' ', iLevel * 2 ) + szName + ": " + string.Join( " ", row.ItemArray ) );
		}

		private static void Check( string szName, int iRet )
		{
			// The code prints as eight hex digits, so 255 gives "0x000000FF"; Exit(1) stops every
			// remaining lookup.
			if( iRet != 0 )
			{
				Console.WriteLine( szName + ": 0x" + iRet.ToString( "X8" ) );
				Environment.Exit( 1 );
			}
		}
	}
}
