-- Made-up data for trying the example: alice may open and delete items, carol may open them but not
-- delete, bob holds no item rights. Every password is "secret".

INSERT INTO PF_Filiale (FilialeName, FilialeFullPathName) VALUES ('North', 'Example Co/North');
INSERT INTO PF_Department (DepName, DepFullPathName, FilialeID) VALUES ('Sales', 'Example Co/North/Sales', 1);
INSERT INTO PF_User (UserCode, UserName, Password) VALUES ('alice', 'Alice Smith', 'secret');
INSERT INTO PF_User (UserCode, UserName, Password) VALUES ('bob', 'Bob Jones', 'secret');
INSERT INTO PF_User (UserCode, UserName, Password) VALUES ('carol', 'Carol White', 'secret');
INSERT INTO PF_UserDepartment (UserID, DepID) VALUES (1, 1);
INSERT INTO PF_UserDepartment (UserID, DepID) VALUES (2, 1);
INSERT INTO PF_UserDepartment (UserID, DepID) VALUES (3, 1);
INSERT INTO PF_UserFunction (UserID, FuncID) VALUES (1, 'ITEM');
INSERT INTO PF_UserFunction (UserID, FuncID) VALUES (1, 'ITEM_DEL');
INSERT INTO PF_UserFunction (UserID, FuncID) VALUES (2, 'REPORT');
INSERT INTO PF_UserFunction (UserID, FuncID) VALUES (3, 'ITEM');

INSERT INTO ex_Item (ItemID, Name, Qty, Price, Amount, StateValue) VALUES (1, 'Pen', 10, 1.50, 15.00, 'Open');
INSERT INTO ex_Item (ItemID, Name, Qty, Price, Amount, StateValue) VALUES (2, 'Desk', 1, 120.00, 120.00, 'Closed');
INSERT INTO ex_Item (ItemID, Name, Qty, Price, Amount, StateValue) VALUES (3, 'Lamp', 2, 30.00, 60.00, 'Open');
