CREATE TABLE base_maid_other (
  "id" INTEGER PRIMARY KEY,
  "speedup" REAL,
  "openHigh" INTEGER,
  "openCon" INTEGER
);
INSERT INTO base_maid_other ("id", "speedup", "openHigh", "openCon") VALUES (1, 1.0, 0, 0);
