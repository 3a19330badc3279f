CREATE TABLE base_mission_lively (
  "id" INTEGER PRIMARY KEY,
  "sort" INTEGER,
  "lively" INTEGER,
  "award" TEXT
);
INSERT INTO base_mission_lively ("id", "sort", "lively", "award") VALUES (9311, 1, 30, 'gold:2000');
INSERT INTO base_mission_lively ("id", "sort", "lively", "award") VALUES (9312, 2, 60, 'spar:20');
INSERT INTO base_mission_lively ("id", "sort", "lively", "award") VALUES (9313, 3, 90, 'i_2001:2');
INSERT INTO base_mission_lively ("id", "sort", "lively", "award") VALUES (9314, 4, 120, 'spar:50');
