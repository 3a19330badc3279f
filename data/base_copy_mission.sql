CREATE TABLE base_copy_mission (
  "id" INTEGER PRIMARY KEY,
  "info" TEXT
);
INSERT INTO base_copy_mission ("id", "info") VALUES (1, 'Win the fight');
INSERT INTO base_copy_mission ("id", "info") VALUES (2, 'No hero falls');
INSERT INTO base_copy_mission ("id", "info") VALUES (3, 'Win within half the time');
