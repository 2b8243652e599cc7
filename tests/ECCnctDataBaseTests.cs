/*
 * Builds one Connection.mdb from the Connection.sql schema, with two CPU series added as boolean
 * columns of D_ConnectValidCPU, and shares its ECCnctDataBase with every test through the xUnit
 * class fixture. Each test runs one lookup into a table and compares sorted column values, and the
 * expected values follow from which rows carry ConnectValidCPU ID 1, the one valid for SeriesA.
 * The last test checks that empty or bracketed series names and zero IDs are rejected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Xunit;

namespace ESProductDataBase2.Tests
{
	/// <summary>
	/// Connection.mdb made from src/Connection.sql, with two CPU series: SeriesA is valid for
	/// connection 1, SeriesB for connection 2.
	/// </summary>
	public class ConnectionInstall
	{
		public ECCnctDataBase	m_cCnctDataBase;

		public ConnectionInstall()
		{
			string				szInstallPath;
			ECAccessDataBase	cAccessDataBase = TestInstall.MakeInitialized( out szInstallPath );
			string				szPath = szInstallPath + "ProductDataBase2/DataBase/Connection.mdb";

			// The schema file is read from the folder the test assembly runs from.
			TestInstall.Run( szPath, File.ReadAllText( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Connection.sql" ) ) );
			// The series name a lookup takes matches one of these column names.
			TestInstall.Run( szPath, "ALTER TABLE D_ConnectValidCPU ADD [SeriesA] BOOLEAN;" );
			TestInstall.Run( szPath, "ALTER TABLE D_ConnectValidCPU ADD [SeriesB] BOOLEAN;" );
			// ConnectValidCPU ID 1 is true only for SeriesA, and ID 2 only for SeriesB.
			TestInstall.Run( szPath, "INSERT INTO D_ConnectValidCPU VALUES ( ?, ?, ? );",
				new object[] { 1, true, false }, new object[] { 2, false, true } );
			TestInstall.Run( szPath, "INSERT INTO M_PcIFType VALUES ( ?, ? );",
				new object[] { 1, "USB" }, new object[] { 2, "Ethernet" }, new object[] { 3, "Serial" } );
			TestInstall.Run( szPath, "INSERT INTO M_PlcIFType VALUES ( ?, ? );",
				new object[] { 11, "CPU USB" }, new object[] { 12, "CPU Ethernet" }, new object[] { 13, "Module" } );
			// [IF ID], [PcIF ID], [PlcIF ID], [ConnectValidCPU ID]
			TestInstall.Run( szPath, "INSERT INTO D_IFType VALUES ( ?, ?, ?, ? );",
				new object[] { 101, 1, 11, 1 }, new object[] { 102, 2, 12, 1 },
				new object[] { 103, 2, 13, 1 }, new object[] { 104, 3, 13, 2 } );
			// [IF ID], [CPUSeries ID], [Network1Type ID], [ConnectValidCPU ID]
			TestInstall.Run( szPath, "INSERT INTO D_SingleNetwork VALUES ( ?, ?, ?, ? );",
				new object[] { 102, 1, 21, 1 }, new object[] { 102, 2, 22, 1 },
				new object[] { 103, 1, 23, 1 }, new object[] { 102, 1, 24, 2 } );
			// [IF ID], [CPUSeries ID], [Network1Type ID], [Network2Type ID], [ConnectValidCPU ID]
			TestInstall.Run( szPath, "INSERT INTO D_MixedNetwork VALUES ( ?, ?, ?, ?, ? );",
				new object[] { 102, 1, 31, 41, 1 }, new object[] { 102, 1, 31, 42, 1 },
				new object[] { 102, 1, 32, 43, 1 }, new object[] { 102, 2, 33, 44, 1 },
				new object[] { 103, 1, 34, 45, 1 }, new object[] { 102, 1, 35, 46, 2 } );

			this.m_cCnctDataBase = new ECCnctDataBase( ref cAccessDataBase );
		}
	}

	public class ECCnctDataBaseTests : IClassFixture<ConnectionInstall>
	{
		private ECCnctDataBase	m_cCnctDataBase;
		/// <summary>
		/// xUnit makes a new class instance for each test, so each test starts with an empty table.
		/// </summary>
		private DataTable		m_dtTable = new DataTable();

		public ECCnctDataBaseTests( ConnectionInstall cInstall )
		{
			this.m_cCnctDataBase = cInstall.m_cCnctDataBase;
		}

		// The values of one column, sorted and joined by ','.
		private string Column( int iColumn )
		{
			// Sorting makes the comparison independent of the order in which rows come back.
			List<string>	aryValues = new List<string>();

			foreach( DataRow row in this.m_dtTable.Rows )
			{
				aryValues.Add( row[iColumn].ToString() );
			}
			aryValues.Sort();
			return string.Join( ",", aryValues );
		}

		[Fact]
		public void GetPcIFIDReturnsInterfacesOfSeries()
		{
			// SeriesA keeps IF rows 101, 102 and 103, with PcIF IDs 1, 2 and 2; the expected "1,2"
			// shows that the repeat 2 is dropped, and row 104 is excluded.
			Assert.Equal( 0, this.m_cCnctDataBase.GetPcIFID( "SeriesA", ref this.m_dtTable ) );
			Assert.Equal( "1,2", Column( 0 ) );
			Assert.Equal( "Ethernet,USB", Column( 1 ) );
		}

		[Fact]
		public void GetPlcIFIDReturnsInterfacesPairedWithPcIF()
		{
			// PcIF 2 appears in IF rows 102 and 103, which pair it with PlcIF 12 and 13.
			Assert.Equal( 0, this.m_cCnctDataBase.GetPlcIFID( "SeriesA", 2, ref this.m_dtTable ) );
			Assert.Equal( "12,13", Column( 0 ) );
			Assert.Equal( "CPU Ethernet,Module", Column( 1 ) );
		}

		[Fact]
		public void GetConnectIFIDReturnsRouteOfPair()
		{
			// Only row 103 pairs PcIF 2 with PlcIF 13; row 104 also has PlcIF 13 but PcIF 3.
			Assert.Equal( 0, this.m_cCnctDataBase.GetConnectIFID( "SeriesA", 2, 13, ref this.m_dtTable ) );
			Assert.Equal( "103", Column( 0 ) );
		}

		[Fact]
		public void GetSingleNetworkIDReturnsNetworksOfRouteAndSeries()
		{
			// Of IF 102 with series ID 1, network 24 is dropped because its ConnectValidCPU is 2,
			// and 22 has series ID 2, which leaves 21.
			Assert.Equal( 0, this.m_cCnctDataBase.GetSingleNetworkID( "SeriesA", 102, 1, ref this.m_dtTable ) );
			Assert.Equal( "21", Column( 0 ) );
		}

		[Fact]
		public void GetMixedNetworkIDReturnsFirstNetworksOfRouteAndSeries()
		{
			// Network1 values 31, 31 and 32 give "31,32", while 35 (ConnectValidCPU 2), 33 (series
			// ID 2) and 34 (IF 103) are excluded.
			Assert.Equal( 0, this.m_cCnctDataBase.GetMixedNetworkID( "SeriesA", 102, 1, ref this.m_dtTable ) );
			Assert.Equal( "31,32", Column( 0 ) );
		}

		[Fact]
		public void GetOtherStationIDReturnsSecondNetworksThroughFirst()
		{
			// The two rows whose first network is 31 give second networks 41 and 42; 43 belongs to
			// first network 32.
			Assert.Equal( 0, this.m_cCnctDataBase.GetOtherStationID( "SeriesA", 102, 1, 31, ref this.m_dtTable ) );
			Assert.Equal( "41,42", Column( 0 ) );
		}

		[Fact]
		public void LookupsRejectEmptyOrBracketedSeriesAndZeroIDs()
		{
			// Every call below must return this code, whether it gets an empty name, a name with
			// ']' or a zero ID.
			int	iError = unchecked((int)0x03040009);

			Assert.Equal( iError, this.m_cCnctDataBase.GetPcIFID( "", ref this.m_dtTable ) );
			Assert.Equal( iError, this.m_cCnctDataBase.GetPcIFID( "SeriesA]", ref this.m_dtTable ) );
			Assert.Equal( iError, this.m_cCnctDataBase.GetPlcIFID( "SeriesA", 0, ref this.m_dtTable ) );
			Assert.Equal( iError, this.m_cCnctDataBase.GetConnectIFID( "SeriesA", 0, 13, ref this.m_dtTable ) );
			Assert.Equal( iError, this.m_cCnctDataBase.GetConnectIFID( "SeriesA", 2, 0, ref this.m_dtTable ) );
			Assert.Equal( iError, this.m_cCnctDataBase.GetSingleNetworkID( "SeriesA", 0, 1, ref this.m_dtTable ) );
			Assert.Equal( iError, this.m_cCnctDataBase.GetSingleNetworkID( "SeriesA", 102, 0, ref this.m_dtTable ) );
			Assert.Equal( iError, this.m_cCnctDataBase.GetMixedNetworkID( "SeriesA", 0, 1, ref this.m_dtTable ) );
			Assert.Equal( iError, this.m_cCnctDataBase.GetMixedNetworkID( "SeriesA", 102, 0, ref this.m_dtTable ) );
			Assert.Equal( iError, this.m_cCnctDataBase.GetOtherStationID( "SeriesA", 0, 1, 31, ref this.m_dtTable ) );
			Assert.Equal( iError, this.m_cCnctDataBase.GetOtherStationID( "SeriesA", 102, 0, 31, ref this.m_dtTable ) );
			Assert.Equal( iError, this.m_cCnctDataBase.GetOtherStationID( "SeriesA", 102, 1, 0, ref this.m_dtTable ) );
			// No rejected call adds any row to the table.
			Assert.Empty( this.m_dtTable.Rows );
		}
	}
}
