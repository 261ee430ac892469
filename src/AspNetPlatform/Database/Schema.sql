-- Tables and procedures the platform's security classes call (Identity: PF_spGetUserInfo,
-- Principal: PF_spGetUserPrincipalInfo). The schema holds no data.
-- A user belongs to departments; a department belongs to a filiale; a user holds function IDs.

CREATE TABLE PF_Filiale (
	FilialeID int IDENTITY(1,1) PRIMARY KEY,
	FilialeName nvarchar(50) NOT NULL,
	FilialeFullPathName nvarchar(200) NOT NULL
);

CREATE TABLE PF_Department (
	DepID int IDENTITY(1,1) PRIMARY KEY,
	DepName nvarchar(50) NOT NULL,
	DepFullPathName nvarchar(200) NOT NULL,
	FilialeID int NOT NULL REFERENCES PF_Filiale (FilialeID)
);

CREATE TABLE PF_User (
	UserID int IDENTITY(1,1) PRIMARY KEY,
	UserCode nvarchar(50) NOT NULL UNIQUE,
	UserName nvarchar(50) NOT NULL,
	Password nvarchar(50) NOT NULL
);

CREATE TABLE PF_UserDepartment (
	UserID int NOT NULL REFERENCES PF_User (UserID),
	DepID int NOT NULL REFERENCES PF_Department (DepID),
	PRIMARY KEY (UserID, DepID)
);

CREATE TABLE PF_UserFunction (
	UserID int NOT NULL REFERENCES PF_User (UserID),
	FuncID nvarchar(50) NOT NULL,
	PRIMARY KEY (UserID, FuncID)
);
GO

-- Three result sets: the user, the user's departments, the filiales of those departments.
-- A wrong code or password gives no rows.
CREATE PROCEDURE PF_spGetUserInfo @UserCode nvarchar(50), @Password nvarchar(50)
AS
SELECT UserID, UserCode, UserName
FROM PF_User
WHERE UserCode = @UserCode AND Password = @Password;

SELECT d.DepID, d.DepName, d.DepFullPathName
FROM PF_Department d
JOIN PF_UserDepartment ud ON ud.DepID = d.DepID
JOIN PF_User u ON u.UserID = ud.UserID
WHERE u.UserCode = @UserCode AND u.Password = @Password;

SELECT DISTINCT f.FilialeID, f.FilialeName, f.FilialeFullPathName
FROM PF_Filiale f
JOIN PF_Department d ON d.FilialeID = f.FilialeID
JOIN PF_UserDepartment ud ON ud.DepID = d.DepID
JOIN PF_User u ON u.UserID = ud.UserID
WHERE u.UserCode = @UserCode AND u.Password = @Password;
GO

-- One row: the user's function IDs joined by the platform's Seperator1 "|!" (empty when none).
CREATE PROCEDURE PF_spGetUserPrincipalInfo @UserID int
AS
SELECT ISNULL(STRING_AGG(FuncID, '|!'), '') AS FuncIDString
FROM PF_UserFunction
WHERE UserID = @UserID;
GO
