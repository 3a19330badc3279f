CREATE TABLE base_area_starBox (
  "id" INTEGER PRIMARY KEY,
  "chapter" INTEGER,
  "copyType" INTEGER,
  "star" INTEGER,
  "prizes" TEXT
);
INSERT INTO base_area_starBox ("id", "chapter", "copyType", "star", "prizes") VALUES (9401, 1, 1, 3, 'gold:3000');
INSERT INTO base_area_starBox ("id", "chapter", "copyType", "star", "prizes") VALUES (9402, 1, 1, 6, 'spar:30');
