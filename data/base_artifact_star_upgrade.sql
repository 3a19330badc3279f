CREATE TABLE base_artifact_star_upgrade (
  "id" INTEGER PRIMARY KEY,
  "aid" INTEGER,
  "sort" INTEGER,
  "lv" INTEGER,
  "cost" TEXT,
  "property_role" TEXT,
  "property_hero" TEXT,
  "icon" INTEGER,
  "per" INTEGER,
  "luck" INTEGER
);
INSERT INTO base_artifact_star_upgrade ("id", "aid", "sort", "lv", "cost", "property_role", "property_hero", "icon", "per", "luck") VALUES (77001, 1, 1, 2, 'i_77001:1', '{"hp":50}', '', 1, 60, 10);
INSERT INTO base_artifact_star_upgrade ("id", "aid", "sort", "lv", "cost", "property_role", "property_hero", "icon", "per", "luck") VALUES (85001, 1, 2, 2, 'i_77001:1', '', '{"hp":30}', 1, 50, 10);
