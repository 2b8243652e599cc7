/*
 * Answers connection-setup lookups from Connection.mdb in the common database folder, each step
 * feeding the next: PC-side interface IDs for a CPU series, PLC-side interface IDs for a chosen PC
 * interface, the connection interface ID for both, network type IDs for single or mixed networks,
 * and second network types for a chosen first network. Each public method checks its arguments,
 * fills four clause lists, has the shared ECAccessDataBase build a SELECT DISTINCT statement, and
 * runs it through GetDataTable with the language flag off. Tables are joined by equality
 * conditions in WHERE. The CPU series name is used as a column of D_ConnectValidCPU that must be
 * True.
 */
using System;
using System.Data;
using System.Collections;

namespace ESProductDataBase2
{
	/// <summary>
	/// Owns no connection; every query goes through the ECAccessDataBase it is given.
	/// </summary>
	public class ECCnctDataBase
	{
		/// <summary>
		/// Shared with the caller, so the open file and language kept there are common to queries
		/// made here and elsewhere; Initialize must already have run on it.
		/// </summary>
		protected ECAccessDataBase	m_cAccessDataBase;

		public ECCnctDataBase( ref ECAccessDataBase cAccessDataBase )
		{
			// コンストラクタ
			this.m_cAccessDataBase	= cAccessDataBase;
		}

		/// <summary>
		/// Fills dtDBIDTable with the distinct PcIF ID and PcIF pairs from M_PcIFType that D_IFType
		/// links to a D_ConnectValidCPU row whose szCpuSeries column is True.
		/// </summary>
		public int GetPcIFID(
			string				szCpuSeries,
			ref DataTable			dtDBIDTable				// OUT:取得したDBのデータ
		)
		{
			//--------------------------
			// 異常なパラメータチェック
			//--------------------------
			// paramのチェック
			if( szCpuSeries.Length == 0 || szCpuSeries.IndexOf( ']' ) >= 0 )
			{
				// The series name is placed between brackets as a column name, so an empty name or
				// one containing ']' is refused before any SQL is built; a null name throws on
				// Length instead.
				return unchecked((int)0x03040009);	// 処理ミス
			}

			//------------
			// 変数宣言
			//------------
			int iRet = 0;
			// With szCpuSeries "Q" this becomes "SELECT DISTINCT M_PcIFType.[PcIF ID] ,
			// M_PcIFType.PcIF FROM M_PcIFType , D_IFType , D_ConnectValidCPU WHERE
			// D_ConnectValidCPU.[Q]=True AND ... AND D_IFType.[PcIF ID]=M_PcIFType.[PcIF ID] ;".
			string	szSQL				= "";
			ArrayList	aryDefSelect		= new ArrayList();
			ArrayList	aryDefFrom			= new ArrayList();
			ArrayList	aryDefWhere			= new ArrayList();
			// Left empty in every method here, so no ORDER BY is emitted and rows come in the
			// order the database returns them.
			ArrayList	aryDefOrder			= new ArrayList();

			//------------------
			// SQLの作成と実行
			//------------------
			// SELECT句を作る
			aryDefSelect.Add( "M_PcIFType."
								+ "[PcIF ID]" );
			aryDefSelect.Add( "M_PcIFType."
								+ "PcIF" );
			
			// ﾃｰﾌﾞﾙ名設定
			aryDefFrom.Add( "M_PcIFType" );
			aryDefFrom.Add( "D_IFType" );
			aryDefFrom.Add( "D_ConnectValidCPU" );
			
			// WHERE句を作る。
			aryDefWhere.Add( "D_ConnectValidCPU"	// CPU系列
										+ "." + "[" + szCpuSeries + "]"
										+ "="
										+ "True" );
			// Together with the next condition this links the three tables in FROM into one join.
			aryDefWhere.Add( "D_ConnectValidCPU" 	// 接続可能CPU-接続
										+ ".[ConnectValidCPU ID]"
										+ "="
										+ "D_IFType"
										+ ".[ConnectValidCPU ID]" );
			aryDefWhere.Add( "D_IFType"
										+ ".[PcIF ID]"
										+ "="
										+ "M_PcIFType"
										+ ".[PcIF ID]" );
			
			// SQL文字列生成
			szSQL = this.m_cAccessDataBase.MakeSQLString(
									aryDefSelect, aryDefFrom, aryDefWhere, aryDefOrder, true );

			//------------------
			// SQLの実行
			//------------------
			iRet =  this.m_cAccessDataBase.GetDataTable(
								"Connection.mdb",
								false,
								szSQL,
								ref dtDBIDTable );

			return iRet;
		}

