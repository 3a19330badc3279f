CREATE TABLE base_ride_group (
  "id" INTEGER PRIMARY KEY,
  "sort" INTEGER
);
