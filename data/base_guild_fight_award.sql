CREATE TABLE base_guild_fight_award (
  "minlv" INTEGER,
  "maxlv" INTEGER,
  "award" TEXT
);
INSERT INTO base_guild_fight_award ("minlv", "maxlv", "award") VALUES (1, 1, 'gold:20000,spar:200');
INSERT INTO base_guild_fight_award ("minlv", "maxlv", "award") VALUES (2, 3, 'gold:10000,spar:100');
INSERT INTO base_guild_fight_award ("minlv", "maxlv", "award") VALUES (4, 10, 'gold:5000');
