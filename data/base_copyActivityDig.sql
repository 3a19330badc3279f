CREATE TABLE base_copyActivityDig (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "conditionInfo" TEXT,
  "openLv" INTEGER,
  "fightAdvice" INTEGER,
  "fightID" INTEGER,
  "fightBossID" INTEGER,
  "needAction" INTEGER,
  "expTeam" REAL,
  "expHero" REAL,
  "gold" REAL,
  "awardShow" TEXT,
  "award" TEXT,
  "award_Boss" TEXT,
  "award_Gem" TEXT,
  "award_Box" TEXT,
  "scene" TEXT,
  "info" TEXT,
  "param" TEXT,
  "costDig" INTEGER,
  "costRefresh" INTEGER,
  "costChange" INTEGER
);
INSERT INTO base_copyActivityDig ("id", "name", "conditionInfo", "openLv", "fightAdvice", "fightID", "fightBossID", "needAction", "expTeam", "expHero", "gold", "awardShow", "award", "award_Boss", "award_Gem", "award_Box", "scene", "info", "param", "costDig", "costRefresh", "costChange") VALUES (1, 'Gem mine', '', 20, 2000, 0, 0, 5, 0, 0, 0, '', '', '', '', '', '', 'Dig for gems', '', 1, 10, 10);
INSERT INTO base_copyActivityDig ("id", "name", "conditionInfo", "openLv", "fightAdvice", "fightID", "fightBossID", "needAction", "expTeam", "expHero", "gold", "awardShow", "award", "award_Boss", "award_Gem", "award_Box", "scene", "info", "param", "costDig", "costRefresh", "costChange") VALUES (79001, 'Ruby mine', '', 20, 2000, 0, 0, 5, 0, 0, 0, 'gold:100', 'gold:100', 'gold:500', 'gold:200', 'gold:1000', '', 'Dig for rubies', '', 100, 200, 300);
INSERT INTO base_copyActivityDig ("id", "name", "conditionInfo", "openLv", "fightAdvice", "fightID", "fightBossID", "needAction", "expTeam", "expHero", "gold", "awardShow", "award", "award_Boss", "award_Gem", "award_Box", "scene", "info", "param", "costDig", "costRefresh", "costChange") VALUES (79002, 'Sapphire mine', '', 22, 3000, 0, 0, 5, 0, 0, 0, 'gold:200', 'gold:200', 'gold:800', 'gold:300', 'gold:2000', '', 'Dig for sapphires', '', 150, 250, 400);
INSERT INTO base_copyActivityDig ("id", "name", "conditionInfo", "openLv", "fightAdvice", "fightID", "fightBossID", "needAction", "expTeam", "expHero", "gold", "awardShow", "award", "award_Boss", "award_Gem", "award_Box", "scene", "info", "param", "costDig", "costRefresh", "costChange") VALUES (82001, 'Diamond mine', '', 20, 4000, 0, 0, 5, 0, 0, 0, 'gold:300', 'gold:300', 'gold:1200', 'gold:500', 'gold:3000', '', 'Dig for diamonds', '', 200, 300, 9000);
INSERT INTO base_copyActivityDig ("id", "name", "conditionInfo", "openLv", "fightAdvice", "fightID", "fightBossID", "needAction", "expTeam", "expHero", "gold", "awardShow", "award", "award_Boss", "award_Gem", "award_Box", "scene", "info", "param", "costDig", "costRefresh", "costChange") VALUES (82002, 'Emerald mine', '', 30, 5000, 0, 0, 5, 0, 0, 0, 'gold:400', 'gold:400', 'gold:1500', 'gold:600', 'gold:4000', '', 'Dig for emeralds', '', 250, 350, 500);
