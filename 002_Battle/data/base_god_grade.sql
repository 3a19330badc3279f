CREATE TABLE base_god_grade (
  "lv" INTEGER PRIMARY KEY,
  "petLv" INTEGER,
  "isUpdate" INTEGER,
  "needGold" INTEGER,
  "upGradeItem" TEXT,
  "failedMinAdd" REAL,
  "failedMaxAdd" REAL,
  "successChance" REAL,
  "heartPro" TEXT,
  "bodyPro" TEXT,
  "spritePro" TEXT,
  "eyePro" TEXT,
  "reviveOp" TEXT
);
INSERT INTO base_god_grade ("lv", "petLv", "isUpdate", "needGold", "upGradeItem", "failedMinAdd", "failedMaxAdd", "successChance", "heartPro", "bodyPro", "spritePro", "eyePro", "reviveOp") VALUES (0, 0, 0, 0, '', 0, 0, 1, '', '', '', '', '');
INSERT INTO base_god_grade ("lv", "petLv", "isUpdate", "needGold", "upGradeItem", "failedMinAdd", "failedMaxAdd", "successChance", "heartPro", "bodyPro", "spritePro", "eyePro", "reviveOp") VALUES (1, 10, 0, 1000, '', 0.01, 0.05, 0.5, '{"attack":10}', '{"hp":50}', '{"pDef":5}', '{"mDef":5}', 'gold:500');
INSERT INTO base_god_grade ("lv", "petLv", "isUpdate", "needGold", "upGradeItem", "failedMinAdd", "failedMaxAdd", "successChance", "heartPro", "bodyPro", "spritePro", "eyePro", "reviveOp") VALUES (2, 10, 0, 1500, '', 0, 0, 1, '{"attack":20}', '{"hp":100}', '{"pDef":10}', '{"mDef":10}', 'gold:1000');
