CREATE TABLE base_tower (
  "id" INTEGER PRIMARY KEY,
  "price" INTEGER
);
INSERT INTO base_tower ("id", "price") VALUES (1, 20);
INSERT INTO base_tower ("id", "price") VALUES (2, 50);
INSERT INTO base_tower ("id", "price") VALUES (3, 50);
