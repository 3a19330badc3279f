CREATE TABLE base_mission (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "isMain" INTEGER,
  "type" INTEGER,
  "pre_mission" INTEGER,
  "open_mission" INTEGER,
  "lv" INTEGER,
  "c_id" INTEGER,
  "c_num" INTEGER,
  "property" TEXT,
  "jump" TEXT,
  "open" TEXT,
  "npc" INTEGER,
  "talk" TEXT,
  "npcEnd" INTEGER,
  "talkEnd" TEXT,
  "info" TEXT,
  "award_gold" INTEGER,
  "award_exp" INTEGER,
  "award" TEXT
);
INSERT INTO base_mission ("id", "name", "isMain", "type", "pre_mission", "open_mission", "lv", "c_id", "c_num", "property", "jump", "open", "npc", "talk", "npcEnd", "talkEnd", "info", "award_gold", "award_exp", "award") VALUES (9201, 'The western road', 1, 1, 0, 9202, 1, 13, 1, '', 'CopySelect', '', 9202, '{npc}Bandits hold the western road, {user}. Clear them out.|{me}Consider it done.', 9203, '{npc}So the western road is clear? Then this is yours, as promised.|{me}Thank you, smith.', 'Clear the first campaign stage', 300, 50, '');
INSERT INTO base_mission ("id", "name", "isMain", "type", "pre_mission", "open_mission", "lv", "c_id", "c_num", "property", "jump", "open", "npc", "talk", "npcEnd", "talkEnd", "info", "award_gold", "award_exp", "award") VALUES (9202, 'Patrol duty', 1, 1, 9201, 0, 1, 13, 3, '', 'CopySelect', '', 9202, '{npc}Well met, {user}. The guard needs more hands on patrol.|{me}Count me in, captain.', 0, '{npc}Good work out there, the patrol is done.', 'Clear three campaign stages', 500, 80, '');
