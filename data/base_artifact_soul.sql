CREATE TABLE base_artifact_soul (
  "id" INTEGER PRIMARY KEY,
  "aid" INTEGER,
  "lv" INTEGER,
  "soul" INTEGER,
  "property_role" TEXT,
  "property_pet" TEXT,
  "sp" REAL,
  "cost" INTEGER
);
INSERT INTO base_artifact_soul ("id", "aid", "lv", "soul", "property_role", "property_pet", "sp", "cost") VALUES (9401, 1, 0, 100, '', '', 1, 20);
INSERT INTO base_artifact_soul ("id", "aid", "lv", "soul", "property_role", "property_pet", "sp", "cost") VALUES (9402, 1, 1, 200, '{"attack":20}', '', 1, 20);
INSERT INTO base_artifact_soul ("id", "aid", "lv", "soul", "property_role", "property_pet", "sp", "cost") VALUES (77001, 1, 2, 300, '{"attack":30}', '', 2, 20);
INSERT INTO base_artifact_soul ("id", "aid", "lv", "soul", "property_role", "property_pet", "sp", "cost") VALUES (77002, 2, 0, 100, '', '', 1, 20);
INSERT INTO base_artifact_soul ("id", "aid", "lv", "soul", "property_role", "property_pet", "sp", "cost") VALUES (77003, 2, 1, 200, '', '{"attack":10}', 1, 20);
