CREATE TABLE base_guild_science (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "type" TEXT,
  "info" TEXT,
  "nextInfo" TEXT,
  "urlPic" TEXT,
  "sort" INTEGER,
  "cost" TEXT,
  "exp" TEXT,
  "guildLv" TEXT,
  "count" TEXT,
  "quality" TEXT
);
INSERT INTO base_guild_science ("id", "name", "type", "info", "nextInfo", "urlPic", "sort", "cost", "exp", "guildLv", "count", "quality") VALUES (1, 'Members', 'MEMBER', 'More members', 'More members', 'science_1', 1, 'consCoin:100', '100,300,600', '1,1,2', '0,2,4,6', '1,2,3');
INSERT INTO base_guild_science ("id", "name", "type", "info", "nextInfo", "urlPic", "sort", "cost", "exp", "guildLv", "count", "quality") VALUES (2, 'Prices', 'PRICE', 'Cheaper shop', 'Cheaper shop', 'science_2', 2, 'consCoin:100', '100,300,600', '1,2,3', '0,5,10,15', '1,2,3');
INSERT INTO base_guild_science ("id", "name", "type", "info", "nextInfo", "urlPic", "sort", "cost", "exp", "guildLv", "count", "quality") VALUES (3, 'Courage', 'COURAGE', 'Boss damage', 'Boss damage', 'science_3', 3, 'consCoin:100', '100,300,600', '1,2,3', '0,5,10,15', '1,2,3');
INSERT INTO base_guild_science ("id", "name", "type", "info", "nextInfo", "urlPic", "sort", "cost", "exp", "guildLv", "count", "quality") VALUES (4, 'Dice', 'GUESS', 'More dice', 'More dice', 'science_4', 4, 'consCoin:100', '100,300,600', '1,2,3', '0,1,2,3', '1,2,3');
INSERT INTO base_guild_science ("id", "name", "type", "info", "nextInfo", "urlPic", "sort", "cost", "exp", "guildLv", "count", "quality") VALUES (5, 'Attendance', 'ATTEND', 'Sign-in bonus', 'Sign-in bonus', 'science_5', 5, 'consCoin:100', '100,300,600', '1,2,3', '0,5,10,15', '1,2,3');
