-- The warehouse system's tables as far as LagersystemController reads them, for LagerSystemSql.
-- Load with: sqlite3 LagerSystem.db < LagerSystem.sql
CREATE TABLE Artiklar (artnr TEXT, Benamning TEXT);
INSERT INTO Artiklar VALUES ('BORD-100', 'Matbord ek 100 cm');
INSERT INTO Artiklar VALUES ('BEN-10', 'Bordsben ek');
INSERT INTO Artiklar VALUES ('SKIVA-100', 'Bordsskiva ek 100 cm');
INSERT INTO Artiklar VALUES ('STOL-20', 'Stol ek');
INSERT INTO Artiklar VALUES ('SKRUV-5', 'Monteringssats');

CREATE TABLE transaktioner (radtyp INTEGER, identifiering TEXT, Foljesedelnr TEXT, artnr TEXT, antal INTEGER);
-- Manual delivery-in 501 (radtyp 120), BEN-10 on two rows
INSERT INTO transaktioner VALUES (120, '501', NULL, 'BORD-100', 1);
INSERT INTO transaktioner VALUES (120, '501', NULL, 'STOL-20', 4);
INSERT INTO transaktioner VALUES (120, '501', NULL, 'BEN-10', 4);
INSERT INTO transaktioner VALUES (120, '501', NULL, 'BEN-10', 2);
-- Incoming delivery note 601 (radtyp 110); LAMPA-1 is not in Artiklar
INSERT INTO transaktioner VALUES (110, NULL, '601', 'STOL-20', 2);
INSERT INTO transaktioner VALUES (110, NULL, '601', 'LAMPA-1', 1);
