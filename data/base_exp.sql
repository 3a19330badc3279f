CREATE TABLE base_exp (
  "id" INTEGER PRIMARY KEY,
  "lv" INTEGER,
  "exp" INTEGER,
  "exp2" INTEGER,
  "pexp" INTEGER,
  "pexp2" INTEGER,
  "fexp" INTEGER,
  "fexp2" INTEGER,
  "addAction" INTEGER,
  "reviveOp" TEXT
);
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (1, 1, 100, 80, 10, 8, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (2, 2, 200, 160, 20, 16, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (3, 3, 300, 240, 30, 24, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (4, 4, 400, 320, 40, 32, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (5, 5, 500, 400, 50, 40, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (6, 6, 600, 480, 60, 48, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (7, 7, 700, 560, 70, 56, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (8, 8, 800, 640, 80, 64, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (9, 9, 900, 720, 90, 72, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (10, 10, 1000, 800, 100, 80, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (11, 11, 1100, 880, 110, 88, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (12, 12, 1200, 960, 120, 96, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (13, 13, 1300, 1040, 130, 104, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (14, 14, 1400, 1120, 140, 112, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (15, 15, 1500, 1200, 150, 120, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (16, 16, 1600, 1280, 160, 128, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (17, 17, 1700, 1360, 170, 136, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (18, 18, 1800, 1440, 180, 144, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (19, 19, 1900, 1520, 190, 152, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (20, 20, 2000, 1600, 200, 160, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (21, 21, 2100, 1680, 210, 168, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (22, 22, 2200, 1760, 220, 176, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (23, 23, 2300, 1840, 230, 184, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (24, 24, 2400, 1920, 240, 192, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (25, 25, 2500, 2000, 250, 200, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (26, 26, 2600, 2080, 260, 208, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (27, 27, 2700, 2160, 270, 216, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (28, 28, 2800, 2240, 280, 224, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (29, 29, 2900, 2320, 290, 232, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (30, 30, 3000, 2400, 300, 240, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (31, 31, 3100, 2480, 310, 248, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (32, 32, 3200, 2560, 320, 256, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (33, 33, 3300, 2640, 330, 264, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (34, 34, 3400, 2720, 340, 272, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (35, 35, 3500, 2800, 350, 280, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (36, 36, 3600, 2880, 360, 288, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (37, 37, 3700, 2960, 370, 296, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (38, 38, 3800, 3040, 380, 304, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (39, 39, 3900, 3120, 390, 312, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (40, 40, 4000, 3200, 400, 320, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (41, 41, 4100, 3280, 410, 328, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (42, 42, 4200, 3360, 420, 336, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (43, 43, 4300, 3440, 430, 344, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (44, 44, 4400, 3520, 440, 352, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (45, 45, 4500, 3600, 450, 360, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (46, 46, 4600, 3680, 460, 368, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (47, 47, 4700, 3760, 470, 376, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (48, 48, 4800, 3840, 480, 384, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (49, 49, 4900, 3920, 490, 392, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (50, 50, 5000, 4000, 500, 400, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (51, 51, 5100, 4080, 510, 408, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (52, 52, 5200, 4160, 520, 416, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (53, 53, 5300, 4240, 530, 424, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (54, 54, 5400, 4320, 540, 432, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (55, 55, 5500, 4400, 550, 440, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (56, 56, 5600, 4480, 560, 448, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (57, 57, 5700, 4560, 570, 456, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (58, 58, 5800, 4640, 580, 464, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (59, 59, 5900, 4720, 590, 472, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (60, 60, 6000, 4800, 600, 480, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (61, 61, 6100, 4880, 610, 488, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (62, 62, 6200, 4960, 620, 496, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (63, 63, 6300, 5040, 630, 504, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (64, 64, 6400, 5120, 640, 512, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (65, 65, 6500, 5200, 650, 520, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (66, 66, 6600, 5280, 660, 528, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (67, 67, 6700, 5360, 670, 536, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (68, 68, 6800, 5440, 680, 544, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (69, 69, 6900, 5520, 690, 552, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (70, 70, 7000, 5600, 700, 560, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (71, 71, 7100, 5680, 710, 568, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (72, 72, 7200, 5760, 720, 576, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (73, 73, 7300, 5840, 730, 584, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (74, 74, 7400, 5920, 740, 592, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (75, 75, 7500, 6000, 750, 600, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (76, 76, 7600, 6080, 760, 608, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (77, 77, 7700, 6160, 770, 616, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (78, 78, 7800, 6240, 780, 624, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (79, 79, 7900, 6320, 790, 632, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (80, 80, 8000, 6400, 800, 640, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (81, 81, 8100, 6480, 810, 648, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (82, 82, 8200, 6560, 820, 656, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (83, 83, 8300, 6640, 830, 664, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (84, 84, 8400, 6720, 840, 672, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (85, 85, 8500, 6800, 850, 680, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (86, 86, 8600, 6880, 860, 688, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (87, 87, 8700, 6960, 870, 696, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (88, 88, 8800, 7040, 880, 704, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (89, 89, 8900, 7120, 890, 712, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (90, 90, 9000, 7200, 900, 720, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (91, 91, 9100, 7280, 910, 728, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (92, 92, 9200, 7360, 920, 736, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (93, 93, 9300, 7440, 930, 744, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (94, 94, 9400, 7520, 940, 752, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (95, 95, 9500, 7600, 950, 760, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (96, 96, 9600, 7680, 960, 768, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (97, 97, 9700, 7760, 970, 776, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (98, 98, 9800, 7840, 980, 784, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (99, 99, 9900, 7920, 990, 792, 0, 0, 5, '10');
INSERT INTO base_exp ("id", "lv", "exp", "exp2", "pexp", "pexp2", "fexp", "fexp2", "addAction", "reviveOp") VALUES (100, 100, 10000, 8000, 1000, 800, 0, 0, 5, '10');
