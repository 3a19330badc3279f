CREATE TABLE base_science_person_lv (
  "id" INTEGER PRIMARY KEY,
  "lv" INTEGER,
  "guildLv" INTEGER,
  "cost" TEXT,
  "property" TEXT,
  "propertyRate" TEXT
);
INSERT INTO base_science_person_lv ("id", "lv", "guildLv", "cost", "property", "propertyRate") VALUES (93010, 0, 1, '', '', '');
INSERT INTO base_science_person_lv ("id", "lv", "guildLv", "cost", "property", "propertyRate") VALUES (93011, 1, 1, 'gold:1000,strength:50', '{"0":{"hp":100},"1":{"attack":10},"2":{"pDef":5}}', '');
INSERT INTO base_science_person_lv ("id", "lv", "guildLv", "cost", "property", "propertyRate") VALUES (93012, 2, 1, 'gold:2000,strength:500', '{"0":{"hp":200},"1":{"attack":20},"2":{"pDef":10}}', '');
INSERT INTO base_science_person_lv ("id", "lv", "guildLv", "cost", "property", "propertyRate") VALUES (93013, 3, 5, 'gold:4000,strength:1000', '{"0":{"hp":300},"1":{"attack":30},"2":{"pDef":15}}', '');
