CREATE TABLE base_ride_group (
  "id" INTEGER PRIMARY KEY,
  "sort" INTEGER
);
INSERT INTO base_ride_group ("id", "sort") VALUES (1, 1);
