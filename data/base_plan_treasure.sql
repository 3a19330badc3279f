CREATE TABLE base_plan_treasure (
  "num" INTEGER PRIMARY KEY,
  "cost" INTEGER,
  "obtain" INTEGER
);
INSERT INTO base_plan_treasure ("num", "cost", "obtain") VALUES (1, 100, 150);
INSERT INTO base_plan_treasure ("num", "cost", "obtain") VALUES (2, 300, 450);
INSERT INTO base_plan_treasure ("num", "cost", "obtain") VALUES (3, 800, 1200);
