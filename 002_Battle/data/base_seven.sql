CREATE TABLE base_seven (
  "id" INTEGER PRIMARY KEY,
  "days" INTEGER,
  "type" INTEGER,
  "paging" INTEGER,
  "name" TEXT,
  "info" TEXT,
  "property" TEXT
);
