CREATE TABLE base_maid_talent (
  "id" INTEGER PRIMARY KEY,
  "lv" INTEGER,
  "gold" INTEGER,
  "gift" INTEGER,
  "box" INTEGER,
  "award" TEXT
);
INSERT INTO base_maid_talent ("id", "lv", "gold", "gift", "box", "award") VALUES (1, 0, 0, 0, 0, '');
INSERT INTO base_maid_talent ("id", "lv", "gold", "gift", "box", "award") VALUES (2, 1, 5, 5, 5, 'gold:100');
