-- Schema of Budget.mdb, made as a SQLite file: sqlite3 Budget.mdb < Budget.sql
-- Money is REAL, Yes/No is BIT and Date/Time is DATETIME, as the OLE DB stand-in reads them.
CREATE TABLE Account (AccountId INTEGER PRIMARY KEY, Name TEXT, StartingBalance REAL, CurrentBalance REAL);
CREATE TABLE AccountIncome (AccountIncomeId INTEGER PRIMARY KEY, FrequencyId INTEGER, AccountId INTEGER, Name TEXT, Amount REAL, NextPayDate DATETIME);
CREATE TABLE Bill (BillID INTEGER PRIMARY KEY, Description TEXT, Amount REAL, CategoryID INTEGER, BudgetTypeID INTEGER, FrequencyID INTEGER, StartDate DATETIME);
CREATE TABLE BudgetMaster (BudgetMasterId INTEGER PRIMARY KEY, Year INTEGER, Month INTEGER, AccountId INTEGER, BudgetTypeId INTEGER, ItemId INTEGER, Amount REAL, Credit BIT, Cleared DATETIME, Date DATETIME, CheckNumber INTEGER, BillID INTEGER, Notes TEXT);
CREATE TABLE BudgetIncome (BudgetIncomeId INTEGER PRIMARY KEY, AccountId INTEGER);
CREATE TABLE Category (CategoryId INTEGER PRIMARY KEY, Description TEXT);
CREATE TABLE Frequency (FrequencyId INTEGER PRIMARY KEY, Description TEXT);
CREATE TABLE Goal (GoalId INTEGER PRIMARY KEY, AccountId INTEGER, CategoryId INTEGER, Amount REAL);
CREATE TABLE Item (ItemId INTEGER PRIMARY KEY, Name TEXT, FrequencyId INTEGER, CategoryId INTEGER, BudgetTypeId INTEGER);
CREATE TABLE PasswordVault (PasswordVaultId INTEGER PRIMARY KEY, Name TEXT, Site TEXT, Password TEXT, Notes TEXT);
CREATE TABLE Settings (Pwd TEXT, PwdQuestionId INTEGER, PwdQuestionAnswer TEXT, DefaultAccountId INTEGER, RegistrationCode TEXT, DoubleEntryWarning BIT, Sort TEXT, GoalsPercent BIT);
CREATE TABLE PwdQuestion (PwdQuestionId INTEGER PRIMARY KEY, Question TEXT);
CREATE TABLE RegistrationNumbers (RegistrationNumbers TEXT);
CREATE TABLE Logging (LoggingId INTEGER PRIMARY KEY, Date DATETIME, Number INTEGER, Description TEXT, Stack TEXT);

INSERT INTO Settings VALUES ('', 0, '', 0, '', 0, '', 0);
INSERT INTO Frequency (FrequencyId, Description) VALUES (1, 'Weekly'), (2, 'BiWeekly'), (3, 'Monthly'), (4, 'BiMonthly'), (5, 'Yearly'), (6, 'Quarterly');
