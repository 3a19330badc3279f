CREATE TABLE base_ride_group (
  "id" INTEGER PRIMARY KEY,
  "sort" INTEGER
);
INSERT INTO base_ride_group ("id", "sort") VALUES (1, 1);
INSERT INTO base_ride_group ("id", "sort") VALUES (2, 2);
INSERT INTO base_ride_group ("id", "sort") VALUES (3, 3);
INSERT INTO base_ride_group ("id", "sort") VALUES (4, 4);
INSERT INTO base_ride_group ("id", "sort") VALUES (5, 5);
INSERT INTO base_ride_group ("id", "sort") VALUES (97, 97);
INSERT INTO base_ride_group ("id", "sort") VALUES (98, 98);
INSERT INTO base_ride_group ("id", "sort") VALUES (88500, 88500);
