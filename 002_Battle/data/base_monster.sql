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
