CREATE TABLE base_name_filter (
  "id" INTEGER PRIMARY KEY,
  "fname" TEXT
);
INSERT INTO base_name_filter ("id", "fname") VALUES (1, 'admin');
INSERT INTO base_name_filter ("id", "fname") VALUES (2, 'GM');
