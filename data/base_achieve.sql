CREATE TABLE base_achieve (
  "id" INTEGER PRIMARY KEY,
  "lv" INTEGER,
  "type" INTEGER,
  "name" TEXT,
  "prizes" TEXT,
  "goal" INTEGER,
  "url_pic" TEXT
);
INSERT INTO base_achieve ("id", "lv", "type", "name", "prizes", "goal", "url_pic") VALUES (71001, 1, 3, 'Win # stages', 'gold:2000', 10, '');
INSERT INTO base_achieve ("id", "lv", "type", "name", "prizes", "goal", "url_pic") VALUES (71002, 1, 3, 'Reach level #', 'spar:30', 20, '');
INSERT INTO base_achieve ("id", "lv", "type", "name", "prizes", "goal", "url_pic") VALUES (71003, 1, 1, 'Top up # in all', 'gold:3000', 60, '');
INSERT INTO base_achieve ("id", "lv", "type", "name", "prizes", "goal", "url_pic") VALUES (71004, 1, 1, 'Top up # in all', 'spar:100', 300, '');
