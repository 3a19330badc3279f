CREATE TABLE base_embrave (
  "id" INTEGER PRIMARY KEY,
  "buff" TEXT,
  "cost" INTEGER
);
INSERT INTO base_embrave ("id", "buff", "cost") VALUES (1, '0.05', 20);
INSERT INTO base_embrave ("id", "buff", "cost") VALUES (2, '0.1', 40);
INSERT INTO base_embrave ("id", "buff", "cost") VALUES (3, '0.15', 60);
