CREATE TABLE base_guild_icon (
  "id" INTEGER PRIMARY KEY,
  "quality" INTEGER,
  "type" INTEGER,
  "lv" INTEGER,
  "info" TEXT,
  "urlPic" TEXT
);
INSERT INTO base_guild_icon ("id", "quality", "type", "lv", "info", "urlPic") VALUES (1, 1, 1, 1, 'Shield', 'guild_1');
INSERT INTO base_guild_icon ("id", "quality", "type", "lv", "info", "urlPic") VALUES (2, 1, 1, 1, 'Sword', 'guild_2');
INSERT INTO base_guild_icon ("id", "quality", "type", "lv", "info", "urlPic") VALUES (3, 2, 1, 2, 'Crown', 'guild_3');
INSERT INTO base_guild_icon ("id", "quality", "type", "lv", "info", "urlPic") VALUES (73001, 2, 0, 1, 'Lion', 'guild_73001');
INSERT INTO base_guild_icon ("id", "quality", "type", "lv", "info", "urlPic") VALUES (73002, 3, 0, 2, 'Dragon', 'guild_73002');
