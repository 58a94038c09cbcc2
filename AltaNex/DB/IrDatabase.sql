-- Schema of the infrared code databases (IrCreate.SDF, ir.sdf) as IRDatabaseLib/DatabaseIO.cs uses them.
-- The .sdf files are SQLite databases here (stubs/System.Data.SqlServerCe). Make one with:
--   sqlite3 "$HOME/.local/share/KMDgII/IrCreate.SDF" < DB/IrDatabase.sql
CREATE TABLE M_Brands (
    BrandID INTEGER PRIMARY KEY AUTOINCREMENT,
    BrandName nvarchar(100) NOT NULL
);
CREATE TABLE M_Protocol (
    ProtoID INTEGER PRIMARY KEY AUTOINCREMENT,
    IRPFile nvarchar(100) NOT NULL,
    NiceName nvarchar(100)
);
CREATE TABLE M_DeviceTypes (
    TypeID INTEGER PRIMARY KEY AUTOINCREMENT,
    TypeName nvarchar(100) NOT NULL,
    BrandID int NOT NULL REFERENCES M_Brands(BrandID),
    ProtocolID int REFERENCES M_Protocol(ProtoID)
);
CREATE TABLE M_Button (
    ButtonID INTEGER PRIMARY KEY AUTOINCREMENT,
    Button nvarchar(100) NOT NULL
);
CREATE TABLE M_Codes (
    CodeID INTEGER PRIMARY KEY AUTOINCREMENT,
    ButtonID int NOT NULL REFERENCES M_Button(ButtonID),
    DeviceID int NOT NULL REFERENCES M_DeviceTypes(TypeID),
    ProtocolID int REFERENCES M_Protocol(ProtoID),
    DevAddr int,
    ButtonCode int,
    Extra int,
    IrLearnd nvarchar(4000),
    IrFreq int,
    IrInf nvarchar(100),
    Source nvarchar(100),
    ToggleID int,
    BinCODE varbinary(8000)
);
CREATE INDEX IX_M_Codes_DeviceID ON M_Codes (DeviceID);
CREATE INDEX IX_M_DeviceTypes_BrandID ON M_DeviceTypes (BrandID);
