CREATE TABLE base_cardShow (
  "id" INTEGER PRIMARY KEY,
  "pid" INTEGER
);
INSERT INTO base_cardShow ("id", "pid") VALUES (1, 1001);
INSERT INTO base_cardShow ("id", "pid") VALUES (99500, 1002);
