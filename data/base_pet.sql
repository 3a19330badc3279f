CREATE TABLE base_pet (
  "id" INTEGER PRIMARY KEY,
  "quality" INTEGER,
  "career" INTEGER,
  "name" TEXT,
  "lead" INTEGER,
  "hp" REAL,
  "attack" REAL,
  "pDef" REAL,
  "mDef" REAL,
  "hpAdvanceRate" REAL,
  "attackAdvanceRate" REAL,
  "pDefAdvanceRate" REAL,
  "mDefAdvanceRate" REAL,
  "hitRate" REAL,
  "missRate" REAL,
  "critRate" REAL,
  "physical" REAL,
  "hitRecover" REAL,
  "hitRecoverT" REAL,
  "critDamageRate" REAL,
  "critReductionRate" REAL,
  "drawnRatio" REAL,
  "skill" TEXT,
  "attacks" TEXT,
  "mov" REAL,
  "viewDis" REAL,
  "focusDis" REAL,
  "need" INTEGER,
  "ai" INTEGER,
  "info" TEXT,
  "urlPic" TEXT,
  "urlSwf" TEXT,
  "status" INTEGER,
  "card" INTEGER,
  "type" INTEGER,
  "source" TEXT,
  "sourceJump" TEXT,
  "sortId" INTEGER,
  "fettersid" TEXT,
  "restraintid" TEXT,
  "runeChane" TEXT,
  "isshow" INTEGER,
  "p_id" INTEGER,
  "star" INTEGER
);
INSERT INTO base_pet ("id", "quality", "career", "name", "lead", "hp", "attack", "pDef", "mDef", "hpAdvanceRate", "attackAdvanceRate", "pDefAdvanceRate", "mDefAdvanceRate", "hitRate", "missRate", "critRate", "physical", "hitRecover", "hitRecoverT", "critDamageRate", "critReductionRate", "drawnRatio", "skill", "attacks", "mov", "viewDis", "focusDis", "need", "ai", "info", "urlPic", "urlSwf", "status", "card", "type", "source", "sourceJump", "sortId", "fettersid", "restraintid", "runeChane", "isshow", "p_id", "star") VALUES (1001, 3, 1, 'Knight', 1, 1000, 100, 50, 50, 0.1, 0.1, 0.1, 0.1, 0.9, 0.05, 0.1, 0, 100, 1, 1.5, 0, 1, '101,102', '100', 3, 10, 5, 0, 1, 'Knight', 'pet_1001', 'role_1001', 1, 0, 1, '', '', 1001, '1', NULL, '', 1, 1001, 1);
INSERT INTO base_pet ("id", "quality", "career", "name", "lead", "hp", "attack", "pDef", "mDef", "hpAdvanceRate", "attackAdvanceRate", "pDefAdvanceRate", "mDefAdvanceRate", "hitRate", "missRate", "critRate", "physical", "hitRecover", "hitRecoverT", "critDamageRate", "critReductionRate", "drawnRatio", "skill", "attacks", "mov", "viewDis", "focusDis", "need", "ai", "info", "urlPic", "urlSwf", "status", "card", "type", "source", "sourceJump", "sortId", "fettersid", "restraintid", "runeChane", "isshow", "p_id", "star") VALUES (1002, 3, 2, 'Archer', 1, 1000, 100, 50, 50, 0.1, 0.1, 0.1, 0.1, 0.9, 0.05, 0.1, 0, 100, 1, 1.5, 0, 1, '101,102', '100', 3, 10, 5, 0, 1, 'Archer', 'pet_1002', 'role_1002', 1, 0, 1, '', '', 1002, '1', NULL, '', 1, 1002, 1);
INSERT INTO base_pet ("id", "quality", "career", "name", "lead", "hp", "attack", "pDef", "mDef", "hpAdvanceRate", "attackAdvanceRate", "pDefAdvanceRate", "mDefAdvanceRate", "hitRate", "missRate", "critRate", "physical", "hitRecover", "hitRecoverT", "critDamageRate", "critReductionRate", "drawnRatio", "skill", "attacks", "mov", "viewDis", "focusDis", "need", "ai", "info", "urlPic", "urlSwf", "status", "card", "type", "source", "sourceJump", "sortId", "fettersid", "restraintid", "runeChane", "isshow", "p_id", "star") VALUES (1003, 3, 3, 'Mage', 1, 1000, 100, 50, 50, 0.1, 0.1, 0.1, 0.1, 0.9, 0.05, 0.1, 0, 100, 1, 1.5, 0, 1, '101,102', '100', 3, 10, 5, 0, 1, 'Mage', 'pet_1003', 'role_1003', 1, 0, 1, '', '', 1003, '1', NULL, '', 1, 1003, 1);
INSERT INTO base_pet ("id", "quality", "career", "name", "lead", "hp", "attack", "pDef", "mDef", "hpAdvanceRate", "attackAdvanceRate", "pDefAdvanceRate", "mDefAdvanceRate", "hitRate", "missRate", "critRate", "physical", "hitRecover", "hitRecoverT", "critDamageRate", "critReductionRate", "drawnRatio", "skill", "attacks", "mov", "viewDis", "focusDis", "need", "ai", "info", "urlPic", "urlSwf", "status", "card", "type", "source", "sourceJump", "sortId", "fettersid", "restraintid", "runeChane", "isshow", "p_id", "star") VALUES (2001, 2, 1, 'Fox', 0, 1000, 100, 50, 50, 0.1, 0.1, 0.1, 0.1, 0.9, 0.05, 0.1, 0, 100, 1, 1.5, 0, 1, '101,102', '100', 3, 10, 5, 20, 1, 'Fox', 'pet_2001', 'role_2001', 1, 0, 1, '', '', 2001, '1', NULL, '0,0.1,0.2,0.3,0,0.1', 1, 2001, 1);
INSERT INTO base_pet ("id", "quality", "career", "name", "lead", "hp", "attack", "pDef", "mDef", "hpAdvanceRate", "attackAdvanceRate", "pDefAdvanceRate", "mDefAdvanceRate", "hitRate", "missRate", "critRate", "physical", "hitRecover", "hitRecoverT", "critDamageRate", "critReductionRate", "drawnRatio", "skill", "attacks", "mov", "viewDis", "focusDis", "need", "ai", "info", "urlPic", "urlSwf", "status", "card", "type", "source", "sourceJump", "sortId", "fettersid", "restraintid", "runeChane", "isshow", "p_id", "star") VALUES (9501, 2, 2, 'Wolf', 0, 1000, 100, 50, 50, 0.1, 0.1, 0.1, 0.1, 0.9, 0.05, 0.1, 0, 100, 1, 1.5, 0, 1, '101,102', '100', 3, 10, 5, 20, 1, 'Wolf', 'pet_9501', 'role_9501', 1, 0, 1, '', '', 9501, '1', '90001', '0,0.1,0.2,0.3,0,0.1', 1, 9501, 1);
INSERT INTO base_pet ("id", "quality", "career", "name", "lead", "hp", "attack", "pDef", "mDef", "hpAdvanceRate", "attackAdvanceRate", "pDefAdvanceRate", "mDefAdvanceRate", "hitRate", "missRate", "critRate", "physical", "hitRecover", "hitRecoverT", "critDamageRate", "critReductionRate", "drawnRatio", "skill", "attacks", "mov", "viewDis", "focusDis", "need", "ai", "info", "urlPic", "urlSwf", "status", "card", "type", "source", "sourceJump", "sortId", "fettersid", "restraintid", "runeChane", "isshow", "p_id", "star") VALUES (9502, 2, 3, 'Owl', 0, 1000, 100, 50, 50, 0.1, 0.1, 0.1, 0.1, 0.9, 0.05, 0.1, 0, 100, 1, 1.5, 0, 1, '101,102', '100', 3, 10, 5, 20, 1, 'Owl', 'pet_9502', 'role_9502', 1, 0, 1, '', '', 9502, '1', NULL, '0,0.1,0.2,0.3,0,0.1', 1, 9502, 1);
INSERT INTO base_pet ("id", "quality", "career", "name", "lead", "hp", "attack", "pDef", "mDef", "hpAdvanceRate", "attackAdvanceRate", "pDefAdvanceRate", "mDefAdvanceRate", "hitRate", "missRate", "critRate", "physical", "hitRecover", "hitRecoverT", "critDamageRate", "critReductionRate", "drawnRatio", "skill", "attacks", "mov", "viewDis", "focusDis", "need", "ai", "info", "urlPic", "urlSwf", "status", "card", "type", "source", "sourceJump", "sortId", "fettersid", "restraintid", "runeChane", "isshow", "p_id", "star") VALUES (75001, 3, 1, 'Bear', 0, 8000, 800, 300, 300, 0.1, 0.1, 0.1, 0.1, 0.9, 0.05, 0.1, 0, 100, 1, 1.5, 0, 1, '101,102', '100', 3, 10, 5, 20, 1, 'Bear', 'pet_75001', 'role_75001', 1, 0, 1, '', '', 75001, '1', NULL, '0,0.1,0.2,0.3,0,0.1', 1, 75001, 1);
