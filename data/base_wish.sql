CREATE TABLE base_wish (
  "id" INTEGER PRIMARY KEY,
  "time" INTEGER,
  "speedup" INTEGER,
  "need" TEXT,
  "award" TEXT
);
INSERT INTO base_wish ("id", "time", "speedup", "need", "award") VALUES (1, 3600, 2, 'gold:1000', 'gold:500,spar:10,i_9111:3');
