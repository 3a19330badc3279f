CREATE TABLE base_vip_power (
  "id" INTEGER PRIMARY KEY,
  "lv" INTEGER,
  "info" TEXT,
  "award" TEXT,
  "award2" TEXT
);
INSERT INTO base_vip_power ("id", "lv", "info", "award", "award2") VALUES (0, 0, '', 'gold:0,spar:0', 'gold:0');
INSERT INTO base_vip_power ("id", "lv", "info", "award", "award2") VALUES (1, 1, '', 'gold:1000,spar:10', 'gold:200');
INSERT INTO base_vip_power ("id", "lv", "info", "award", "award2") VALUES (2, 2, '', 'gold:2000,spar:20', 'gold:400');
INSERT INTO base_vip_power ("id", "lv", "info", "award", "award2") VALUES (3, 3, '', 'gold:3000,spar:30', 'gold:600');
INSERT INTO base_vip_power ("id", "lv", "info", "award", "award2") VALUES (4, 4, '', 'gold:4000,spar:40', 'gold:800');
INSERT INTO base_vip_power ("id", "lv", "info", "award", "award2") VALUES (5, 5, '', 'gold:5000,spar:50', 'gold:1000');
INSERT INTO base_vip_power ("id", "lv", "info", "award", "award2") VALUES (6, 6, '', 'gold:6000,spar:60', 'gold:1200');
INSERT INTO base_vip_power ("id", "lv", "info", "award", "award2") VALUES (7, 7, '', 'gold:7000,spar:70', 'gold:1400');
INSERT INTO base_vip_power ("id", "lv", "info", "award", "award2") VALUES (8, 8, '', 'gold:8000,spar:80', 'gold:1600');
INSERT INTO base_vip_power ("id", "lv", "info", "award", "award2") VALUES (9, 9, '', 'gold:9000,spar:90', 'gold:1800');
INSERT INTO base_vip_power ("id", "lv", "info", "award", "award2") VALUES (10, 10, '', 'gold:10000,spar:100', 'gold:2000');
INSERT INTO base_vip_power ("id", "lv", "info", "award", "award2") VALUES (11, 11, '', 'gold:11000,spar:110', 'gold:2200');
INSERT INTO base_vip_power ("id", "lv", "info", "award", "award2") VALUES (12, 12, '', 'gold:12000,spar:120', 'gold:2400');
INSERT INTO base_vip_power ("id", "lv", "info", "award", "award2") VALUES (13, 13, '', 'gold:13000,spar:130', 'gold:2600');
INSERT INTO base_vip_power ("id", "lv", "info", "award", "award2") VALUES (14, 14, '', 'gold:14000,spar:140', 'gold:2800');
INSERT INTO base_vip_power ("id", "lv", "info", "award", "award2") VALUES (15, 15, '', 'gold:15000,spar:150', 'gold:3000');
