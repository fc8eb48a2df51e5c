-- Integration
-- Creates the staging database that the product and invoice change feeds fill and read, and that
-- Synced marks: [summary.integration].lanvelor.product and .invoice. Run it once on the SQL Server
-- that the settings' ConnectionString names.
IF DB_ID(N'summary.integration') IS NULL
    CREATE DATABASE [summary.integration];
GO

USE [summary.integration];
GO

IF SCHEMA_ID(N'lanvelor') IS NULL
    EXEC(N'CREATE SCHEMA lanvelor');
GO

-- product
IF OBJECT_ID(N'lanvelor.product') IS NULL
    CREATE TABLE lanvelor.product (
        Id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
        Code nvarchar(512) NOT NULL,
        Subject nvarchar(512) NULL,
        Exist float NULL,
        BuyPrice float NULL,
        EndBuyPrice float NULL,
        SellPrice float NULL,
        Other nvarchar(4000) NULL,
        Model nvarchar(512) NULL,
        Organization nvarchar(128) NOT NULL,
        Sync bit NOT NULL DEFAULT 0,
        LastModify datetime NOT NULL DEFAULT GETDATE(),
        SellPrice6 float NULL
    );
GO

-- invoice
IF OBJECT_ID(N'lanvelor.invoice') IS NULL
    CREATE TABLE lanvelor.invoice (
        Id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
        Number nvarchar(128) NOT NULL,
        Code nvarchar(16) NULL,
        Type nvarchar(8) NOT NULL,
        FiscalYear int NOT NULL,
        Organization nvarchar(32) NOT NULL,
        Sync bit NOT NULL DEFAULT 0,
        LastModify datetime NOT NULL DEFAULT GETDATE(),
        IdentityId nvarchar(128) NULL
    );
GO
