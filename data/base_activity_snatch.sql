CREATE TABLE base_activity_snatch (
  "id" INTEGER PRIMARY KEY,
  "award" TEXT,
  "price" INTEGER,
  "max" INTEGER,
  "vip" INTEGER
);
INSERT INTO base_activity_snatch ("id", "award", "price", "max", "vip") VALUES (71001, 'i_1101:1', 100, 50, 0);
INSERT INTO base_activity_snatch ("id", "award", "price", "max", "vip") VALUES (71002, 'i_1004:5', 500, 20, 0);
INSERT INTO base_activity_snatch ("id", "award", "price", "max", "vip") VALUES (71003, 'i_2201:3', 100, 20, 3);
