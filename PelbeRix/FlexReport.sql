-- FENROTOR FlexReport database: every table and column the Sampling Service (Service1) reads or writes.
-- Plain SQL that SQL Server and SQLite both accept. Ids are INTEGER PRIMARY KEY (SQLite numbers new rows itself;
-- on SQL Server the writer gives the id).

-- Master tables: the names met in the licence log, by id
CREATE TABLE tblAppName (AppID INTEGER PRIMARY KEY, AppName varchar(255) NOT NULL, Description varchar(255) NULL);
CREATE TABLE tblServerNames (ServerID INTEGER PRIMARY KEY, ServerName varchar(255) NOT NULL, Description varchar(255) NULL);
CREATE TABLE tblUserDetails (UserID INTEGER PRIMARY KEY, UserName varchar(255) NOT NULL, UserDescription1 varchar(255) NULL);
CREATE TABLE tblHostDetails (HostID INTEGER PRIMARY KEY, HostName varchar(255) NOT NULL, HostDescription1 varchar(255) NULL);

-- Groups and their junctions (the junctions of features and servers hold the id as text)
CREATE TABLE tblAppGroupsJunction (AppGroupName varchar(255) NOT NULL, AppName varchar(50) NOT NULL);
CREATE TABLE tblServerGroupsJunction (ServerGroupName varchar(255) NOT NULL, ServerName varchar(50) NOT NULL);
CREATE TABLE tblGroups (GroupId INTEGER PRIMARY KEY, GroupName varchar(255) NOT NULL);
CREATE TABLE tblUserNameGroup (UserName int NOT NULL, GroupId int NOT NULL);
CREATE TABLE tblHostGroups (HostGroupId INTEGER PRIMARY KEY, HostGroupName varchar(255) NOT NULL);
CREATE TABLE tblUserNameHostGroup (HostName int NOT NULL, HostGroupId int NOT NULL);

-- Licence use: the feature counts of the log, the ended checkouts (new ones have higher IDs) and the open checkouts
-- (DateField is when the checkout ended or was last seen, CheckedOutDate when it began)
CREATE TABLE log (ServerName varchar(255) NOT NULL, AppName varchar(255) NOT NULL, DateTime datetime NOT NULL);
CREATE TABLE tblUserDetailedLog (ID INTEGER PRIMARY KEY, ServerName varchar(255) NOT NULL, UserName varchar(255) NOT NULL,
    UserHost varchar(255) NOT NULL, AppName varchar(255) NOT NULL, CheckedOutDate datetime NOT NULL, DateField datetime NOT NULL,
    lingerDate datetime NULL, LicHandle varchar(50) NULL, Licenses int NULL, ProjectID int NULL);
CREATE TABLE tblUserDetailedLogPrev (ServerName varchar(255) NOT NULL, UserName varchar(255) NOT NULL,
    UserHost varchar(255) NOT NULL, AppName varchar(255) NOT NULL, CheckedOutDate datetime NOT NULL, DateField datetime NOT NULL,
    lingerDate datetime NULL, LicHandle varchar(50) NULL, Licenses int NULL, ProjectID int NULL);

-- Samples: one row per PrecisionMinute step of a checkout, by the ids of the master tables; ID is the checkout's (0: open)
CREATE TABLE UserDetailedLogTemp (ServerName int NOT NULL, UserName int NOT NULL, UserHost int NOT NULL, AppName int NOT NULL,
    DateField datetime NOT NULL, LingerValue int NOT NULL, Licenses int NOT NULL, ID int NOT NULL, ProjectID int NULL);

-- The eleven tables refreshed every hour for the reports
CREATE TABLE tblTempAppName (AppName varchar(255) NULL, Description varchar(255) NULL);
CREATE TABLE tblTempServerName (ServerName varchar(255) NULL, Description varchar(255) NULL);
CREATE TABLE tblTempFeatureGroups (AppGroupName varchar(255) NULL, AppName varchar(255) NULL);
CREATE TABLE tblTempServerGroups (ServerGroupName varchar(255) NULL, ServerName varchar(255) NULL);
CREATE TABLE tblTempFeatureServer (AppName varchar(255) NULL, ServerName varchar(255) NULL);
CREATE TABLE tblTempDetailedLog (ServerName varchar(255) NULL, UserName varchar(255) NULL, HostName varchar(255) NULL, AppName varchar(255) NULL);
CREATE TABLE tblTempUserName (UserName varchar(255) NULL);
CREATE TABLE tblTempHostName (HostDesc varchar(255) NULL);
CREATE TABLE tblTempGroupName (UserName varchar(255) NULL, GroupId varchar(50) NULL, UserDescription varchar(255) NULL, GroupName varchar(255) NULL);
CREATE TABLE tblTempHostGroupName (HostName varchar(255) NULL, HostGroupId varchar(50) NULL, HostDescription varchar(255) NULL, HostGroupName varchar(255) NULL);
CREATE TABLE tblTempOldNewDate (Oldestdate datetime NULL, Newestdate datetime NULL);
