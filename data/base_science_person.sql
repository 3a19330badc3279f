CREATE TABLE base_science_person (
  "id" INTEGER,
  "name" TEXT,
  "type" INTEGER,
  "sort" INTEGER,
  "target" TEXT,
  "info" TEXT,
  "urlPic" TEXT
);
INSERT INTO base_science_person ("id", "name", "type", "sort", "target", "info", "urlPic") VALUES (93001, 'Vigour', 1, 0, '0', 'Heroes'' health #pa#', 'science_p1');
INSERT INTO base_science_person ("id", "name", "type", "sort", "target", "info", "urlPic") VALUES (93002, 'Valour', 1, 1, '0', 'Heroes'' attack #pa#', 'science_p2');
INSERT INTO base_science_person ("id", "name", "type", "sort", "target", "info", "urlPic") VALUES (93003, 'Guard', 1, 2, '0', 'Heroes'' defence #pa#', 'science_p3');
