CREATE TABLE base_worldboss (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "type" INTEGER,
  "times" INTEGER,
  "invite" INTEGER,
  "fid" INTEGER,
  "pet" TEXT,
  "award" TEXT
);
INSERT INTO base_worldboss ("id", "name", "type", "times", "invite", "fid", "pet", "award") VALUES (1, 'Stone giant', 1, 3, 5, 76001, '1001,1002', 'gold:1000');
