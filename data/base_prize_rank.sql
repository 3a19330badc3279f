CREATE TABLE base_prize_rank (
  "id" INTEGER PRIMARY KEY,
  "o" INTEGER,
  "s" INTEGER,
  "e" INTEGER,
  "name" TEXT,
  "type" INTEGER,
  "award" TEXT,
  "info" TEXT,
  "isShow" INTEGER
);
INSERT INTO base_prize_rank ("id", "o", "s", "e", "name", "type", "award", "info", "isShow") VALUES (1, 1, 1, 1, 'Guild rank 1', 1, 'spar:300,gold:8000', '', 1);
INSERT INTO base_prize_rank ("id", "o", "s", "e", "name", "type", "award", "info", "isShow") VALUES (2, 2, 2, 5, 'Guild ranks 2-5', 1, 'spar:150,gold:5000', '', 1);
INSERT INTO base_prize_rank ("id", "o", "s", "e", "name", "type", "award", "info", "isShow") VALUES (3, 1, 1, 1, 'Member rank 1', 2, 'spar:80,gold:6000', '', 1);
INSERT INTO base_prize_rank ("id", "o", "s", "e", "name", "type", "award", "info", "isShow") VALUES (4, 2, 2, 5, 'Member ranks 2-5', 2, 'gold:3000', '', 1);
