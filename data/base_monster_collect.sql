CREATE TABLE base_monster_collect (
  "lv" INTEGER PRIMARY KEY,
  "maxNum" INTEGER,
  "time" INTEGER
);
INSERT INTO base_monster_collect ("lv", "maxNum", "time") VALUES (1, 5, 1800);
