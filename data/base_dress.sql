CREATE TABLE base_dress (
  "id" INTEGER PRIMARY KEY,
  "suitId" INTEGER,
  "name" TEXT,
  "quality" INTEGER,
  "part" INTEGER,
  "career" INTEGER,
  "sex" INTEGER,
  "property" TEXT,
  "shopId" INTEGER,
  "achvId" INTEGER,
  "activityId" INTEGER,
  "info" TEXT,
  "urlPic" TEXT,
  "urlSwf" TEXT,
  "vip" INTEGER,
  "isOpen" INTEGER,
  "isPokedex" INTEGER
);
INSERT INTO base_dress ("id", "suitId", "name", "quality", "part", "career", "sex", "property", "shopId", "achvId", "activityId", "info", "urlPic", "urlSwf", "vip", "isOpen", "isPokedex") VALUES (301, 0, 'Red coat', 2, 1, 0, 0, '{"hp":50}', 0, 0, 0, 'A red coat', 'dress_301', 'dress_301', -1, 1, 0);
INSERT INTO base_dress ("id", "suitId", "name", "quality", "part", "career", "sex", "property", "shopId", "achvId", "activityId", "info", "urlPic", "urlSwf", "vip", "isOpen", "isPokedex") VALUES (302, 0, 'Gold armour', 3, 1, 0, 0, '{"hp":120}', 9301, 0, 0, 'Armour of gold', 'dress_302', 'dress_302', -1, 1, 0);
