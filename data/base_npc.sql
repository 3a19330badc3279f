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
INSERT INTO base_npc ("id", "name", "scene", "nid", "talkBtnName", "talkInfo", "viewName") VALUES (9202, 'Captain Lin', 1, 9202, '', 'Keep your blade sharp, the roads are not safe.', 'none');
INSERT INTO base_npc ("id", "name", "scene", "nid", "talkBtnName", "talkInfo", "viewName") VALUES (9203, 'Smith Hu', 1, 9203, '', 'Fine steel takes time.', 'none');
