CREATE TABLE base_rune (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "quality" INTEGER,
  "lv" INTEGER,
  "type" INTEGER,
  "property" TEXT,
  "info" TEXT,
  "urlPic" TEXT,
  "isBox" INTEGER,
  "compose" TEXT,
  "reviveCost" REAL
);
INSERT INTO base_rune ("id", "name", "quality", "lv", "type", "property", "info", "urlPic", "isBox", "compose", "reviveCost") VALUES (3001, 'Heart rune', 2, 1, 1, '{"hp":50}', 'Heart rune', 'rune_3001', 0, '', 5);
INSERT INTO base_rune ("id", "name", "quality", "lv", "type", "property", "info", "urlPic", "isBox", "compose", "reviveCost") VALUES (3002, 'Body rune', 2, 1, 2, '{"pDef":10}', 'Body rune', 'rune_3002', 0, '', 5);
INSERT INTO base_rune ("id", "name", "quality", "lv", "type", "property", "info", "urlPic", "isBox", "compose", "reviveCost") VALUES (3003, 'Spirit rune', 2, 1, 3, '{"mDef":10}', 'Spirit rune', 'rune_3003', 0, '', 5);
INSERT INTO base_rune ("id", "name", "quality", "lv", "type", "property", "info", "urlPic", "isBox", "compose", "reviveCost") VALUES (3004, 'Eye rune', 2, 1, 4, '{"hitRate":0.01}', 'Eye rune', 'rune_3004', 0, '', 5);
INSERT INTO base_rune ("id", "name", "quality", "lv", "type", "property", "info", "urlPic", "isBox", "compose", "reviveCost") VALUES (3005, 'Wing rune', 2, 1, 5, '{"attack":20}', 'Wing rune', 'rune_3005', 0, '', 5);
INSERT INTO base_rune ("id", "name", "quality", "lv", "type", "property", "info", "urlPic", "isBox", "compose", "reviveCost") VALUES (3006, 'Soul rune', 2, 1, 6, '{"critRate":0.01}', 'Soul rune', 'rune_3006', 0, '', 5);
