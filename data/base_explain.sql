CREATE TABLE base_explain (
  "id" INTEGER PRIMARY KEY,
  "zoneid" INTEGER,
  "eid" INTEGER,
  "name" TEXT,
  "content" TEXT
);
INSERT INTO base_explain ("id", "zoneid", "eid", "name", "content") VALUES (13, 0, 13, 'Arena', 'Challenge players ranked above you; a win swaps your ranks. Rewards are sent daily by rank.');
