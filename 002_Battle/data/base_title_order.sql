CREATE TABLE base_title_order (
  "id" INTEGER PRIMARY KEY,
  "genre" INTEGER,
  "orderfunc" INTEGER
);
