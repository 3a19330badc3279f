CREATE TABLE base_corner (
  "id" INTEGER PRIMARY KEY,
  "max" INTEGER
);
INSERT INTO base_corner ("id", "max") VALUES (1, 10);
INSERT INTO base_corner ("id", "max") VALUES (2, 5);
