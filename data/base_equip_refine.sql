CREATE TABLE base_equip_refine (
  "id" INTEGER PRIMARY KEY,
  "quality" INTEGER,
  "rank" INTEGER,
  "exp" INTEGER,
  "exp2" INTEGER,
  "coe" TEXT,
  "prob" REAL,
  "coin" INTEGER
);
INSERT INTO base_equip_refine ("id", "quality", "rank", "exp", "exp2", "coe", "prob", "coin") VALUES (9401, 1, 0, 100, 0, '0|0.02|0.04|0.06|0.08', 0.5, 500);
INSERT INTO base_equip_refine ("id", "quality", "rank", "exp", "exp2", "coe", "prob", "coin") VALUES (9402, 1, 1, 200, 0, '0.1|0.12|0.14|0.16|0.18', 0.4, 1000);
INSERT INTO base_equip_refine ("id", "quality", "rank", "exp", "exp2", "coe", "prob", "coin") VALUES (9801, 2, 0, 100, 0, '0|0.02|0.04|0.06|0.08', 0.5, 500);
INSERT INTO base_equip_refine ("id", "quality", "rank", "exp", "exp2", "coe", "prob", "coin") VALUES (75001, 1, 2, 300, 0, '0.2|0.22|0.24|0.26|0.28', 0.3, 40);
INSERT INTO base_equip_refine ("id", "quality", "rank", "exp", "exp2", "coe", "prob", "coin") VALUES (75002, 1, 3, 400, 0, '0.3|0.32|0.34|0.36|0.38', 0.2, 2000);
