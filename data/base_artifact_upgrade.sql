CREATE TABLE base_artifact_upgrade (
  "id" INTEGER PRIMARY KEY,
  "aid" INTEGER,
  "lv" INTEGER,
  "icon" TEXT,
  "cost" TEXT,
  "property_role" TEXT,
  "property_hero" TEXT
);
INSERT INTO base_artifact_upgrade ("id", "aid", "lv", "icon", "cost", "property_role", "property_hero") VALUES (77001, 1, 2, '1_2', 'i_77001:2', '{"hp":200}', '{"hp":100}');
INSERT INTO base_artifact_upgrade ("id", "aid", "lv", "icon", "cost", "property_role", "property_hero") VALUES (77002, 2, 2, '2_2', 'i_77002:5', '{"attack":40}', '{"attack":20}');
