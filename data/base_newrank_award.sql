CREATE TABLE base_newrank_award (
  "id" INTEGER PRIMARY KEY,
  "type" INTEGER,
  "index" INTEGER,
  "awards" TEXT
);
INSERT INTO base_newrank_award ("id", "type", "index", "awards") VALUES (95001, 0, 1, 'spar:500,gold:50000');
INSERT INTO base_newrank_award ("id", "type", "index", "awards") VALUES (95002, 0, 2, 'spar:300,gold:30000');
INSERT INTO base_newrank_award ("id", "type", "index", "awards") VALUES (95003, 1, 1, 'spar:400');
INSERT INTO base_newrank_award ("id", "type", "index", "awards") VALUES (95004, 1, 2, 'spar:200');
INSERT INTO base_newrank_award ("id", "type", "index", "awards") VALUES (95005, 2, 1, 'gold:80000');
