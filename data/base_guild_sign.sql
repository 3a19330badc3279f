CREATE TABLE base_guild_sign (
  "lv" INTEGER PRIMARY KEY,
  "signAward" TEXT,
  "signNum" TEXT,
  "award" TEXT
);
INSERT INTO base_guild_sign ("lv", "signAward", "signNum", "award") VALUES (1, 'gold:500', '3,8,15', 'gold:1000|spar:20|spar:50');
