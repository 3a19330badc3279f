CREATE TABLE base_guild_craps (
  "type" TEXT PRIMARY KEY,
  "value" TEXT,
  "info" TEXT
);
INSERT INTO base_guild_craps ("type", "value", "info") VALUES ('CRAPS_TIMES', '5', 'Free guesses a day');
INSERT INTO base_guild_craps ("type", "value", "info") VALUES ('EXTRA_COST', 'spar:20', 'Price of an extra guess');
