-- Schema of ArtikelEtikett.db (the data folder): the SSCC number series that SSCCHelper.GetNextSSCCId reads.
-- One row: the last serial handed out and the series' first and last serial.
CREATE TABLE IF NOT EXISTS SSCCID (LastID INTEGER NOT NULL, IDStart INTEGER NOT NULL, IDStop INTEGER NOT NULL);