		/// <summary>
		/// One step on from GetPcIFID: returns the PLC-side interfaces that D_IFType pairs with the
		/// given PC interface for the series.
		/// </summary>
		public int GetPlcIFID(
			string				szCpuSeries,
			int					iPcIFID,
			ref DataTable		dtDBIDTable				// OUT:取得したDBのデータ
		)
		{
			//--------------------------
			// 異常なパラメータチェック
			//--------------------------
			// paramのチェック
			if( szCpuSeries.Length == 0 || szCpuSeries.IndexOf( ']' ) >= 0 )
			{
				return unchecked((int)0x03040009);	// 処理ミス
			}
			// A zero ID is refused like a bad series name; any other value, negative included, is
			// written into the SQL as is.
			if( iPcIFID == 0 )
			{
				return unchecked((int)0x03040009);	// 処理ミス
			}
			//------------
			// 変数宣言
			//------------
			int iRet = 0;
			string	szSQL				= "";
			ArrayList	aryDefSelect		= new ArrayList();
			ArrayList	aryDefFrom			= new ArrayList();
			ArrayList	aryDefWhere			= new ArrayList();
			ArrayList	aryDefOrder			= new ArrayList();

			//------------------
			// SQLの作成と実行
			//------------------
			// SELECT句を作る。
			aryDefSelect.Add( 	"M_PlcIFType"
								+ ".[PlcIF ID]" );
			aryDefSelect.Add( 	"M_PlcIFType"
								+ ".PlcIF" );

			// ﾃｰﾌﾞﾙ名設定
			aryDefFrom.Add( "M_PlcIFType" );
			aryDefFrom.Add( "D_IFType" );
			aryDefFrom.Add( "D_ConnectValidCPU" );
			
			// WHERE句を作る。
			aryDefWhere.Add( "D_ConnectValidCPU"	// 接続可能CPU の 列名
												+ "." + "[" + szCpuSeries + "]"
												+ "="
												+ "True" );
			// The ID enters the text through ToString, so 3 gives D_IFType.[PcIF ID]=3.
			aryDefWhere.Add( "D_IFType"			// 接続可能IF - PCIF一致条件
												+ ".[PcIF ID]"
												+ "="
												+ iPcIFID.ToString() );
			aryDefWhere.Add( "D_IFType"			// 接続可能IF
												+ ".[PlcIF ID]"
												+ "="
												+ "M_PlcIFType"
												+ ".[PlcIF ID]" );
			aryDefWhere.Add( "D_ConnectValidCPU" 	// 接続可能CPU - 接続 の一致条件
												+ ".[ConnectValidCPU ID]"
												+ "="
												+ "D_IFType"
												+ ".[ConnectValidCPU ID]" );
			
			// SQL文字列生成
			szSQL = this.m_cAccessDataBase.MakeSQLString( aryDefSelect,aryDefFrom,aryDefWhere,aryDefOrder, true );

			//------------------
			// SQLの実行
			//------------------
			iRet =  this.m_cAccessDataBase.GetDataTable(
								"Connection.mdb",
								false,
								szSQL,
								ref dtDBIDTable );

			return iRet;
		}

