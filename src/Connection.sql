-- Schema of Connection.mdb, read by ECCnctDataBase, for the SQLite file that stubs/OleDb.cs opens.
-- D_ConnectValidCPU has one BOOLEAN column per CPU series, named by the series: those columns are
-- data, added by whoever fills the file: ALTER TABLE D_ConnectValidCPU ADD [series] BOOLEAN;
CREATE TABLE M_PcIFType ( [PcIF ID] INTEGER, PcIF TEXT );
CREATE TABLE M_PlcIFType ( [PlcIF ID] INTEGER, PlcIF TEXT );
CREATE TABLE D_ConnectValidCPU ( [ConnectValidCPU ID] INTEGER );
CREATE TABLE D_IFType ( [IF ID] INTEGER, [PcIF ID] INTEGER, [PlcIF ID] INTEGER, [ConnectValidCPU ID] INTEGER );
CREATE TABLE D_SingleNetwork ( [IF ID] INTEGER, [CPUSeries ID] INTEGER, [Network1Type ID] INTEGER, [ConnectValidCPU ID] INTEGER );
CREATE TABLE D_MixedNetwork ( [IF ID] INTEGER, [CPUSeries ID] INTEGER, [Network1Type ID] INTEGER, [Network2Type ID] INTEGER, [ConnectValidCPU ID] INTEGER );
