CREATE TABLE base_exp (
  "id" INTEGER PRIMARY KEY,
  "lv" INTEGER,
  "exp" INTEGER,
  "exp2" INTEGER,
  "pexp" INTEGER,
  "pexp2" INTEGER,
  "fexp" INTEGER,
  "fexp2" INTEGER,
  "addAction" INTEGER,
  "reviveOp" TEXT
);
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (1, 1, 100, 80, 10, 8, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (2, 2, 200, 160, 20, 16, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (3, 3, 300, 240, 30, 24, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (4, 4, 400, 320, 40, 32, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (5, 5, 500, 400, 50, 40, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (6, 6, 600, 480, 60, 48, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (7, 7, 700, 560, 70, 56, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (8, 8, 800, 640, 80, 64, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (9, 9, 900, 720, 90, 72, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (10, 10, 1000, 800, 100, 80, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (11, 11, 1100, 880, 110, 88, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (12, 12, 1200, 960, 120, 96, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (13, 13, 1300, 1040, 130, 104, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (14, 14, 1400, 1120, 140, 112, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (15, 15, 1500, 1200, 150, 120, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (16, 16, 1600, 1280, 160, 128, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (17, 17, 1700, 1360, 170, 136, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (18, 18, 1800, 1440, 180, 144, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (19, 19, 1900, 1520, 190, 152, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (20, 20, 2000, 1600, 200, 160, 0, 0, 5, '10');
