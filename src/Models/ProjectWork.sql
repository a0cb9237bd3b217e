-- Schema of ProjectWork.db (SQLite): sqlite3 ProjectWork.db < ProjectWork.sql
CREATE TABLE Customers (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    BusinessName TEXT, Street TEXT, PostalCode TEXT, City TEXT, Province TEXT,
    State TEXT, VAT TEXT, Phone TEXT, Mail TEXT
);
CREATE TABLE Employees (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Username TEXT, Password TEXT
);
CREATE TABLE Vehicles (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Plate TEXT, MaxLoadM3 REAL, MaxLoadKG REAL, KMRate REAL,
    IsCaissonOpen BIT, HasContainer BIT, IsFlippable BIT
);
CREATE TABLE Transports (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    LoadingData DATETIME, LoadingAddress TEXT, UnloadingData DATETIME, UnloadingAddress TEXT,
    M3 REAL, KG REAL, KmTravelled REAL, InvoiceAmount REAL,
    IDEmployees INTEGER REFERENCES Employees(ID),
    IDVehicles INTEGER REFERENCES Vehicles(ID),
    IDCustomers INTEGER REFERENCES Customers(ID)
);
