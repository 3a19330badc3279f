CREATE TABLE base_artifact_wish (
  "id" INTEGER PRIMARY KEY,
  "aid" INTEGER,
  "time" INTEGER,
  "mustOP" TEXT,
  "rateOP" TEXT,
  "cost" TEXT,
  "open" INTEGER,
  "free" INTEGER,
  "sort" INTEGER
);
INSERT INTO base_artifact_wish ("id", "aid", "time", "mustOP", "rateOP", "cost", "open", "free", "sort") VALUES (88501, 1, 8, 'i_9101:5', 'i_9401:1|i_1101:1', 'i_88501:6', 1, 0, 0);
INSERT INTO base_artifact_wish ("id", "aid", "time", "mustOP", "rateOP", "cost", "open", "free", "sort") VALUES (88502, 1, 2, 'i_9101:2', 'i_9401:1|i_1101:1', 'i_88502:2', 1, 0, 1);
