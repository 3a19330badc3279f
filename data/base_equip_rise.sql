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
INSERT INTO base_equip_rise ("lv", "name", "quality", "strength", "max", "props", "urlPic", "gold") VALUES (1, 1, 2, 0, 30, 'i_9401:2', '', 1000);
INSERT INTO base_equip_rise ("lv", "name", "quality", "strength", "max", "props", "urlPic", "gold") VALUES (2, 2, 3, 0, 40, 'i_9401:5', '', 2000);
INSERT INTO base_equip_rise ("lv", "name", "quality", "strength", "max", "props", "urlPic", "gold") VALUES (3, 3, 4, 0, 50, '', '', 3000);
