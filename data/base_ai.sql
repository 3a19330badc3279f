CREATE TABLE base_ai (
  "id" INTEGER PRIMARY KEY,
  "key" TEXT,
  "content" TEXT
);
INSERT INTO base_ai ("id", "key", "content") VALUES (1, 'Common', 'common attack');
INSERT INTO base_ai ("id", "key", "content") VALUES (2, 'Stand', 'stand idle');
INSERT INTO base_ai ("id", "key", "content") VALUES (3, 'Hero', 'hero attack');
