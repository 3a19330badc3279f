CREATE TABLE base_worldboss_award (
  "id" INTEGER PRIMARY KEY,
  "start" INTEGER,
  "end" INTEGER,
  "award" TEXT
);
