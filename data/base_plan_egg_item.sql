CREATE TABLE base_plan_egg_item (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "type" INTEGER,
  "quality" INTEGER,
  "info" TEXT,
  "price" TEXT,
  "source" TEXT,
  "urlPic" TEXT
);
INSERT INTO base_plan_egg_item ("id", "name", "type", "quality", "info", "price", "source", "urlPic") VALUES (72011, 'Golden feather', 1, 4, 'Exchanged for spar', '', 'Smash eggs', '');
INSERT INTO base_plan_egg_item ("id", "name", "type", "quality", "info", "price", "source", "urlPic") VALUES (72012, 'Silver feather', 1, 3, 'Exchanged for spar', '', 'Smash eggs', '');
INSERT INTO base_plan_egg_item ("id", "name", "type", "quality", "info", "price", "source", "urlPic") VALUES (72013, 'Golden hammer', 0, 4, 'Smashes the golden egg', '', 'Smash eggs', '');
