-- FENROTOR FlexReport database in Access mode, the main .mdb: every table the Sampling Service (Service1) reads there.
-- Plain SQL (run it into a new file, e.g. sqlite3 FlexReport.mdb < FlexReportAccess.sql). The samples and the eleven
-- report tables live in the "-temp.mdb" beside it (FlexReportAccess-temp.sql); this file links them as Access does:
-- MSysObjects rows of Type 6 name the linked table and the file that holds it (relative to this file's folder).

-- Master tables: the names met in the licence log, by id
CREATE TABLE tblAppName (AppID INTEGER PRIMARY KEY, AppName varchar(255) NOT NULL, Description varchar(255) NULL);
CREATE TABLE tblServerNames (ServerID INTEGER PRIMARY KEY, ServerName varchar(255) NOT NULL, Description varchar(255) NULL);
CREATE TABLE tblUserDetails (UserID INTEGER PRIMARY KEY, UserName varchar(255) NOT NULL, UserDescription1 varchar(255) NULL);
CREATE TABLE tblHostDetails (HostID INTEGER PRIMARY KEY, HostName varchar(255) NOT NULL, HostDescription1 varchar(255) NULL);

-- Groups and their junctions (Jet joins the junctions' feature and server ids to the master ids as numbers)
CREATE TABLE tblAppGroupsJunction (AppGroupName varchar(255) NOT NULL, AppName int NOT NULL);
CREATE TABLE tblServerGroupsJunction (ServerGroupName varchar(255) NOT NULL, ServerName int NOT NULL);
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

-- The linked tables of the -temp.mdb
CREATE TABLE MSysObjects (Name varchar(255) NOT NULL, Type int NOT NULL, Database varchar(255) NULL, ForeignName varchar(255) NULL);
INSERT INTO MSysObjects VALUES ('UserDetailedLogTemp', 6, 'FlexReport-temp.mdb', 'UserDetailedLogTemp');
INSERT INTO MSysObjects VALUES ('tblTempAppName', 6, 'FlexReport-temp.mdb', 'tblTempAppName');
INSERT INTO MSysObjects VALUES ('tblTempServerName', 6, 'FlexReport-temp.mdb', 'tblTempServerName');
INSERT INTO MSysObjects VALUES ('tblTempFeatureGroups', 6, 'FlexReport-temp.mdb', 'tblTempFeatureGroups');
INSERT INTO MSysObjects VALUES ('tblTempServerGroups', 6, 'FlexReport-temp.mdb', 'tblTempServerGroups');
INSERT INTO MSysObjects VALUES ('tblTempFeatureServer', 6, 'FlexReport-temp.mdb', 'tblTempFeatureServer');
INSERT INTO MSysObjects VALUES ('tblTempDetailedLog', 6, 'FlexReport-temp.mdb', 'tblTempDetailedLog');
INSERT INTO MSysObjects VALUES ('tblTempUserName', 6, 'FlexReport-temp.mdb', 'tblTempUserName');
INSERT INTO MSysObjects VALUES ('tblTempHostName', 6, 'FlexReport-temp.mdb', 'tblTempHostName');
INSERT INTO MSysObjects VALUES ('tblTempGroupName', 6, 'FlexReport-temp.mdb', 'tblTempGroupName');
INSERT INTO MSysObjects VALUES ('tblTempHostGroupName', 6, 'FlexReport-temp.mdb', 'tblTempHostGroupName');
INSERT INTO MSysObjects VALUES ('tblTempOldNewDate', 6, 'FlexReport-temp.mdb', 'tblTempOldNewDate');
