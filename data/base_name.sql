CREATE TABLE base_name (
  "id" INTEGER PRIMARY KEY,
  "name1" TEXT,
  "name2" TEXT,
  "name3" TEXT
);
INSERT INTO base_name ("id", "name1", "name2", "name3") VALUES (1, 'wind', 'Swift', 'Bright');
INSERT INTO base_name ("id", "name1", "name2", "name3") VALUES (2, 'stone', 'Silent', 'Gold');
INSERT INTO base_name ("id", "name1", "name2", "name3") VALUES (3, 'river', 'none', 'none');
