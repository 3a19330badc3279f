CREATE TABLE base_guild_fight (
  "id" INTEGER PRIMARY KEY,
  "team" TEXT,
  "award1" TEXT,
  "award2" TEXT
);
INSERT INTO base_guild_fight VALUES (1, '10,20,30', '', '');
