CREATE TABLE base_revive (
  "id" INTEGER PRIMARY KEY,
  "param" TEXT,
  "instr" INTEGER
);
INSERT INTO base_revive ("id", "param", "instr") VALUES (1, '0.3,0.6', 0);
INSERT INTO base_revive ("id", "param", "instr") VALUES (2, '1,1,1.5,2,3', 0);
INSERT INTO base_revive ("id", "param", "instr") VALUES (4, '1,2', 0);
INSERT INTO base_revive ("id", "param", "instr") VALUES (5, '1', 0);
