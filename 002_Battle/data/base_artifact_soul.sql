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
INSERT INTO base_artifact_soul ("id", "aid", "lv", "soul", "property_role", "property_pet", "sp", "cost") VALUES (9401, 1, 0, 0, '', '', 0, 0);
INSERT INTO base_artifact_soul ("id", "aid", "lv", "soul", "property_role", "property_pet", "sp", "cost") VALUES (9402, 1, 1, 100, '{"attack":20}', '', 10, 100);
