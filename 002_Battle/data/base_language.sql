CREATE TABLE base_language (
  "id" INTEGER PRIMARY KEY,
  "ch" TEXT,
  "language" TEXT
);
INSERT INTO base_language ("id", "ch", "language") VALUES (1, '确定', 'OK');
INSERT INTO base_language ("id", "ch", "language") VALUES (2, '取消', 'Cancel');
