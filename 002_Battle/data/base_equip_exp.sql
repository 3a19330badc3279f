CREATE TABLE base_equip_exp (
  "lv" INTEGER PRIMARY KEY,
  "exp" INTEGER,
  "gold" INTEGER
);
INSERT INTO base_equip_exp ("lv", "exp", "gold") VALUES (1, 10, 50);
INSERT INTO base_equip_exp ("lv", "exp", "gold") VALUES (2, 20, 100);
INSERT INTO base_equip_exp ("lv", "exp", "gold") VALUES (3, 30, 150);
INSERT INTO base_equip_exp ("lv", "exp", "gold") VALUES (4, 40, 200);
INSERT INTO base_equip_exp ("lv", "exp", "gold") VALUES (5, 50, 250);
INSERT INTO base_equip_exp ("lv", "exp", "gold") VALUES (6, 60, 300);
INSERT INTO base_equip_exp ("lv", "exp", "gold") VALUES (7, 70, 350);
INSERT INTO base_equip_exp ("lv", "exp", "gold") VALUES (8, 80, 400);
INSERT INTO base_equip_exp ("lv", "exp", "gold") VALUES (9, 90, 450);
INSERT INTO base_equip_exp ("lv", "exp", "gold") VALUES (10, 100, 500);
