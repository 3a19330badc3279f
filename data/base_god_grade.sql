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
INSERT INTO base_god_grade ("lv", "petLv", "isUpdate", "needGold", "upGradeItem", "failedMinAdd", "failedMaxAdd", "successChance", "heartPro", "bodyPro", "spritePro", "eyePro", "reviveOp") VALUES (3, 10, 1, 0, 'i_90001:5', 0.05, 0.1, 0.5, '{"attack":30}', '{"hp":150}', '{"pDef":15}', '{"mDef":15}', 'gold:1500');
INSERT INTO base_god_grade ("lv", "petLv", "isUpdate", "needGold", "upGradeItem", "failedMinAdd", "failedMaxAdd", "successChance", "heartPro", "bodyPro", "spritePro", "eyePro", "reviveOp") VALUES (4, 10, 0, 2000, '', 0, 0, 1, '{"attack":40}', '{"hp":200}', '{"pDef":20}', '{"mDef":20}', 'gold:2500');
INSERT INTO base_god_grade ("lv", "petLv", "isUpdate", "needGold", "upGradeItem", "failedMinAdd", "failedMaxAdd", "successChance", "heartPro", "bodyPro", "spritePro", "eyePro", "reviveOp") VALUES (5, 10, 1, 0, 'i_90001:20', 0.05, 0.1, 0.4, '{"attack":50}', '{"hp":250}', '{"pDef":25}', '{"mDef":25}', 'gold:3500');
INSERT INTO base_god_grade ("lv", "petLv", "isUpdate", "needGold", "upGradeItem", "failedMinAdd", "failedMaxAdd", "successChance", "heartPro", "bodyPro", "spritePro", "eyePro", "reviveOp") VALUES (6, 10, 0, 3000, '', 0, 0, 1, '{"attack":60}', '{"hp":300}', '{"pDef":30}', '{"mDef":30}', 'gold:5000');
