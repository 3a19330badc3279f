CREATE TABLE base_point_exchange (
  "id" INTEGER PRIMARY KEY,
  "type" INTEGER,
  "num" INTEGER,
  "exchange" INTEGER
);
INSERT INTO base_point_exchange ("id", "type", "num", "exchange") VALUES (72001, 1, 1, 100);
INSERT INTO base_point_exchange ("id", "type", "num", "exchange") VALUES (72002, 1, 5, 300);
INSERT INTO base_point_exchange ("id", "type", "num", "exchange") VALUES (72003, 2, 20, 1000);
