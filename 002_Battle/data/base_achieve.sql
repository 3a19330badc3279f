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
