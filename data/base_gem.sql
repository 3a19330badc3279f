CREATE TABLE base_gem (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "quality" INTEGER,
  "property" TEXT,
  "type" INTEGER,
  "prevStoneID" INTEGER,
  "nextStoneID" INTEGER,
  "lv" INTEGER,
  "info" TEXT,
  "urlPic" TEXT
);
INSERT INTO base_gem ("id", "name", "quality", "property", "type", "prevStoneID", "nextStoneID", "lv", "info", "urlPic") VALUES (9401, 'Ruby', 1, '{"attack":10}', 1, 0, 9402, 1, 'A ruby that sharpens gear', 'gem_9401');
INSERT INTO base_gem ("id", "name", "quality", "property", "type", "prevStoneID", "nextStoneID", "lv", "info", "urlPic") VALUES (9402, 'Greater ruby', 2, '{"attack":25}', 1, 9401, 0, 2, 'Three rubies made one', 'gem_9402');
INSERT INTO base_gem ("id", "name", "quality", "property", "type", "prevStoneID", "nextStoneID", "lv", "info", "urlPic") VALUES (9901, 'Sapphire', 1, '{"pDef":8}', 2, 0, 0, 1, 'A sapphire that hardens gear', 'gem_9901');
