CREATE TABLE base_equip_master (
  "id" INTEGER PRIMARY KEY,
  "type" INTEGER,
  "career" INTEGER,
  "quality" INTEGER,
  "property" TEXT,
  "level" INTEGER,
  "minLevel" INTEGER,
  "maxLevel" INTEGER,
  "prevId" INTEGER
);
INSERT INTO base_equip_master ("id", "type", "career", "quality", "property", "level", "minLevel", "maxLevel", "prevId") VALUES (75001, 0, 0, 1, '{"hp":50}', 1, 10, 19, 0);
INSERT INTO base_equip_master ("id", "type", "career", "quality", "property", "level", "minLevel", "maxLevel", "prevId") VALUES (75002, 0, 0, 1, '{"hp":120}', 2, 20, 29, 75001);
INSERT INTO base_equip_master ("id", "type", "career", "quality", "property", "level", "minLevel", "maxLevel", "prevId") VALUES (75003, 1, 0, 1, '{"attack":10}', 1, 2, 3, 0);
INSERT INTO base_equip_master ("id", "type", "career", "quality", "property", "level", "minLevel", "maxLevel", "prevId") VALUES (75004, 1, 0, 1, '{"attack":25}', 2, 4, 5, 75003);
