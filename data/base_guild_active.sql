CREATE TABLE base_guild_active (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "type" TEXT,
  "sort" INTEGER,
  "num" INTEGER
);
INSERT INTO base_guild_active ("id", "name", "type", "sort", "num") VALUES (1, 'Sign in', 'Sign', 1, 1);
INSERT INTO base_guild_active ("id", "name", "type", "sort", "num") VALUES (2, 'Donate', 'Science', 2, 3);
INSERT INTO base_guild_active ("id", "name", "type", "sort", "num") VALUES (3, 'Dice', 'Guess', 3, 5);
INSERT INTO base_guild_active ("id", "name", "type", "sort", "num") VALUES (4, 'Worship', 'Worship', 4, 1);
INSERT INTO base_guild_active ("id", "name", "type", "sort", "num") VALUES (5, 'Boss', 'Boss', 5, 2);
