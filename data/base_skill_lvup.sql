CREATE TABLE base_skill_lvup (
  "id" INTEGER PRIMARY KEY,
  "lv" INTEGER,
  "skillCost" TEXT,
  "reviveOp" TEXT
);
INSERT INTO base_skill_lvup ("id", "lv", "skillCost", "reviveOp") VALUES (90001, 2, '100,200', '');
INSERT INTO base_skill_lvup ("id", "lv", "skillCost", "reviveOp") VALUES (90002, 3, '200,400', '');
