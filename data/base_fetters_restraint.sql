CREATE TABLE base_fetters_restraint (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "type" INTEGER,
  "type2" INTEGER,
  "prop" TEXT,
  "pid" TEXT,
  "info" TEXT
);
INSERT INTO base_fetters_restraint ("id", "name", "type", "type2", "prop", "pid", "info") VALUES (90001, 'Wolf over owl', 1, 1, '{"attack%":0.1}', '9502', 'Deals 10% more damage to Owl');
