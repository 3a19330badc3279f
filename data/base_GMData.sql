CREATE TABLE base_GMData (
  "id" INTEGER PRIMARY KEY,
  "content" TEXT,
  "type" INTEGER,
  "param" TEXT,
  "value" TEXT
);
INSERT INTO base_GMData ("id", "content", "type", "param", "value") VALUES (1, 'Add gold', 1, 'gold', NULL);
INSERT INTO base_GMData ("id", "content", "type", "param", "value") VALUES (2, 'Add an item', 1, 'item id,count', NULL);
INSERT INTO base_GMData ("id", "content", "type", "param", "value") VALUES (3, 'Finish the current mission', 0, '', NULL);
