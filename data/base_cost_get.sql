CREATE TABLE base_cost_get (
  "id" INTEGER PRIMARY KEY,
  "type" INTEGER,
  "num" INTEGER,
  "cost" INTEGER,
  "get" INTEGER
);
INSERT INTO base_cost_get ("id", "type", "num", "cost", "get") VALUES (1, 1, 1, 50, 120);
INSERT INTO base_cost_get ("id", "type", "num", "cost", "get") VALUES (2, 1, 2, 500, 120);
INSERT INTO base_cost_get ("id", "type", "num", "cost", "get") VALUES (3, 1, 3, 1000, 120);
INSERT INTO base_cost_get ("id", "type", "num", "cost", "get") VALUES (4, 4, 1, 20, 0);
INSERT INTO base_cost_get ("id", "type", "num", "cost", "get") VALUES (5, 4, 2, 40, 0);
INSERT INTO base_cost_get ("id", "type", "num", "cost", "get") VALUES (72001, 5, 1, 20, 0);
INSERT INTO base_cost_get ("id", "type", "num", "cost", "get") VALUES (72002, 5, 2, 50, 0);
INSERT INTO base_cost_get ("id", "type", "num", "cost", "get") VALUES (78001, 3, 1, 100, 10);
INSERT INTO base_cost_get ("id", "type", "num", "cost", "get") VALUES (78002, 3, 2, 200, 10);
INSERT INTO base_cost_get ("id", "type", "num", "cost", "get") VALUES (74001, 2, 1, 20, 1);
INSERT INTO base_cost_get ("id", "type", "num", "cost", "get") VALUES (74002, 2, 2, 40, 1);
