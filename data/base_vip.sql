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
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (1, 0, 0, 0, 200, 5, 0, 0, 1, 0, 0, 1, 0, '', 3, 0, 0, 0, 0, 1, 0, 0, 5, 0, 1.0, 10, 20, 1);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (2, 1, 1, 0, 300, 6, 0, 1, 2, 0, 0, 2, 0, '', 4, 100, 0, 0, 0, 2, 1, 0, 0, 0, 1.0, 10, 20, 2);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (3, 2, 2, 0, 400, 8, 0, 2, 3, 0, 0, 3, 0, '', 5, 500, 0, 0, 2, 3, 2, 0, 0, 1, 1.0, 10, 20, 3);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (4, 3, 3, 0, 500, 10, 0, 3, 4, 0, 0, 4, 0, '', 6, 1000, 0, 0, 0, 4, 3, 0, 0, 0, 1.0, 10, 20, 4);
INSERT INTO base_vip ("id", "lv", "raidsMaxNum", "headoff", "soulMax", "soulSP", "buyHeadOff", "resetEliteT", "shopTimes", "conNum", "highLv", "buyPhyT", "thumbs", "raidsMonster", "touch", "needspar", "openlimit", "guildTimes", "crapsNum", "manitoNum", "signNum", "pigClean", "goldenTotal", "goldBoxOpen", "chestTime", "skillMaxTime", "friendLimit", "skillTimes") VALUES (74001, 4, 3, 3, 600, 12, 2, 0, 4, 0, 0, 4, 3, '', 8, 2000, 0, 0, 0, 4, 3, 1, 0, 0, 1.0, 10, 20, 4);
