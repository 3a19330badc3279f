CREATE TABLE base_npc (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "scene" INTEGER,
  "nid" INTEGER,
  "talkBtnName" TEXT,
  "talkInfo" TEXT,
  "viewName" TEXT
);
INSERT INTO base_npc ("id", "name", "scene", "nid", "talkBtnName", "talkInfo", "viewName") VALUES (9201, 'Elder Mo', 1, 9201, '', 'Welcome to town, traveller. The square is safe by day.', 'none');
