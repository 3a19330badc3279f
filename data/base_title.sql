CREATE TABLE base_title (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "info" TEXT,
  "type" INTEGER,
  "genre" INTEGER,
  "sort" INTEGER,
  "orderfunc" INTEGER,
  "condition" INTEGER,
  "num" INTEGER,
  "nextId" INTEGER,
  "property" TEXT,
  "urlPic" TEXT,
  "icon" TEXT
);
INSERT INTO base_title ("id", "name", "info", "type", "genre", "sort", "orderfunc", "condition", "num", "nextId", "property", "urlPic", "icon") VALUES (1, 'Brave', 'Win the spring contest', 1, 1001, 1, 1, 1, 1, 0, '{"hp":50}', 'title_1', 'title_1');
INSERT INTO base_title ("id", "name", "info", "type", "genre", "sort", "orderfunc", "condition", "num", "nextId", "property", "urlPic", "icon") VALUES (2, 'Valiant', 'Reach level 30', 0, 1000, 2, 1, 1, 30, 0, '{"hp":150}', 'title_2', 'title_2');
INSERT INTO base_title ("id", "name", "info", "type", "genre", "sort", "orderfunc", "condition", "num", "nextId", "property", "urlPic", "icon") VALUES (61, 'Treasure king', 'First in the gulf treasure', 2, 1061, 61, 1, 1, 1, 0, '{"hp":100}', 'title_61', 'title_61');
INSERT INTO base_title ("id", "name", "info", "type", "genre", "sort", "orderfunc", "condition", "num", "nextId", "property", "urlPic", "icon") VALUES (3401, 'Rose friend', 'Reach 100 social', 2, 1002, 3, 1, 100, 100, 0, '{"hp":20}', 'title_3401', 'title_3401');
