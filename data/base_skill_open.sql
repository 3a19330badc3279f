CREATE TABLE base_skill_open (
  "id" INTEGER PRIMARY KEY,
  "sort" INTEGER,
  "type" INTEGER,
  "lv" INTEGER,
  "num" INTEGER
);
INSERT INTO base_skill_open ("id", "sort", "type", "lv", "num") VALUES (90001, 1, 0, 1, 1);
INSERT INTO base_skill_open ("id", "sort", "type", "lv", "num") VALUES (90002, 2, 0, 10, 1);
INSERT INTO base_skill_open ("id", "sort", "type", "lv", "num") VALUES (90003, 1, 1, 1, 1);
INSERT INTO base_skill_open ("id", "sort", "type", "lv", "num") VALUES (90004, 2, 1, 1, 1);
