CREATE TABLE base_equip (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "quality" INTEGER,
  "strength" INTEGER,
  "career" INTEGER,
  "showType" TEXT,
  "type" INTEGER,
  "property" TEXT,
  "propertyUp" TEXT,
  "info" TEXT,
  "urlPic" TEXT,
  "isBox" INTEGER,
  "compose" TEXT,
  "grade" INTEGER,
  "exp" INTEGER
);
INSERT INTO base_equip ("id", "name", "quality", "strength", "career", "showType", "type", "property", "propertyUp", "info", "urlPic", "isBox", "compose", "grade", "exp") VALUES (5101, 'Iron sword', 1, 0, 1, '', 2, '{"attack":20}', '{"attack":2}', 'An iron sword', 'equip_5101', 0, '', 1, 10);
INSERT INTO base_equip ("id", "name", "quality", "strength", "career", "showType", "type", "property", "propertyUp", "info", "urlPic", "isBox", "compose", "grade", "exp") VALUES (5102, 'Oak shield', 2, 0, 1, '', 1, '{"pDef":15}', '{"pDef":2}', 'An oak shield', 'equip_5102', 0, '', 1, 20);
INSERT INTO base_equip ("id", "name", "quality", "strength", "career", "showType", "type", "property", "propertyUp", "info", "urlPic", "isBox", "compose", "grade", "exp") VALUES (9401, 'Cloth robe', 1, 0, 1, '', 3, '{"hp":40}', '{"hp":4}', 'A plain cloth robe', 'equip_9401', 0, '', 1, 10);
INSERT INTO base_equip ("id", "name", "quality", "strength", "career", "showType", "type", "property", "propertyUp", "info", "urlPic", "isBox", "compose", "grade", "exp") VALUES (9402, 'Iron shield', 3, 0, 1, '', 1, '{"pDef":30}', '{"pDef":3}', 'A shield of iron', 'equip_9402', 0, '', 2, 30);
INSERT INTO base_equip ("id", "name", "quality", "strength", "career", "showType", "type", "property", "propertyUp", "info", "urlPic", "isBox", "compose", "grade", "exp") VALUES (9403, 'Silk robe', 4, 0, 1, '', 3, '{"hp":90}', '{"hp":8}', 'A robe of silk', 'equip_9403', 0, '', 3, 40);
INSERT INTO base_equip ("id", "name", "quality", "strength", "career", "showType", "type", "property", "propertyUp", "info", "urlPic", "isBox", "compose", "grade", "exp") VALUES (9404, 'Leather boots', 1, 0, 1, '', 4, '{"hp":30}', '{"hp":3}', 'Boots of soft leather', 'equip_9404', 0, '', 1, 10);
INSERT INTO base_equip ("id", "name", "quality", "strength", "career", "showType", "type", "property", "propertyUp", "info", "urlPic", "isBox", "compose", "grade", "exp") VALUES (89002, 'Dragon blade', 5, 0, 1, '', 2, '{"attack":120}', '{"attack":12}', 'A blade forged from dragon shards', 'equip_89002', 0, '', 4, 60);
INSERT INTO base_equip ("id", "name", "quality", "strength", "career", "showType", "type", "property", "propertyUp", "info", "urlPic", "isBox", "compose", "grade", "exp") VALUES (95001, 'Wind boots', 3, 0, 1, '', 4, '{"hp":300}', '{"hp":20}', 'Boots sewn from wind shards', 'equip_95001', 0, 'i_95002:10', 2, 30);
