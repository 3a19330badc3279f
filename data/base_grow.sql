CREATE TABLE base_grow (
  "id" INTEGER PRIMARY KEY,
  "grow" INTEGER,
  "star" INTEGER,
  "phase" INTEGER,
  "lvLimit" INTEGER,
  "material" TEXT,
  "growUp" REAL,
  "phaseUp" REAL
);
INSERT INTO base_grow ("id", "grow", "star", "phase", "lvLimit", "material", "growUp", "phaseUp") VALUES (0, 0, 0, 0, 10, '', 1, 1);
INSERT INTO base_grow ("id", "grow", "star", "phase", "lvLimit", "material", "growUp", "phaseUp") VALUES (1, 1, 1, 1, 20, '', 1, 1);
INSERT INTO base_grow ("id", "grow", "star", "phase", "lvLimit", "material", "growUp", "phaseUp") VALUES (2, 2, 1, 1, 10, 'gold:1000', 1.1, 1);
INSERT INTO base_grow ("id", "grow", "star", "phase", "lvLimit", "material", "growUp", "phaseUp") VALUES (3, 3, 2, 1, 40, 'gold:2000,pf:10', 1.2, 1);
