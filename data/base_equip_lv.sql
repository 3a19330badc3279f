CREATE TABLE base_equip_lv (
  "id" INTEGER PRIMARY KEY,
  "quality" INTEGER,
  "coin" INTEGER,
  "stone" INTEGER,
  "coe" REAL,
  "levelDown" INTEGER,
  "levelMax" INTEGER,
  "slot" INTEGER
);
INSERT INTO base_equip_lv ("id", "quality", "coin", "stone", "coe", "levelDown", "levelMax", "slot") VALUES (1, 1, 100, 0, 1, 0, 20, 1);
INSERT INTO base_equip_lv ("id", "quality", "coin", "stone", "coe", "levelDown", "levelMax", "slot") VALUES (2, 2, 200, 0, 1.2, 0, 30, 2);
