CREATE TABLE base_flower (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "openVip" INTEGER,
  "price" INTEGER,
  "give" TEXT,
  "gain" TEXT
);
INSERT INTO base_flower ("id", "name", "openVip", "price", "give", "gain") VALUES (1, 'Rose', 0, 0, 'flower:1', 'social:1,action:2');
INSERT INTO base_flower ("id", "name", "openVip", "price", "give", "gain") VALUES (2, 'Lily', 0, 500, 'flower:9', 'social:9');
