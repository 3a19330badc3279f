CREATE TABLE base_skill_lvup (
  "id" INTEGER PRIMARY KEY,
  "lv" INTEGER,
  "skillCost" TEXT,
  "reviveOp" TEXT
);
