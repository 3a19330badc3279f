CREATE TABLE base_guild_fight_award (
  "minlv" INTEGER,
  "maxlv" INTEGER,
  "award" TEXT
);
