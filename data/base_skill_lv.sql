CREATE TABLE base_skill_lv (
  "id" INTEGER PRIMARY KEY,
  "sort" INTEGER,
  "lv" INTEGER,
  "roleLv" INTEGER
);
INSERT INTO base_skill_lv ("id", "sort", "lv", "roleLv") VALUES (90001, 1, 1, 1);
INSERT INTO base_skill_lv ("id", "sort", "lv", "roleLv") VALUES (90002, 2, 1, 10);
INSERT INTO base_skill_lv ("id", "sort", "lv", "roleLv") VALUES (100001, 1, 2, 10);
INSERT INTO base_skill_lv ("id", "sort", "lv", "roleLv") VALUES (100002, 2, 2, 15);
