CREATE TABLE base_game_data (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "keyValue" TEXT,
  "data" TEXT,
  "dataFormat" TEXT,
  "info" TEXT
);
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (1, 'skillLvData', '', '2,3', 'int,int', 'skill level of enemies (roleType 0) and of others: the highest level of the role''s and of the heroes'' skills');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (2, 'ratioSkillBuffDuration', '', '1,0', 'float,float', '');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (3, 'skillBuffAtLeastTime', '', '1', 'float', '');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (4, 'ratioSkillCD', '', '0.02,0.5', 'float,float', '');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (5, 'ratioSkillFightPower', '', '1', 'float', '');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (6, 'ratioSkillFightPowerHero', '', '1', 'float', '');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (7, 'ratioFightPowerSkill', '', '1,1', 'float,float', '');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (8, 'ratioFightPowerProperty', '', '0.25,2,1,1', 'float,float,float,float', '');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (9, 'ratioAtkFight', '', '1', 'float', '');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (10, 'ratio2AtkFight', '', '1', 'float', '');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (11, 'ratioPetBaseProperty', '', '0.1', 'float', '');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (12, 'ratioSkillLvProperty', '', '0.1,0.1', 'float,float', '');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (13, 'ratioAtk2', '', '0.1,0.1', 'float,float', '');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (14, 'ratioUserSkillBuffStart', '', '0.3,0.1', 'float,float', '');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (15, 'ratioEquip', '', '0.1', 'float', '');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (16, 'ratioHPPer', '', '1', 'float', '');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (17, 'ratioRideProperty', '', '1', 'float', '');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (9401, 'equipLvMax', '', '60', 'int', 'highest gear level');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (75001, 'equipMasterData', '', '5,10,5,2', 'int,int,int,int', 'equipment master: strengthen tiers, gear levels a tier, refine tiers, refine ranks a tier');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (95001, 'rankListRefreshTime', '', '79200', 'int', 'new-server rankings: the time of day they are settled, in seconds');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (90001, 'skillReset', '', '500', 'int', 'spar a skill point reset costs');
INSERT INTO base_game_data ("id", "name", "keyValue", "data", "dataFormat", "info") VALUES (101001, 'formationNum', '', '5,5', 'int,int', 'formation slots: the front line (positions 1-5; the ladder''s backups stand at 11 and 12) and the slots the formation screen shows');
