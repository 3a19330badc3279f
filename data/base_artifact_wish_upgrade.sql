CREATE TABLE base_artifact_wish_upgrade (
  "lv" INTEGER PRIMARY KEY,
  "time" INTEGER,
  "up" REAL
);
INSERT INTO base_artifact_wish_upgrade ("lv", "time", "up") VALUES (1, 0, 0.05);
INSERT INTO base_artifact_wish_upgrade ("lv", "time", "up") VALUES (2, 10, 0.1);
