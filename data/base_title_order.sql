CREATE TABLE base_title_order (
  "id" INTEGER PRIMARY KEY,
  "genre" INTEGER,
  "orderfunc" INTEGER
);
INSERT INTO base_title_order ("id", "genre", "orderfunc") VALUES (1, 1000, 1);
INSERT INTO base_title_order ("id", "genre", "orderfunc") VALUES (2, 1001, 1);
