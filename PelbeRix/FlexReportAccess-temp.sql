-- FENROTOR FlexReport database in Access mode, the "-temp.mdb" beside the main .mdb (same name with "-temp"): the
-- samples and the eleven report tables, which the Sampling Service (Service1) writes here. Plain SQL (run it into a new
-- file, e.g. sqlite3 FlexReport-temp.mdb < FlexReportAccess-temp.sql); the main .mdb links these tables.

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
