CREATE TABLE base_artifact_spec (
  "id" INTEGER PRIMARY KEY,
  "type" INTEGER,
  "open" TEXT,
  "param" TEXT,
  "spec_role" TEXT,
  "spec_pet" TEXT,
  "tipType" INTEGER
);
INSERT INTO base_artifact_spec ("id", "type", "open", "param", "spec_role", "spec_pet", "tipType") VALUES (1, 1, 'Lit by the star before it', '', '{"hp":50}', '', 0);
INSERT INTO base_artifact_spec ("id", "type", "open", "param", "spec_role", "spec_pet", "tipType") VALUES (2, 1, 'Lit by the star before it', '', '{"pDef":6}', '', 0);
INSERT INTO base_artifact_spec ("id", "type", "open", "param", "spec_role", "spec_pet", "tipType") VALUES (3, 1, 'Lit by the star before it', '', '{"hp":60}', '', 0);
INSERT INTO base_artifact_spec ("id", "type", "open", "param", "spec_role", "spec_pet", "tipType") VALUES (4, 1, 'Lit by the star before it', '', '{"attack":10}', '', 0);
INSERT INTO base_artifact_spec ("id", "type", "open", "param", "spec_role", "spec_pet", "tipType") VALUES (5, 1, 'Lit by the star before it', '', '{"pDef":8}', '', 0);
INSERT INTO base_artifact_spec ("id", "type", "open", "param", "spec_role", "spec_pet", "tipType") VALUES (6, 1, 'Lit by the star before it', '', '{"hp":80}', '', 0);
INSERT INTO base_artifact_spec ("id", "type", "open", "param", "spec_role", "spec_pet", "tipType") VALUES (7, 1, 'Lit by the star before it', '', '{"attack":12}', '', 0);
INSERT INTO base_artifact_spec ("id", "type", "open", "param", "spec_role", "spec_pet", "tipType") VALUES (8, 1, 'Lit by the star before it', '', '{"hp":100}', '', 0);
INSERT INTO base_artifact_spec ("id", "type", "open", "param", "spec_role", "spec_pet", "tipType") VALUES (9, 1, 'Lit by the star before it', '', '', '{"attack":8}', 0);
INSERT INTO base_artifact_spec ("id", "type", "open", "param", "spec_role", "spec_pet", "tipType") VALUES (10, 1, 'Lit by the star before it', '', '', '{"mDef":6}', 0);
INSERT INTO base_artifact_spec ("id", "type", "open", "param", "spec_role", "spec_pet", "tipType") VALUES (11, 1, 'Lit by the star before it', '', '', '{"attack":10}', 0);
INSERT INTO base_artifact_spec ("id", "type", "open", "param", "spec_role", "spec_pet", "tipType") VALUES (12, 1, 'Lit by the star before it', '', '', '{"hp":60}', 0);
INSERT INTO base_artifact_spec ("id", "type", "open", "param", "spec_role", "spec_pet", "tipType") VALUES (13, 1, 'Lit by the star before it', '', '', '{"mDef":8}', 0);
INSERT INTO base_artifact_spec ("id", "type", "open", "param", "spec_role", "spec_pet", "tipType") VALUES (14, 1, 'Lit by the star before it', '', '', '{"attack":12}', 0);
INSERT INTO base_artifact_spec ("id", "type", "open", "param", "spec_role", "spec_pet", "tipType") VALUES (15, 1, 'Lit by the star before it', '', '', '{"hp":80}', 0);
INSERT INTO base_artifact_spec ("id", "type", "open", "param", "spec_role", "spec_pet", "tipType") VALUES (16, 1, 'Lit by the star before it', '', '', '{"attack":15}', 0);
