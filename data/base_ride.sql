CREATE TABLE base_ride (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "groupId" INTEGER,
  "quality" INTEGER,
  "lvMax" INTEGER,
  "exId" INTEGER,
  "nextId" INTEGER,
  "skillId" INTEGER,
  "property" TEXT,
  "propertyUp" TEXT,
  "shopId" INTEGER,
  "achvId" INTEGER,
  "activityId" INTEGER,
  "info" TEXT,
  "urlPic" TEXT,
  "urlSwf" TEXT,
  "coin" REAL,
  "stone" INTEGER,
  "showMan" INTEGER,
  "sound" TEXT,
  "vip" INTEGER,
  "signId" INTEGER,
  "firstRecharge" INTEGER,
  "tower" INTEGER,
  "food" REAL,
  "isPokedex" INTEGER,
  "price" TEXT,
  "isHatch" INTEGER
);
INSERT INTO base_ride ("id", "name", "groupId", "quality", "lvMax", "exId", "nextId", "skillId", "property", "propertyUp", "shopId", "achvId", "activityId", "info", "urlPic", "urlSwf", "coin", "stone", "showMan", "sound", "vip", "signId", "firstRecharge", "tower", "food", "isPokedex", "price", "isHatch") VALUES (101, 'Grey wolf', 1, 1, 10, 0, 102, 190, '{"hp":100}', '{"hp":10}', 0, 0, 0, 'A wolf', 'ride_101', 'ride_101', 1.0, 1, 0, '', 0, 0, 0, 0, 0, 0, 'spar:100', 0);
INSERT INTO base_ride ("id", "name", "groupId", "quality", "lvMax", "exId", "nextId", "skillId", "property", "propertyUp", "shopId", "achvId", "activityId", "info", "urlPic", "urlSwf", "coin", "stone", "showMan", "sound", "vip", "signId", "firstRecharge", "tower", "food", "isPokedex", "price", "isHatch") VALUES (102, 'Storm wolf', 1, 2, 20, 101, 0, 190, '{"hp":300}', '{"hp":20}', 0, 0, 0, 'A storm wolf', 'ride_102', 'ride_102', 2, 2, 0, '', 0, 0, 0, 0, 0, 0, 'spar:300', 0);
INSERT INTO base_ride ("id", "name", "groupId", "quality", "lvMax", "exId", "nextId", "skillId", "property", "propertyUp", "shopId", "achvId", "activityId", "info", "urlPic", "urlSwf", "coin", "stone", "showMan", "sound", "vip", "signId", "firstRecharge", "tower", "food", "isPokedex", "price", "isHatch") VALUES (201, 'Red fox', 2, 2, 1, 0, 202, 101, '{"hp":150}', '{"hp":15}', 0, 0, 0, 'A red fox', 'ride_201', 'ride_201', 1.0, 1, 0, '', -1, -1, -1, -1, 0, 0, 'spar:150', 0);
INSERT INTO base_ride ("id", "name", "groupId", "quality", "lvMax", "exId", "nextId", "skillId", "property", "propertyUp", "shopId", "achvId", "activityId", "info", "urlPic", "urlSwf", "coin", "stone", "showMan", "sound", "vip", "signId", "firstRecharge", "tower", "food", "isPokedex", "price", "isHatch") VALUES (202, 'Fire fox', 2, 3, 10, 201, 0, 101, '{"hp":400}', '{"hp":30}', 0, 0, 0, 'A fire fox', 'ride_202', 'ride_202', 1.0, 2, 0, '', -1, -1, -1, -1, 0, 0, 'spar:400', 0);
INSERT INTO base_ride ("id", "name", "groupId", "quality", "lvMax", "exId", "nextId", "skillId", "property", "propertyUp", "shopId", "achvId", "activityId", "info", "urlPic", "urlSwf", "coin", "stone", "showMan", "sound", "vip", "signId", "firstRecharge", "tower", "food", "isPokedex", "price", "isHatch") VALUES (301, 'Sand cat', 3, 2, 10, 0, 0, 101, '{"attack":20}', '{"attack":2}', 0, 0, 0, 'A sand cat', 'ride_301', 'ride_301', 1.0, 1, 0, '', -1, -1, -1, -1, 0, 0, 'spar:150', 0);
INSERT INTO base_ride ("id", "name", "groupId", "quality", "lvMax", "exId", "nextId", "skillId", "property", "propertyUp", "shopId", "achvId", "activityId", "info", "urlPic", "urlSwf", "coin", "stone", "showMan", "sound", "vip", "signId", "firstRecharge", "tower", "food", "isPokedex", "price", "isHatch") VALUES (401, 'Gold lion', 4, 4, 10, 0, 0, 101, '{"attack":80}', '{"attack":8}', 0, 0, 0, 'A gold lion', 'ride_401', 'ride_401', 1.0, 3, 0, '', -1, -1, -1, -1, 0, 0, 'spar:500', 0);
INSERT INTO base_ride ("id", "name", "groupId", "quality", "lvMax", "exId", "nextId", "skillId", "property", "propertyUp", "shopId", "achvId", "activityId", "info", "urlPic", "urlSwf", "coin", "stone", "showMan", "sound", "vip", "signId", "firstRecharge", "tower", "food", "isPokedex", "price", "isHatch") VALUES (501, 'Snow owl', 5, 2, 1, 0, 502, 101, '{"mDef":20}', '{"mDef":2}', 0, 0, 0, 'A snow owl', 'ride_501', 'ride_501', 1.0, 3, 0, '', -1, -1, -1, -1, 0, 0, 'spar:150', 0);
INSERT INTO base_ride ("id", "name", "groupId", "quality", "lvMax", "exId", "nextId", "skillId", "property", "propertyUp", "shopId", "achvId", "activityId", "info", "urlPic", "urlSwf", "coin", "stone", "showMan", "sound", "vip", "signId", "firstRecharge", "tower", "food", "isPokedex", "price", "isHatch") VALUES (502, 'Storm owl', 5, 3, 10, 501, 0, 101, '{"mDef":50}', '{"mDef":5}', 0, 0, 0, 'A storm owl', 'ride_502', 'ride_502', 1.0, 3, 0, '', -1, -1, -1, -1, 0, 0, 'spar:400', 0);
INSERT INTO base_ride ("id", "name", "groupId", "quality", "lvMax", "exId", "nextId", "skillId", "property", "propertyUp", "shopId", "achvId", "activityId", "info", "urlPic", "urlSwf", "coin", "stone", "showMan", "sound", "vip", "signId", "firstRecharge", "tower", "food", "isPokedex", "price", "isHatch") VALUES (9701, 'Egg drake', 97, 3, 10, 0, 0, 101, '{"hp":120}', '{"hp":12}', 0, 0, 0, 'A drake from an egg', 'ride_9701', 'ride_9701', 1.0, 1, 0, '', -1, -1, -1, -1, 0, 0, '', 1);
INSERT INTO base_ride ("id", "name", "groupId", "quality", "lvMax", "exId", "nextId", "skillId", "property", "propertyUp", "shopId", "achvId", "activityId", "info", "urlPic", "urlSwf", "coin", "stone", "showMan", "sound", "vip", "signId", "firstRecharge", "tower", "food", "isPokedex", "price", "isHatch") VALUES (9702, 'Cloud stag', 98, 4, 10, 0, 0, 101, '{"speed":10}', '{"speed":1}', 9702, 0, 0, 'A stag of the clouds', 'ride_9702', 'ride_9702', 1.0, 1, 0, '', -1, -1, -1, -1, 0, 0, 'spar:900', 0);
INSERT INTO base_ride ("id", "name", "groupId", "quality", "lvMax", "exId", "nextId", "skillId", "property", "propertyUp", "shopId", "achvId", "activityId", "info", "urlPic", "urlSwf", "coin", "stone", "showMan", "sound", "vip", "signId", "firstRecharge", "tower", "food", "isPokedex", "price", "isHatch") VALUES (88501, 'Ash wolf', 88500, 2, 10, 0, 0, 190, '{"hp":120}', '{"hp":12}', 0, 0, 0, 'A grey-black wolf', 'ride_88501', 'ride_88501', 1.0, 1, 0, '', 0, 0, 0, 0, 0, 0, 'spar:100', 0);
INSERT INTO base_ride ("id", "name", "groupId", "quality", "lvMax", "exId", "nextId", "skillId", "property", "propertyUp", "shopId", "achvId", "activityId", "info", "urlPic", "urlSwf", "coin", "stone", "showMan", "sound", "vip", "signId", "firstRecharge", "tower", "food", "isPokedex", "price", "isHatch") VALUES (88502, 'Frost wolf', 88500, 2, 10, 0, 0, 190, '{"hp":120}', '{"hp":12}', 0, 0, 0, 'A white wolf', 'ride_88502', 'ride_88502', 1.0, 1, 0, '', 0, 0, 0, 0, 0, 0, 'spar:100', 0);
INSERT INTO base_ride ("id", "name", "groupId", "quality", "lvMax", "exId", "nextId", "skillId", "property", "propertyUp", "shopId", "achvId", "activityId", "info", "urlPic", "urlSwf", "coin", "stone", "showMan", "sound", "vip", "signId", "firstRecharge", "tower", "food", "isPokedex", "price", "isHatch") VALUES (88503, 'Dusk wolf', 88500, 2, 10, 0, 0, 190, '{"hp":120}', '{"hp":12}', 0, 0, 0, 'A red wolf', 'ride_88503', 'ride_88503', 1.0, 1, 0, '', 0, 0, 0, 0, 0, 0, 'spar:100', 0);
