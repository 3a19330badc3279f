CREATE TABLE base_monster (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "quality" INTEGER,
  "untie" INTEGER,
  "card" INTEGER,
  "chapter" INTEGER,
  "price" INTEGER,
  "groupid" INTEGER,
  "info" TEXT,
  "urlPic" TEXT
);
INSERT INTO base_monster ("id", "name", "quality", "untie", "card", "chapter", "price", "groupid", "info", "urlPic") VALUES (9601, 'Slime', 1, 2, 0, 1, 5, 9601, 'A slime', '9601');
INSERT INTO base_monster ("id", "name", "quality", "untie", "card", "chapter", "price", "groupid", "info", "urlPic") VALUES (9602, 'Bat', 1, 0, 0, 1, 5, 9601, 'A bat', '9602');
INSERT INTO base_monster ("id", "name", "quality", "untie", "card", "chapter", "price", "groupid", "info", "urlPic") VALUES (9603, 'Wolf', 2, 0, 0, 1, 10, 9603, 'A wolf', '9603');
INSERT INTO base_monster ("id", "name", "quality", "untie", "card", "chapter", "price", "groupid", "info", "urlPic") VALUES (9604, 'Hill Wolf', 2, 0, 0, 2, 10, 9604, 'A grey wolf', '9604');
INSERT INTO base_monster ("id", "name", "quality", "untie", "card", "chapter", "price", "groupid", "info", "urlPic") VALUES (9701, 'Mud Golem', 3, 4, 2, 0, 2, 0, 'A golem from the old well', '9701');
INSERT INTO base_monster ("id", "name", "quality", "untie", "card", "chapter", "price", "groupid", "info", "urlPic") VALUES (9702, 'Wisp', 2, 3, 8, 0, 8, 0, 'A light over the well', '9702');
