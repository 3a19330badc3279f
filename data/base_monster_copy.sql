CREATE TABLE base_monster_copy (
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
  "ratio" TEXT,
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
INSERT INTO base_monster_copy ("id", "name", "chapterName", "conditionInfo", "type", "part", "pass", "nextPass", "isBoss", "cityID", "openLv", "fightAdvice", "fightID", "ratio", "starMission", "needAction", "expTeam", "expHero", "gold", "num", "awardShow", "scene", "info") VALUES (9601, 'Slime Den', 'Green Woods', '', 1, 1, 1, 0, 0, 1, 1, 100, 1011, '{"attack":1.2}', '', 0, 0, 0, 0, 1, '', 'Scene_Fight_1', '');
INSERT INTO base_monster_copy ("id", "name", "chapterName", "conditionInfo", "type", "part", "pass", "nextPass", "isBoss", "cityID", "openLv", "fightAdvice", "fightID", "ratio", "starMission", "needAction", "expTeam", "expHero", "gold", "num", "awardShow", "scene", "info") VALUES (9602, 'Wolf Hollow', 'Grey Hills', '', 1, 2, 1, 0, 0, 1, 1, 200, 0, '', '', 0, 0, 0, 0, 1, '', '', '');
INSERT INTO base_monster_copy ("id", "name", "chapterName", "conditionInfo", "type", "part", "pass", "nextPass", "isBoss", "cityID", "openLv", "fightAdvice", "fightID", "ratio", "starMission", "needAction", "expTeam", "expHero", "gold", "num", "awardShow", "scene", "info") VALUES (9603, 'Bat Roost', 'Green Woods', '', 2, 1, 2, 0, 0, 1, 1, 150, 0, '', '', 0, 0, 0, 0, 1, '', '', '');
INSERT INTO base_monster_copy ("id", "name", "chapterName", "conditionInfo", "type", "part", "pass", "nextPass", "isBoss", "cityID", "openLv", "fightAdvice", "fightID", "ratio", "starMission", "needAction", "expTeam", "expHero", "gold", "num", "awardShow", "scene", "info") VALUES (9701, 'Old Well', 'Prologue', '', 1, 0, 1, 0, 0, 1, 1, 100, 0, '', '', 0, 0, 0, 0, 1, '', '', '');
