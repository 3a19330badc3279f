CREATE TABLE base_power_award (
  "lv" INTEGER PRIMARY KEY,
  "fight" INTEGER,
  "award" TEXT
);
INSERT INTO base_power_award ("lv", "fight", "award") VALUES (1, 500, '{"hp":100}');
INSERT INTO base_power_award ("lv", "fight", "award") VALUES (2, 5000, '{"hp":300}');
INSERT INTO base_power_award ("lv", "fight", "award") VALUES (3, 50000, '{"hp":600}');
