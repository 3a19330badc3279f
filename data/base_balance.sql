CREATE TABLE base_balance (
  "id" INTEGER PRIMARY KEY,
  "key" TEXT,
  "T" TEXT
);
INSERT INTO base_balance ("id", "key", "T") VALUES (9301, 'DayMission', '5.00');
INSERT INTO base_balance ("id", "key", "T") VALUES (1, 'GuildBoss', '4.0,30');
INSERT INTO base_balance ("id", "key", "T") VALUES (2, 'GuildManito', '4.0,30');
INSERT INTO base_balance ("id", "key", "T") VALUES (9401, 'Ladder', '4.0,30');
INSERT INTO base_balance ("id", "key", "T") VALUES (3, 'GulfTreasure', '4.0,30');
INSERT INTO base_balance ("id", "key", "T") VALUES (76001, 'WorldBoss', '4.0,30');
