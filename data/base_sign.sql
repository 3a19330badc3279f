CREATE TABLE base_sign (
  "id" INTEGER PRIMARY KEY,
  "day" INTEGER,
  "type" INTEGER,
  "prize" TEXT,
  "property" TEXT
);
INSERT INTO base_sign ("id", "day", "type", "prize", "property") VALUES (9501, 1, 0, 'gold:1000', '');
INSERT INTO base_sign ("id", "day", "type", "prize", "property") VALUES (9502, 2, 0, 'spar:20', '');
INSERT INTO base_sign ("id", "day", "type", "prize", "property") VALUES (71001, 1, 3, 'gold:500', '');
INSERT INTO base_sign ("id", "day", "type", "prize", "property") VALUES (71002, 2, 3, 'gold:500', '');
INSERT INTO base_sign ("id", "day", "type", "prize", "property") VALUES (71003, 3, 3, 'gold:500', '');
INSERT INTO base_sign ("id", "day", "type", "prize", "property") VALUES (71004, 4, 3, 'gold:500', '');
INSERT INTO base_sign ("id", "day", "type", "prize", "property") VALUES (71005, 5, 3, 'gold:500', '');
INSERT INTO base_sign ("id", "day", "type", "prize", "property") VALUES (71006, 6, 3, 'gold:500', '');
INSERT INTO base_sign ("id", "day", "type", "prize", "property") VALUES (71007, 7, 3, 'spar:50', '');
