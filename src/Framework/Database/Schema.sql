-- Tables the client's ManageID and PSILogic read, in the database that the settings dbServer,
-- dbUsername, dbPassword and dbName of WinUI.exe.config name. The schema holds no data.

-- One row per table that takes generated IDs: ID is the next number, tChar its prefix and
-- Charlong the digit width the number is padded to.
CREATE TABLE ManageID (
	tableName nvarchar(50) NOT NULL PRIMARY KEY,
	ID int NOT NULL,
	tChar nvarchar(10) NULL,
	Charlong int NOT NULL
);

-- Stock records: date, product, colour and shop.
CREATE TABLE tb_psi (
	psirq datetime NOT NULL,
	chpxh int NOT NULL,
	ys int NOT NULL,
	fdbh nvarchar(20) NOT NULL
);
GO
