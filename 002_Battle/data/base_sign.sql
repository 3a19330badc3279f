CREATE TABLE base_sign (
  "id" INTEGER PRIMARY KEY,
  "day" INTEGER,
  "type" INTEGER,
  "prize" TEXT,
  "property" TEXT
);
INSERT INTO base_sign ("id", "day", "type", "prize", "property") VALUES (9501, 1, 0, 'gold:1000', '');
INSERT INTO base_sign ("id", "day", "type", "prize", "property") VALUES (9502, 2, 0, 'spar:20', '');