		/// <summary>
		/// Returns the IF ID of the D_IFType rows matching both interface IDs for the series; this
		/// is the value the network lookups take as iConnectIFID.
		/// </summary>
		public int GetConnectIFID(
			string			szCpuSeries,					// CPUシリーズ
			int				iPcIFID,						// PC母体
			int				iPlcIFID,						// PLC母体
			ref DataTable	dtDBIDTable				// OUT:取得したDBのデータ
		)
		{
			//--------------------------
			// 異常なパラメータチェック
			//--------------------------
			// paramのチェック
			if( szCpuSeries.Length == 0 || szCpuSeries.IndexOf( ']' ) >= 0 )
			{
				return unchecked((int)0x03040009);	// 処理ミス
			}
			if( iPcIFID == 0 )
			{
				return unchecked((int)0x03040009);	// 処理ミス
			}
			if( iPlcIFID == 0 )
			{
				return unchecked((int)0x03040009);	// 処理ミス
			}

			//------------
			// 変数宣言
			//------------
			int iRet = 0;
			string	szSQL				= "";
			ArrayList	aryDefSelect		= new ArrayList();
			ArrayList	aryDefFrom			= new ArrayList();
			ArrayList	aryDefWhere			= new ArrayList();
			ArrayList	aryDefOrder			= new ArrayList();

			//------------------
			// SQLの作成と実行
			//------------------
			// SELECT句を作る。
			aryDefSelect.Add( 	"D_IFType"
								+ ".[IF ID]" );
			aryDefSelect.Add( 	"D_IFType"
								+ ".[IF ID]" );
			
			// ﾃｰﾌﾞﾙ名設定
			aryDefFrom.Add( "M_PlcIFType" );
			aryDefFrom.Add( "D_IFType" );
			aryDefFrom.Add( "D_ConnectValidCPU" );
			
			// WHERE句を作る。
			aryDefWhere.Add( "D_ConnectValidCPU"	// CPUシリーズ 
									+ "." + "[" + szCpuSeries + "]"
									+ "="
									+ "True" );
			aryDefWhere.Add( "D_IFType" 			// PCIF ID の 列名
									+ ".[PcIF ID]"
									+ "="
									+ iPcIFID.ToString() );
			aryDefWhere.Add( "D_IFType" 			// PLCIF ID の 列名
									+ ".[PlcIF ID]"
									+ "="
									+ iPlcIFID.ToString() );
			aryDefWhere.Add( "D_ConnectValidCPU" 	// 接続可能CPU - 接続 の一致条件
									+ ".[ConnectValidCPU ID]"
									+ "="
									+ "D_IFType"
									+ ".[ConnectValidCPU ID]" );	

			
			// SQL文字列生成
			szSQL = this.m_cAccessDataBase.MakeSQLString(	aryDefSelect,
													aryDefFrom,
													aryDefWhere,
													aryDefOrder,
													true );

			//------------------
			// SQLの実行
			//------------------
			iRet =  this.m_cAccessDataBase.GetDataTable(
								"Connection.mdb",
								false,
								szSQL,
								ref dtDBIDTable );

			return iRet;
		}

		/// <summary>
		/// Returns Network1Type ID values from D_SingleNetwork for the given connection interface
		/// and CPU series ID; the caller supplies both the series column name and its numeric ID,
		/// and they are checked independently.
		/// </summary>
		public int GetSingleNetworkID(
			string			szCpuSeries,					// CPUシリーズ
			int				iConnectIFID,					// 接続IF
			int				iCpuSeriesID,					// CPU系列
			ref DataTable	dtDBIDTable				// OUT:取得したDBのデータ
		)
		{
			//--------------------------
			// 異常なパラメータチェック
			//--------------------------
			// paramのチェック
			if( szCpuSeries.Length == 0 || szCpuSeries.IndexOf( ']' ) >= 0 )
			{
				return unchecked((int)0x03040009);	// 処理ミス
			}
			if( iConnectIFID == 0 )
			{
				return unchecked((int)0x03040009);	// 処理ミス
			}
			if( iCpuSeriesID == 0 )
			{
				return unchecked((int)0x03040009);	// 処理ミス
			}
			//------------
			// 変数宣言
			//------------
			int iRet = 0;
			string	szSQL				= "";
			ArrayList	aryDefSelect		= new ArrayList();
			ArrayList	aryDefFrom			= new ArrayList();
			ArrayList	aryDefWhere			= new ArrayList();
			ArrayList	aryDefOrder			= new ArrayList();

			//------------------
			// SQLの作成と実行
			//------------------
			// SELECT句を作る。
			aryDefSelect.Add( "D_SingleNetwork"
								+ ".[Network1Type ID]" );
			aryDefSelect.Add( "D_SingleNetwork"
								+ ".[Network1Type ID]" );
			
			// ﾃｰﾌﾞﾙ名設定
			aryDefFrom.Add( "D_SingleNetwork" );
			aryDefFrom.Add( "D_ConnectValidCPU" );
			
			// WHERE句を作る。
			aryDefWhere.Add( "D_ConnectValidCPU"	// CPU系列 の 列名
									+ "." + "[" + szCpuSeries + "]"
									+ "="
									+ "True" );
			// IF ID here is the value obtained from GetConnectIFID.
			aryDefWhere.Add( "D_SingleNetwork"		// IF ID の 列名
									+ ".[IF ID]" 
									+ "="
									+ iConnectIFID.ToString() );
			aryDefWhere.Add( "D_SingleNetwork" 	// CPUシリーズ ID の 列名
									+ ".[CPUSeries ID]"
									+ "="
									+ iCpuSeriesID.ToString() );
			// Ties each D_SingleNetwork row to the D_ConnectValidCPU row whose series column was
			// tested above.
			aryDefWhere.Add( "D_ConnectValidCPU" 	// 接続可能CPU - 接続 の一致条件
									+ ".[ConnectValidCPU ID]"
									+ "="
									+ "D_SingleNetwork"
									+ ".[ConnectValidCPU ID]" );
			
			// SQL文字列生成
			szSQL = this.m_cAccessDataBase.MakeSQLString(	aryDefSelect,
													aryDefFrom,
													aryDefWhere,
													aryDefOrder,
													true );

			//------------------
			// SQLの実行
			//------------------
			iRet =  this.m_cAccessDataBase.GetDataTable(
								"Connection.mdb",
								false,
								szSQL,
								ref dtDBIDTable );

			return iRet;
		}

