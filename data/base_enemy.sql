CREATE TABLE base_enemy (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "carrer" INTEGER,
  "quality" INTEGER,
  "hp" REAL,
  "attack" REAL,
  "pDef" REAL,
  "mDef" REAL,
  "hpAdvanceRate" REAL,
  "attackAdvanceRate" REAL,
  "pDefAdvanceRate" REAL,
  "mDefAdvanceRate" REAL,
  "critRate" REAL,
  "hitRate" REAL,
  "missRate" REAL,
  "physical" REAL,
  "hitRecover" REAL,
  "hitRecoverT" REAL,
  "critDamageRate" REAL,
  "critReductionRate" REAL,
  "mov" REAL,
  "viewDis" REAL,
  "focusDis" REAL,
  "info" TEXT,
  "urlSwf" TEXT,
  "urlPic" TEXT,
  "status" INTEGER,
  "drawnRatio" INTEGER,
  "attacks" TEXT,
  "skill" TEXT
);
INSERT INTO base_enemy ("id", "name", "carrer", "quality", "hp", "attack", "pDef", "mDef", "hpAdvanceRate", "attackAdvanceRate", "pDefAdvanceRate", "mDefAdvanceRate", "critRate", "hitRate", "missRate", "physical", "hitRecover", "hitRecoverT", "critDamageRate", "critReductionRate", "mov", "viewDis", "focusDis", "info", "urlSwf", "urlPic", "status", "drawnRatio", "attacks", "skill") VALUES (3001, 'Woodcutter', 1, 1, 300, 30, 10, 10, 0.1, 0.1, 0.1, 0.1, 0.05, 0.9, 0.05, 0, 50, 1, 1.5, 0, 2, 8, 4, 'Woodcutter', 'enemy_3001', 'enemy_3001', 3, 1, '100', '101');
INSERT INTO base_enemy ("id", "name", "carrer", "quality", "hp", "attack", "pDef", "mDef", "hpAdvanceRate", "attackAdvanceRate", "pDefAdvanceRate", "mDefAdvanceRate", "critRate", "hitRate", "missRate", "physical", "hitRecover", "hitRecoverT", "critDamageRate", "critReductionRate", "mov", "viewDis", "focusDis", "info", "urlSwf", "urlPic", "status", "drawnRatio", "attacks", "skill") VALUES (3002, 'Soldier', 1, 2, 600, 60, 10, 10, 0.1, 0.1, 0.1, 0.1, 0.05, 0.9, 0.05, 0, 50, 1, 1.5, 0, 2, 8, 4, 'Soldier', 'enemy_3002', 'enemy_3002', 3, 1, '100', '101');
INSERT INTO base_enemy ("id", "name", "carrer", "quality", "hp", "attack", "pDef", "mDef", "hpAdvanceRate", "attackAdvanceRate", "pDefAdvanceRate", "mDefAdvanceRate", "critRate", "hitRate", "missRate", "physical", "hitRecover", "hitRecoverT", "critDamageRate", "critReductionRate", "mov", "viewDis", "focusDis", "info", "urlSwf", "urlPic", "status", "drawnRatio", "attacks", "skill") VALUES (82001, 'Mine guard', 1, 1, 300, 30, 10, 10, 0.1, 0.1, 0.1, 0.1, 0.05, 0.9, 0.05, 0, 50, 1, 1.5, 0, 2, 8, 4, 'Guards a tile of the gem mine', 'enemy_3001', 'enemy_3001', 3, 1, '100', '101');
INSERT INTO base_enemy ("id", "name", "carrer", "quality", "hp", "attack", "pDef", "mDef", "hpAdvanceRate", "attackAdvanceRate", "pDefAdvanceRate", "mDefAdvanceRate", "critRate", "hitRate", "missRate", "physical", "hitRecover", "hitRecoverT", "critDamageRate", "critReductionRate", "mov", "viewDis", "focusDis", "info", "urlSwf", "urlPic", "status", "drawnRatio", "attacks", "skill") VALUES (3003, 'Raging soldier', 1, 3, 600, 90, 10, 10, 0.1, 0.1, 0.1, 0.1, 0.05, 0.9, 0.05, 0, 50, 1, 1.5, 0, 2.5, 8, 4, 'The soldier, enraged at half health', 'enemy_3003', 'enemy_3003', 3, 1, '100', '101');
