CREATE TABLE base_maid_exp (
  "id" INTEGER PRIMARY KEY,
  "mid" INTEGER,
  "lv" INTEGER,
  "exp" INTEGER,
  "proRole" TEXT,
  "proPet" TEXT,
  "talentlv" INTEGER,
  "info" TEXT,
  "goldlv" INTEGER,
  "giftlv" INTEGER,
  "boxlv" INTEGER
);
INSERT INTO base_maid_exp ("id", "mid", "lv", "exp", "proRole", "proPet", "talentlv", "info", "goldlv", "giftlv", "boxlv") VALUES (1, 1, 1, 100, '{"attack":10}', '', 0, '', 0, 0, 0);
INSERT INTO base_maid_exp ("id", "mid", "lv", "exp", "proRole", "proPet", "talentlv", "info", "goldlv", "giftlv", "boxlv") VALUES (2, 1, 2, 200, '{"attack":20}', '', 1, '', 1, 1, 1);
INSERT INTO base_maid_exp ("id", "mid", "lv", "exp", "proRole", "proPet", "talentlv", "info", "goldlv", "giftlv", "boxlv") VALUES (88001, 88001, 0, 100, '', '', 0, '', 0, 0, 0);
INSERT INTO base_maid_exp ("id", "mid", "lv", "exp", "proRole", "proPet", "talentlv", "info", "goldlv", "giftlv", "boxlv") VALUES (88002, 88001, 1, 100, '{"attack":10}', '', 0, '', 0, 0, 0);
