-- Sample rows for the example, added after src/Connection.sql: one CPU series (SeriesA), two PC
-- interfaces, two PLC interfaces, and one route (102) with single and mixed networks.
ALTER TABLE D_ConnectValidCPU ADD [SeriesA] BOOLEAN;
INSERT INTO D_ConnectValidCPU VALUES ( 1, 1 );
INSERT INTO M_PcIFType VALUES ( 1, 'USB' ), ( 2, 'Ethernet' );
INSERT INTO M_PlcIFType VALUES ( 11, 'CPU USB' ), ( 12, 'CPU Ethernet' );
INSERT INTO D_IFType VALUES ( 101, 1, 11, 1 ), ( 102, 2, 12, 1 );
INSERT INTO D_SingleNetwork VALUES ( 102, 1, 21, 1 );
INSERT INTO D_MixedNetwork VALUES ( 102, 1, 31, 41, 1 ), ( 102, 1, 31, 42, 1 );
