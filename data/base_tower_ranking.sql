CREATE TABLE base_tower_ranking (
  "id" INTEGER PRIMARY KEY,
  "award" TEXT,
  "box" INTEGER
);
INSERT INTO base_tower_ranking ("id", "award", "box") VALUES (1, 'spar:100', 5);
INSERT INTO base_tower_ranking ("id", "award", "box") VALUES (2, 'spar:80', 4);
INSERT INTO base_tower_ranking ("id", "award", "box") VALUES (3, 'spar:60', 3);
