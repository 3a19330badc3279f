CREATE TABLE base_monster_group (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "chapter" INTEGER,
  "type" INTEGER,
  "lv" INTEGER,
  "istop" INTEGER,
  "monster" TEXT,
  "proRole" TEXT,
  "proPet" TEXT
);
INSERT INTO base_monster_group ("id", "name", "chapter", "type", "lv", "istop", "monster", "proRole", "proPet") VALUES (9601, 'Woodland Pair', 1, 1, 1, 0, 'mo_9601:2,mo_9602:1', '{"attack":10}', '');
INSERT INTO base_monster_group ("id", "name", "chapter", "type", "lv", "istop", "monster", "proRole", "proPet") VALUES (9602, 'Woodland Pair', 1, 1, 2, 1, 'mo_9601:4,mo_9602:2', '{"attack":20}', '');
INSERT INTO base_monster_group ("id", "name", "chapter", "type", "lv", "istop", "monster", "proRole", "proPet") VALUES (9603, 'Wolf Pack', 1, 2, 1, 1, 'mo_9603:5', '{"hp":50}', '');
INSERT INTO base_monster_group ("id", "name", "chapter", "type", "lv", "istop", "monster", "proRole", "proPet") VALUES (9604, 'Hill Wolves', 2, 1, 1, 1, 'mo_9604:3', '{"hp":80}', '');
