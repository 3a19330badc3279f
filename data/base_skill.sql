CREATE TABLE base_skill (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "info" TEXT,
  "urlPic" TEXT,
  "type" INTEGER,
  "sort" INTEGER,
  "state" TEXT,
  "roleType" INTEGER,
  "priority" INTEGER,
  "property" TEXT,
  "property2" TEXT,
  "atk" REAL,
  "atkUp" REAL,
  "atk2" REAL,
  "cd" REAL,
  "anger" INTEGER,
  "hitRecover" REAL,
  "distanceAtk" REAL,
  "distance" REAL DEFAULT 0,
  "toDistance" INTEGER DEFAULT 0,
  "buffIds" TEXT
);
INSERT INTO base_skill ("id", "name", "info", "urlPic", "type", "sort", "state", "roleType", "priority", "property", "property2", "atk", "atkUp", "atk2", "cd", "anger", "hitRecover", "distanceAtk", "buffIds") VALUES (100, 'Attack', 'Attack', 'skill_100', 1, 0, 'Attack1', 0, 0, '', '', 1.0, 0.1, 0, 0, 10, 20, 1.5, '');
INSERT INTO base_skill ("id", "name", "info", "urlPic", "type", "sort", "state", "roleType", "priority", "property", "property2", "atk", "atkUp", "atk2", "cd", "anger", "hitRecover", "distanceAtk", "buffIds") VALUES (101, 'Slash', 'Slash', 'skill_101', 2, 1, 'Skill1', 0, 1, '', '', 1.0, 0.1, 0, 5, 10, 20, 1.5, '');
INSERT INTO base_skill ("id", "name", "info", "urlPic", "type", "sort", "state", "roleType", "priority", "property", "property2", "atk", "atkUp", "atk2", "cd", "anger", "hitRecover", "distanceAtk", "buffIds") VALUES (102, 'Whirl', 'Whirl', 'skill_102', 2, 2, 'Skill2', 0, 2, '', '', 1.0, 0.1, 0, 5, 10, 20, 1.5, '');
INSERT INTO base_skill ("id", "name", "info", "urlPic", "type", "sort", "state", "roleType", "priority", "property", "property2", "atk", "atkUp", "atk2", "cd", "anger", "hitRecover", "distanceAtk", "buffIds") VALUES (190, 'Wolf charge', 'The mount charges', 'skill_190', 2, 0, 'Mount', 1, 0, '', '', 1.0, 0.1, 0, 10, 0, 20, 1.5, '');
