CREATE TABLE base_chest (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "appear" INTEGER,
  "small" INTEGER,
  "middle" INTEGER,
  "monster" INTEGER,
  "integral" INTEGER,
  "saward" TEXT,
  "maward" TEXT,
  "monsterAward" TEXT,
  "fight" TEXT
);
