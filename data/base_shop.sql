CREATE TABLE base_shop (
  "id" INTEGER PRIMARY KEY,
  "type" INTEGER,
  "price" INTEGER,
  "payType" TEXT,
  "award" TEXT,
  "hot" INTEGER,
  "isShow" INTEGER
);
INSERT INTO base_shop ("id", "type", "price", "payType", "award", "hot", "isShow") VALUES (1, 1, 20, 'spar', 'i_1101_0:1', 1, 1);
INSERT INTO base_shop ("id", "type", "price", "payType", "award", "hot", "isShow") VALUES (2, 1, 500, 'spar', 'i_1101_0:10', 1, 1);
INSERT INTO base_shop ("id", "type", "price", "payType", "award", "hot", "isShow") VALUES (9301, 3, 800, 'spar', 'dr_302:1', 0, 0);
INSERT INTO base_shop ("id", "type", "price", "payType", "award", "hot", "isShow") VALUES (1011, 9, 30, 'spar', 'i_1011', 0, 0);
INSERT INTO base_shop ("id", "type", "price", "payType", "award", "hot", "isShow") VALUES (9702, 3, 900, 'spar', 'r_9702:1', 0, 0);
INSERT INTO base_shop ("id", "type", "price", "payType", "award", "hot", "isShow") VALUES (86001, 9, 50, 'spar', 'i_1043', 0, 1);
INSERT INTO base_shop ("id", "type", "price", "payType", "award", "hot", "isShow") VALUES (90001, 9, 60, 'spar', 'i_90001', 0, 0);
