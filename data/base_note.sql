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
INSERT INTO base_note ("id", "title", "content", "breakTime", "time_s", "time_e", "date_s", "date_e", "isSwitch") VALUES (92001, '[Notice]', 'Double drops in the campaign until midnight!', 60, 0, 86400, '2020-01-01', '2099-12-31', 1);
