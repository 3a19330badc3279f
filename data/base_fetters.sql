CREATE TABLE base_fetters (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "prop" TEXT,
  "prop_up" TEXT,
  "lvup" TEXT,
  "hero" TEXT
);
INSERT INTO base_fetters ("id", "name", "prop", "prop_up", "lvup", "hero") VALUES (1, 'Pack of the wilds', '{"attack%":0.05}', '{"attack%":0.01}', '2,3,4', '1001,9501,9502');
