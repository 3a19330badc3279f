CREATE TABLE base_flower_ranking (
  "id" INTEGER PRIMARY KEY,
  "min" INTEGER,
  "max" INTEGER,
  "award" TEXT
);
INSERT INTO base_flower_ranking ("id", "min", "max", "award") VALUES (76001, 1, 1, 'spar:100');
INSERT INTO base_flower_ranking ("id", "min", "max", "award") VALUES (76002, 2, 10, 'spar:50');
INSERT INTO base_flower_ranking ("id", "min", "max", "award") VALUES (76003, 11, 50, 'gold:1000');
