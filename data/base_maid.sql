CREATE TABLE base_maid (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "preid" INTEGER,
  "nextid" INTEGER,
  "max" INTEGER,
  "openGift" INTEGER,
  "giftNum" INTEGER,
  "spar" INTEGER,
  "highSpar" INTEGER,
  "conSpar" INTEGER,
  "exp" INTEGER,
  "talk1" TEXT,
  "pic1" TEXT,
  "talk2" TEXT,
  "pic2" TEXT,
  "resName" TEXT
);
INSERT INTO base_maid ("id", "name", "preid", "nextid", "max", "openGift", "giftNum", "spar", "highSpar", "conSpar", "exp", "talk1", "pic1", "talk2", "pic2", "resName") VALUES (1, 'Alice', 0, 0, 10, 5, 5, 100, 50, 20, 10, '', '', '', '', 'maid_1');
INSERT INTO base_maid ("id", "name", "preid", "nextid", "max", "openGift", "giftNum", "spar", "highSpar", "conSpar", "exp", "talk1", "pic1", "talk2", "pic2", "resName") VALUES (88001, 'Bella', 0, 88002, 10, 5, 5, 100, 50, 20, 10, '', '', '', '', 'maid_1');
INSERT INTO base_maid ("id", "name", "preid", "nextid", "max", "openGift", "giftNum", "spar", "highSpar", "conSpar", "exp", "talk1", "pic1", "talk2", "pic2", "resName") VALUES (88002, 'Cara', 88001, 0, 10, 5, 5, 100, 50, 20, 10, '', '', '', '', 'maid_1');