		/// <summary>
		/// Same query as GetSingleNetworkID but against D_MixedNetwork, giving the first network
		/// types usable on mixed routes for this interface and series.
		/// </summary>
		public int GetMixedNetworkID(
			string szCpuSeries,				    // CPUシリーズ
			int	iConnectIFID,			        // 接続IF
			int	iCpuSeriesID,			        // CPU系列
			ref DataTable dtDBIDTable		    // OUT:取得したDBのデータ
		)
		{
			//--------------------------
			// 異常なパラメータチェック
			//--------------------------
			// paramのチェック
			if( szCpuSeries.Length == 0 || szCpuSeries.IndexOf( ']' ) >= 0 )
			{
				return unchecked((int)0x03040009);	// 処理ミス
			}
			if( iConnectIFID == 0 )
			{
				return unchecked((int)0x03040009);	// 処理ミス
			}
			if( iCpuSeriesID == 0 )
			{
				return unchecked((int)0x03040009);	// 処理ミス
			}
			//------------
			// 変数宣言
			//------------
			int iRet = 0;
			string	szSQL				= "";
			ArrayList	aryDefSelect		= new ArrayList();
			ArrayList	aryDefFrom			= new ArrayList();
			ArrayList	aryDefWhere			= new ArrayList();
			ArrayList	aryDefOrder			= new ArrayList();

			//------------------
			// SQLの作成と実行
			//------------------
			// SELECT句を作る。
			aryDefSelect.Add( "D_MixedNetwork"
								+ ".[Network1Type ID]" );
			aryDefSelect.Add( "D_MixedNetwork"
								+ ".[Network1Type ID]" );
			
			// ﾃｰﾌﾞﾙ名設定
			aryDefFrom.Add( "D_MixedNetwork" );
			aryDefFrom.Add( "D_ConnectValidCPU" );
			
			// WHERE句を作る。
			aryDefWhere.Add( "D_ConnectValidCPU"	// CPU系列 の 列名
									+ "." + "[" + szCpuSeries + "]"
									+ "="
									+ "True" );
			aryDefWhere.Add( "D_MixedNetwork"		// IF ID の 列名
									+ ".[IF ID]" 
									+ "="
									+ iConnectIFID.ToString() );
			aryDefWhere.Add( "D_MixedNetwork" 	// CPUシリーズ ID の 列名
									+ ".[CPUSeries ID]" 
									+ "="
									+ iCpuSeriesID.ToString() );
			aryDefWhere.Add( "D_ConnectValidCPU" 	// 接続可能CPU - 接続 の一致条件
									+ ".[ConnectValidCPU ID]"
									+ "="
									+ "D_MixedNetwork"
									+ ".[ConnectValidCPU ID]" );
			
			// SQL文字列生成
			szSQL = this.m_cAccessDataBase.MakeSQLString( aryDefSelect,aryDefFrom,aryDefWhere,aryDefOrder, true );

			//------------------
			// SQLの実行
			//------------------
			iRet =  this.m_cAccessDataBase.GetDataTable(
								"Connection.mdb",
								false,
								szSQL,
								ref dtDBIDTable );

			return iRet;
		}

