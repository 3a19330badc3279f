CREATE TABLE base_skill_lvup (
  "id" INTEGER PRIMARY KEY,
  "lv" INTEGER,
  "skillCost" TEXT,
  "reviveOp" TEXT
);
INSERT INTO base_skill_lvup ("id", "lv", "skillCost", "reviveOp") VALUES (1, 1, '100,100', '');
INSERT INTO base_skill_lvup ("id", "lv", "skillCost", "reviveOp") VALUES (2, 2, '200,200', '');
