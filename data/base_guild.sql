CREATE TABLE base_guild (
  "lv" INTEGER PRIMARY KEY,
  "exp" INTEGER,
  "max" INTEGER,
  "elders" INTEGER,
  "open" INTEGER,
  "todayExp" INTEGER
);
INSERT INTO base_guild ("lv", "exp", "max", "elders", "open", "todayExp") VALUES (1, 1000, 20, 2, 1, 500);
INSERT INTO base_guild ("lv", "exp", "max", "elders", "open", "todayExp") VALUES (2, 3000, 25, 3, 1, 800);
INSERT INTO base_guild ("lv", "exp", "max", "elders", "open", "todayExp") VALUES (3, 6000, 30, 4, 1, 1200);