		/// <summary>
		/// Continues from GetMixedNetworkID: for a first network type picked from its results,
		/// returns the Network2Type ID values of the matching D_MixedNetwork rows.
		/// </summary>
		public int GetOtherStationID(
			string			szCpuSeries,					// CPUシリーズ	 	CPU系列
			int				iConnectIFID,					// 接続IF
			int				iCpuSeriesID,					// CPU系列
			int				iViaNetworkID,					// 経由ネットワーク経由先局 NW1の種類
			ref DataTable	dtDBIDTable						// OUT:取得したDBのデータ
		)
		{
			//--------------------------
			// 異常なパラメータチェック
			//--------------------------
			// paramのチェック
			if( szCpuSeries.Length == 0 || szCpuSeries.IndexOf( ']' ) >= 0 )
			{
				return unchecked((int)0x03040009);	// 処理ミス
			}
			if( iConnectIFID == 0 )
			{
				return unchecked((int)0x03040009);	// 処理ミス
			}
			if( iCpuSeriesID == 0 )
			{
				return unchecked((int)0x03040009);	// 処理ミス
			}
			// Any of the four inputs being zero gives the same code, so the result does not show
			// which one was missing.
			if( iViaNetworkID == 0 )
			{
				return unchecked((int)0x03040009);	// 処理ミス
			}
			//------------
			// 変数宣言
			//------------
			int iRet = 0;
			string	szSQL				= "";
			ArrayList	aryDefSelect		= new ArrayList();
			ArrayList	aryDefFrom			= new ArrayList();
			ArrayList	aryDefWhere			= new ArrayList();
			ArrayList	aryDefOrder			= new ArrayList();

			//------------------
			// SQLの作成と実行
			//------------------
			// SELECT句を作る。
			aryDefSelect.Add( "D_MixedNetwork"
								+ ".[Network2Type ID]" );
			aryDefSelect.Add( "D_MixedNetwork"
								+ ".[Network2Type ID]" );
			
			// ﾃｰﾌﾞﾙ名設定
			aryDefFrom.Add( "D_MixedNetwork" );
			aryDefFrom.Add( "D_ConnectValidCPU" );
			
			// WHERE句を作る。
			aryDefWhere.Add( "D_ConnectValidCPU"	// CPU系列 の 列名
									+ "." + "[" + szCpuSeries + "]"
									+ "="
									+ "True" );
			aryDefWhere.Add( "D_MixedNetwork"		// IF ID の 列名
									+ ".[IF ID]" 
									+ "="
									+ iConnectIFID.ToString() );
			aryDefWhere.Add( "D_MixedNetwork" 	// CPUシリーズ ID の 列名
									+ ".[CPUSeries ID]" 
									+ "="
									+ iCpuSeriesID.ToString() );
			// Apart from the selected column, this condition is the only difference from the WHERE
			// list in GetMixedNetworkID.
			aryDefWhere.Add( "D_MixedNetwork" 	// 経由ネットワーク経由先局 NW1の種類 の 列名
									+ ".[Network1Type ID]" 
									+ "="
									+ iViaNetworkID.ToString() );
			aryDefWhere.Add( "D_ConnectValidCPU" 	// 接続可能CPU - 接続 の一致条件
									+ ".[ConnectValidCPU ID]"
									+ "="
									+ "D_MixedNetwork"
									+ ".[ConnectValidCPU ID]" );
			
			// SQL文字列生成
			szSQL = this.m_cAccessDataBase.MakeSQLString(	aryDefSelect,
													aryDefFrom,
													aryDefWhere,
													aryDefOrder,
													true );

			//------------------
			// SQLの実行
			//------------------
			iRet =  this.m_cAccessDataBase.GetDataTable(
								"Connection.mdb",
								false,
								szSQL,
								ref dtDBIDTable );

			// A query matching nothing still returns 0 and adds no rows to dtDBIDTable.
			return iRet;
		}
	}
}
