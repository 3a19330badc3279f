CREATE TABLE base_point_shop (
  "id" INTEGER PRIMARY KEY,
  "award" TEXT,
  "payType" INTEGER,
  "price" INTEGER,
  "hot" INTEGER,
  "isShow" INTEGER
);
INSERT INTO base_point_shop ("id", "award", "payType", "price", "hot", "isShow") VALUES (72001, 'i_2001:5', 1, 80, 1, 1);
INSERT INTO base_point_shop ("id", "award", "payType", "price", "hot", "isShow") VALUES (72002, 'gold:20000', 1, 500, 0, 1);
