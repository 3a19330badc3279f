CREATE TABLE base_guild_manito (
  "type" TEXT PRIMARY KEY,
  "value" TEXT
);
INSERT INTO base_guild_manito ("type", "value") VALUES ('GOLD_AWARD', 'consCoin:5');
INSERT INTO base_guild_manito ("type", "value") VALUES ('SPAR_AWARD', 'consCoin:20');
INSERT INTO base_guild_manito ("type", "value") VALUES ('RANK_AWARD', 'gold:100');
INSERT INTO base_guild_manito ("type", "value") VALUES ('LUCKY_GOLD_AWARD', 'consCoin:10');
INSERT INTO base_guild_manito ("type", "value") VALUES ('LUCKY_SPAR_AWARD', 'consCoin:40');
INSERT INTO base_guild_manito ("type", "value") VALUES ('SPAR_COST', '50');
INSERT INTO base_guild_manito ("type", "value") VALUES ('GOLD_COST', '1000');
