CREATE TABLE base_worldboss_award (
  "id" INTEGER PRIMARY KEY,
  "start" INTEGER,
  "end" INTEGER,
  "award" TEXT
);
INSERT INTO base_worldboss_award ("id", "start", "end", "award") VALUES (85001, 1, 1, 'spar:100,gold:5000');
INSERT INTO base_worldboss_award ("id", "start", "end", "award") VALUES (85002, 2, 3, 'spar:50,gold:3000');
INSERT INTO base_worldboss_award ("id", "start", "end", "award") VALUES (85003, 4, 10, 'gold:2000');
