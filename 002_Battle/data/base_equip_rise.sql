CREATE TABLE base_equip_rise (
  "lv" INTEGER PRIMARY KEY,
  "name" INTEGER,
  "quality" INTEGER,
  "strength" INTEGER,
  "max" INTEGER,
  "props" TEXT,
  "urlPic" TEXT,
  "gold" INTEGER
);
INSERT INTO base_equip_rise ("lv", "name", "quality", "strength", "max", "props", "urlPic", "gold") VALUES (0, 0, 1, 0, 20, '', '', 1000);
