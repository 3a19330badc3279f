CREATE TABLE base_copy (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "chapterName" TEXT,
  "conditionInfo" TEXT,
  "type" INTEGER,
  "part" INTEGER,
  "pass" INTEGER,
  "nextPass" INTEGER,
  "isBoss" INTEGER,
  "cityID" INTEGER,
  "openLv" INTEGER,
  "fightAdvice" INTEGER,
  "fightID" INTEGER,
  "starMission" TEXT,
  "needAction" INTEGER,
  "expTeam" REAL,
  "expHero" REAL,
  "gold" REAL,
  "num" INTEGER,
  "awardShow" TEXT,
  "scene" TEXT,
  "info" TEXT
);
INSERT INTO base_copy ("id", "name", "chapterName", "conditionInfo", "type", "part", "pass", "nextPass", "isBoss", "cityID", "openLv", "fightAdvice", "fightID", "starMission", "needAction", "expTeam", "expHero", "gold", "num", "awardShow", "scene", "info") VALUES (1011, 'Forest edge', 'Chapter 1', '', 1, 1, 1, 1012, 0, 1, 1, 100, 1011, '1#2#3', 6, 10, 10, 100, 10, 'i_1:100,i_9401:1', 'Scene_Fight_1', '');
INSERT INTO base_copy ("id", "name", "chapterName", "conditionInfo", "type", "part", "pass", "nextPass", "isBoss", "cityID", "openLv", "fightAdvice", "fightID", "starMission", "needAction", "expTeam", "expHero", "gold", "num", "awardShow", "scene", "info") VALUES (1012, 'Forest path', 'Chapter 1', '', 1, 1, 2, 0, 1, 1, 1, 200, 1012, '1#2#3', 6, 12, 12, 120, 10, 'i_1:120', 'Scene_Fight_1', '');
INSERT INTO base_copy ("id", "name", "chapterName", "conditionInfo", "type", "part", "pass", "nextPass", "isBoss", "cityID", "openLv", "fightAdvice", "fightID", "starMission", "needAction", "expTeam", "expHero", "gold", "num", "awardShow", "scene", "info") VALUES (9701, 'Old well', 'Prologue', '', 1, 0, 1, 0, 0, 1, 1, 100, 1011, '1#2#3', 6, 10, 10, 100, 10, 'i_1:100', 'Scene_Fight_1', '');
INSERT INTO base_copy ("id", "name", "chapterName", "conditionInfo", "type", "part", "pass", "nextPass", "isBoss", "cityID", "openLv", "fightAdvice", "fightID", "starMission", "needAction", "expTeam", "expHero", "gold", "num", "awardShow", "scene", "info") VALUES (81001, 'Forest den', 'Chapter 1', '', 3, 1, 1, 0, 1, 1, 1, 1500, 1012, '1#2#3', 12, 20, 20, 200, 3, 'i_1:200', 'Scene_Fight_1', '');
INSERT INTO base_copy ("id", "name", "chapterName", "conditionInfo", "type", "part", "pass", "nextPass", "isBoss", "cityID", "openLv", "fightAdvice", "fightID", "starMission", "needAction", "expTeam", "expHero", "gold", "num", "awardShow", "scene", "info") VALUES (1021, 'Hill road', 'Chapter 2', '', 1, 2, 1, 0, 0, 1, 15, 300, 1011, '1#2#3', 6, 14, 14, 140, 10, 'i_9401:1', 'Scene_Fight_1', '');
