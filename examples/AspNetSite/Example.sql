-- The example site's own table and procedures, in T-SQL (SQL Server or the stand-in runs it after
-- the platform's Database/Schema.sql).

CREATE TABLE ex_Item (
	ItemID int NOT NULL PRIMARY KEY,
	Name nvarchar(50) NOT NULL,
	Qty int NULL,
	Price decimal(10,2) NULL,
	Amount decimal(10,2) NULL,
	StateValue nvarchar(10) NOT NULL
);
GO

-- Item.aspx?ItemID=n: each column goes to the page's control of the same ID.
CREATE PROCEDURE ex_spItemLoad @ItemID int
AS
SELECT ItemID, Name, Qty, Price, Amount, StateValue FROM ex_Item WHERE ItemID = @ItemID;
GO

-- Save: updates the item or adds it as Open, and gives back its ID for the page to reopen it.
-- An empty Name fails (NOT NULL).
CREATE PROCEDURE ex_spItemSave @ItemID int, @Name nvarchar(50), @Qty int, @Price decimal(10,2), @Amount decimal(10,2)
AS
UPDATE ex_Item SET Name = @Name, Qty = @Qty, Price = @Price, Amount = @Amount WHERE ItemID = @ItemID;
INSERT INTO ex_Item (ItemID, Name, Qty, Price, Amount, StateValue)
SELECT @ItemID, @Name, @Qty, @Price, @Amount, 'Open' WHERE NOT EXISTS (SELECT 1 FROM ex_Item WHERE ItemID = @ItemID);
SELECT @ItemID AS ItemID;
GO

CREATE PROCEDURE ex_spItemDelete @ItemID int
AS
DELETE FROM ex_Item WHERE ItemID = @ItemID;
GO

-- List.aspx: the items of that name, or all of them.
CREATE PROCEDURE ex_spItemList @Name nvarchar(50) = NULL
AS
SELECT ItemID, Name, Qty, Price, Amount, StateValue FROM ex_Item WHERE @Name IS NULL OR Name = @Name ORDER BY ItemID;
GO
