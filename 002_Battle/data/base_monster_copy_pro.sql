CREATE TABLE base_monster_copy_pro (
  "id" INTEGER PRIMARY KEY,
  "chapter" INTEGER,
  "groupNum" INTEGER,
  "maxNum" INTEGER,
  "openRaids" TEXT,
  "property" TEXT
);
