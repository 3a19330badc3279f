CREATE TABLE base_note (
  "id" INTEGER PRIMARY KEY,
  "title" TEXT,
  "content" TEXT,
  "breakTime" INTEGER,
  "time_s" INTEGER,
  "time_e" INTEGER,
  "date_s" TEXT,
  "date_e" TEXT,
  "isSwitch" INTEGER
);
