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
