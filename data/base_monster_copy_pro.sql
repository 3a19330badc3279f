CREATE TABLE base_monster_copy_pro (
  "id" INTEGER PRIMARY KEY,
  "chapter" INTEGER,
  "groupNum" INTEGER,
  "maxNum" INTEGER,
  "openRaids" TEXT,
  "property" TEXT
);
INSERT INTO base_monster_copy_pro ("id", "chapter", "groupNum", "maxNum", "openRaids", "property") VALUES (9601, 1, 1, 2, '1', '{"attack":0.05}');
