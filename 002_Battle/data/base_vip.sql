CREATE TABLE base_vip (
  "id" INTEGER PRIMARY KEY,
  "lv" INTEGER,
  "raidsMaxNum" INTEGER,
  "headoff" INTEGER,
  "soulMax" INTEGER,
  "soulSP" INTEGER,
  "buyHeadOff" INTEGER,
  "resetEliteT" INTEGER,
  "shopTimes" INTEGER,
  "conNum" INTEGER,
  "highLv" INTEGER,
  "buyPhyT" INTEGER,
  "thumbs" INTEGER,
  "raidsMonster" TEXT,
  "touch" INTEGER,
  "needspar" INTEGER,
  "openlimit" INTEGER,
  "guildTimes" INTEGER,
  "crapsNum" INTEGER,
  "manitoNum" INTEGER,
  "signNum" INTEGER,
  "pigClean" INTEGER,
  "goldenTotal" INTEGER,
  "goldBoxOpen" INTEGER,
  "chestTime" REAL,
  "skillMaxTime" INTEGER,
  "friendLimit" INTEGER,
  "skillTimes" INTEGER
);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (1, 0, 20, 0, 1000, 10, 0, 0, 1, 0, 0, 2, 0, '', 0, 0, 0, 1, 1, 1, 1, 0, 0, 0, 1.0, 20, 20, 0);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (2, 1, 25, 0, 1100, 11, 0, 1, 1, 0, 0, 3, 0, '', 0, 100, 0, 1, 1, 1, 1, 0, 0, 0, 1.0, 21, 21, 1);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (3, 2, 30, 0, 1200, 12, 0, 2, 1, 0, 0, 4, 0, '', 0, 400, 0, 1, 1, 1, 1, 0, 0, 0, 1.0, 22, 22, 2);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (4, 3, 35, 0, 1300, 13, 0, 3, 1, 0, 0, 5, 0, '', 0, 900, 0, 1, 1, 1, 1, 0, 0, 0, 1.0, 23, 23, 3);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (5, 4, 40, 0, 1400, 14, 0, 4, 1, 0, 0, 6, 0, '', 0, 1600, 0, 1, 1, 1, 1, 0, 0, 0, 1.0, 24, 24, 4);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (6, 5, 45, 0, 1500, 15, 0, 5, 1, 0, 0, 7, 0, '', 0, 2500, 0, 1, 1, 1, 1, 0, 0, 0, 1.0, 25, 25, 5);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (7, 6, 50, 0, 1600, 16, 0, 6, 1, 0, 0, 8, 0, '', 0, 3600, 0, 1, 1, 1, 1, 0, 0, 0, 1.0, 26, 26, 6);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (8, 7, 55, 0, 1700, 17, 0, 7, 1, 0, 0, 9, 0, '', 0, 4900, 0, 1, 1, 1, 1, 0, 0, 0, 1.0, 27, 27, 7);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (9, 8, 60, 0, 1800, 18, 0, 8, 1, 0, 0, 10, 0, '', 0, 6400, 0, 1, 1, 1, 1, 0, 0, 0, 1.0, 28, 28, 8);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (10, 9, 65, 0, 1900, 19, 0, 9, 1, 0, 0, 11, 0, '', 0, 8100, 0, 1, 1, 1, 1, 0, 0, 0, 1.0, 29, 29, 9);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (11, 10, 70, 0, 2000, 20, 0, 10, 1, 0, 0, 12, 0, '', 0, 10000, 0, 1, 1, 1, 1, 0, 0, 0, 1.0, 30, 30, 10);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (12, 11, 75, 0, 2100, 21, 0, 11, 1, 0, 0, 13, 0, '', 0, 12100, 0, 1, 1, 1, 1, 0, 0, 0, 1.0, 31, 31, 11);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (13, 12, 80, 0, 2200, 22, 0, 12, 1, 0, 0, 14, 0, '', 0, 14400, 0, 1, 1, 1, 1, 0, 0, 0, 1.0, 32, 32, 12);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (14, 13, 85, 0, 2300, 23, 0, 13, 1, 0, 0, 15, 0, '', 0, 16900, 0, 1, 1, 1, 1, 0, 0, 0, 1.0, 33, 33, 13);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (15, 14, 90, 0, 2400, 24, 0, 14, 1, 0, 0, 16, 0, '', 0, 19600, 0, 1, 1, 1, 1, 0, 0, 0, 1.0, 34, 34, 14);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (16, 15, 95, 0, 2500, 25, 0, 15, 1, 0, 0, 17, 0, '', 0, 22500, 0, 1, 1, 1, 1, 0, 0, 0, 1.0, 35, 35, 15);
