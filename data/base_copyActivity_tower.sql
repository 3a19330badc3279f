CREATE TABLE base_copyActivity_tower (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "part" INTEGER,
  "layer" INTEGER,
  "isBoss" INTEGER,
  "openLv" INTEGER,
  "fightAdvice" INTEGER,
  "fightID" INTEGER,
  "first_award" TEXT,
  "awardShow" TEXT,
  "sweep" TEXT,
  "halfway" TEXT,
  "settlement" TEXT,
  "intervalAward" TEXT,
  "openRide" TEXT,
  "scene" TEXT
);
INSERT INTO base_copyActivity_tower ("id", "name", "part", "layer", "isBoss", "openLv", "fightAdvice", "fightID", "first_award", "awardShow", "sweep", "halfway", "settlement", "intervalAward", "openRide", "scene") VALUES (1, 'Layer 1', 1, 1, 0, 1, 500, 1, 'gold:100', 'gold:100', 'gold:50', '', '', '', '', '');
INSERT INTO base_copyActivity_tower ("id", "name", "part", "layer", "isBoss", "openLv", "fightAdvice", "fightID", "first_award", "awardShow", "sweep", "halfway", "settlement", "intervalAward", "openRide", "scene") VALUES (2, 'Layer 2', 1, 2, 0, 1, 1000, 1, 'gold:200', 'gold:200', 'gold:100', '', '', '', '', '');
INSERT INTO base_copyActivity_tower ("id", "name", "part", "layer", "isBoss", "openLv", "fightAdvice", "fightID", "first_award", "awardShow", "sweep", "halfway", "settlement", "intervalAward", "openRide", "scene") VALUES (3, 'Layer 3', 1, 3, 0, 1, 1500, 1, 'gold:300', 'gold:300', 'gold:150', '', '', '', '', '');
INSERT INTO base_copyActivity_tower ("id", "name", "part", "layer", "isBoss", "openLv", "fightAdvice", "fightID", "first_award", "awardShow", "sweep", "halfway", "settlement", "intervalAward", "openRide", "scene") VALUES (4, 'Layer 4', 1, 4, 0, 1, 2000, 1, 'gold:400', 'gold:400', 'gold:200', '', '', '', '', '');
INSERT INTO base_copyActivity_tower ("id", "name", "part", "layer", "isBoss", "openLv", "fightAdvice", "fightID", "first_award", "awardShow", "sweep", "halfway", "settlement", "intervalAward", "openRide", "scene") VALUES (5, 'Layer 5', 1, 5, 1, 1, 2500, 1, 'gold:500', 'gold:500', 'gold:250', '', '', 'gold:1000', '', '');
INSERT INTO base_copyActivity_tower ("id", "name", "part", "layer", "isBoss", "openLv", "fightAdvice", "fightID", "first_award", "awardShow", "sweep", "halfway", "settlement", "intervalAward", "openRide", "scene") VALUES (6, 'Layer 6', 2, 6, 0, 1, 3000, 1, 'gold:600', 'gold:600', 'gold:300', '', '', '', '', '');
INSERT INTO base_copyActivity_tower ("id", "name", "part", "layer", "isBoss", "openLv", "fightAdvice", "fightID", "first_award", "awardShow", "sweep", "halfway", "settlement", "intervalAward", "openRide", "scene") VALUES (7, 'Layer 7', 2, 7, 0, 1, 3500, 1, 'gold:700', 'gold:700', 'gold:350', '', '', '', '', '');
INSERT INTO base_copyActivity_tower ("id", "name", "part", "layer", "isBoss", "openLv", "fightAdvice", "fightID", "first_award", "awardShow", "sweep", "halfway", "settlement", "intervalAward", "openRide", "scene") VALUES (8, 'Layer 8', 2, 8, 0, 1, 4000, 1, 'gold:800', 'gold:800', 'gold:400', '', '', '', '', '');
INSERT INTO base_copyActivity_tower ("id", "name", "part", "layer", "isBoss", "openLv", "fightAdvice", "fightID", "first_award", "awardShow", "sweep", "halfway", "settlement", "intervalAward", "openRide", "scene") VALUES (9, 'Layer 9', 2, 9, 0, 1, 4500, 1, 'gold:900', 'gold:900', 'gold:450', '', '', '', '', '');
INSERT INTO base_copyActivity_tower ("id", "name", "part", "layer", "isBoss", "openLv", "fightAdvice", "fightID", "first_award", "awardShow", "sweep", "halfway", "settlement", "intervalAward", "openRide", "scene") VALUES (10, 'Layer 10', 2, 10, 1, 1, 5000, 1, 'gold:1000', 'gold:1000', 'gold:500', '', '', 'gold:2000', '', '');
