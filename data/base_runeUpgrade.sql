CREATE TABLE base_runeUpgrade (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "quality" INTEGER,
  "grow" INTEGER,
  "type" INTEGER,
  "gradeRune" TEXT,
  "runeNum" TEXT
);
INSERT INTO base_runeUpgrade ("id", "name", "quality", "grow", "type", "gradeRune", "runeNum") VALUES (1, 'Green', 2, 1, 1, 'f_3001,f_3002,f_3003,f_3004,f_3005,f_3006', '10,2');
INSERT INTO base_runeUpgrade ("id", "name", "quality", "grow", "type", "gradeRune", "runeNum") VALUES (2, 'Blue', 3, 2, 1, 'f_3001,f_3002,f_3003,f_3004,f_3005,f_3006', '20,4');
