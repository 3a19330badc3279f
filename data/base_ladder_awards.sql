CREATE TABLE base_ladder_awards (
  "limitUp" INTEGER PRIMARY KEY,
  "limitDown" INTEGER,
  "pk" TEXT,
  "count" TEXT,
  "day" TEXT
);
INSERT INTO base_ladder_awards ("limitUp", "limitDown", "pk", "count", "day") VALUES (1, 1, '', '', 'spar:300,honor:200');
INSERT INTO base_ladder_awards ("limitUp", "limitDown", "pk", "count", "day") VALUES (2, 100, '', '', 'spar:100,honor:80');
INSERT INTO base_ladder_awards ("limitUp", "limitDown", "pk", "count", "day") VALUES (101, 500, '', '', 'spar:20,honor:30');
