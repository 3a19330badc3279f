CREATE TABLE base_farm (
  "id" INTEGER PRIMARY KEY,
  "openLv" INTEGER,
  "money" TEXT
);
INSERT INTO base_farm ("id", "openLv", "money") VALUES (1, 1, 'gold:0');
INSERT INTO base_farm ("id", "openLv", "money") VALUES (2, 1, 'gold:0');
INSERT INTO base_farm ("id", "openLv", "money") VALUES (3, 10, 'gold:1000');
INSERT INTO base_farm ("id", "openLv", "money") VALUES (4, 20, 'gold:3000');
INSERT INTO base_farm ("id", "openLv", "money") VALUES (5, 30, 'gold:10000');
INSERT INTO base_farm ("id", "openLv", "money") VALUES (6, 40, 'gold:30000');
