CREATE TABLE base_god (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "gem" TEXT,
  "info" TEXT,
  "openNeed" TEXT
);
INSERT INTO base_god ("id", "name", "gem", "info", "openNeed") VALUES (1, 'Heart spirit', '1', 'Takes rubies', '0,1,2');
INSERT INTO base_god ("id", "name", "gem", "info", "openNeed") VALUES (2, 'Body spirit', '2', 'Takes sapphires', '0,1,2');
INSERT INTO base_god ("id", "name", "gem", "info", "openNeed") VALUES (3, 'Sprite spirit', '3', 'Takes emeralds', '0,1,2');
INSERT INTO base_god ("id", "name", "gem", "info", "openNeed") VALUES (4, 'Eye spirit', '4', 'Takes topazes', '0,1,2');
