CREATE TABLE base_copyActivity (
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
  "info" TEXT,
  "param" TEXT
);
INSERT INTO base_copyActivity ("id", "name", "chapterName", "conditionInfo", "type", "part", "pass", "nextPass", "isBoss", "cityID", "openLv", "fightAdvice", "fightID", "starMission", "needAction", "expTeam", "expHero", "gold", "num", "awardShow", "scene", "info", "param") VALUES (3011, 'Goblin thief', 'Thieves', '', 1, 3, 1, 0, 0, 1, 1, 100, 1011, '1#2#3', 6, 10, 10, 100, 5, 'i_1:100', 'Scene_Fight_1', '', '');
INSERT INTO base_copyActivity ("id", "name", "chapterName", "conditionInfo", "type", "part", "pass", "nextPass", "isBoss", "cityID", "openLv", "fightAdvice", "fightID", "starMission", "needAction", "expTeam", "expHero", "gold", "num", "awardShow", "scene", "info", "param") VALUES (79001, 'Wild boar', 'Boars', '', 1, 4, 1, 0, 0, 1, 1, 100, 1011, '1#2#3', 6, 10, 10, 100, 5, 'i_1:100', 'Scene_Fight_1', 'Boar charge', '1001,9501');
INSERT INTO base_copyActivity ("id", "name", "chapterName", "conditionInfo", "type", "part", "pass", "nextPass", "isBoss", "cityID", "openLv", "fightAdvice", "fightID", "starMission", "needAction", "expTeam", "expHero", "gold", "num", "awardShow", "scene", "info", "param") VALUES (79002, 'Boar king', 'Boars', '', 1, 4, 2, 0, 0, 1, 1, 100, 1011, '1#2#3', 120, 10, 10, 100, 5, 'i_1:100', 'Scene_Fight_1', 'Boar king charge', '');
INSERT INTO base_copyActivity ("id", "name", "chapterName", "conditionInfo", "type", "part", "pass", "nextPass", "isBoss", "cityID", "openLv", "fightAdvice", "fightID", "starMission", "needAction", "expTeam", "expHero", "gold", "num", "awardShow", "scene", "info", "param") VALUES (84001, 'Boar meadow', 'Boars', '', 1, 4, 3, 84002, 0, 1, 1, 100, 1011, '1#2#3', 6, 10, 10, 100, 5, 'i_1:100', 'Scene_Fight_1', 'Boar meadow charge', '');
INSERT INTO base_copyActivity ("id", "name", "chapterName", "conditionInfo", "type", "part", "pass", "nextPass", "isBoss", "cityID", "openLv", "fightAdvice", "fightID", "starMission", "needAction", "expTeam", "expHero", "gold", "num", "awardShow", "scene", "info", "param") VALUES (84002, 'Boar den', 'Boars', '', 1, 4, 4, 0, 0, 1, 6, 100, 1011, '1#2#3', 6, 10, 10, 100, 5, 'i_1:100', 'Scene_Fight_1', 'Boar den charge', '');
