CREATE TABLE base_fight (
  "id" INTEGER PRIMARY KEY,
  "data" TEXT
);
INSERT INTO base_fight ("id", "data") VALUES (1011, '{"scene": "Scene_Fight_1", "time": 180, "rolePos": 0, "wave": [{"bgm": "fight", "enemys": [{"eid": 3001, "ai": 1, "aiIdle": 2, "num": 1, "pos": 0, "skillLv": 1}, {"eid": 3001, "ai": 1, "aiIdle": 2, "num": 1, "pos": 1, "skillLv": 1}]}, {"bgm": "fight", "enemys": [{"eid": 3002, "ai": 1, "aiIdle": 2, "num": 1, "pos": 2, "skillLv": 1}]}]}');
INSERT INTO base_fight ("id", "data") VALUES (1012, '{"scene": "Scene_Fight_1", "time": 180, "rolePos": 0, "wave": [{"bgm": "fight", "enemys": [{"eid": 3001, "ai": 1, "aiIdle": 2, "num": 1, "pos": 0, "skillLv": 1}]}, {"bgm": "fight", "enemys": [{"eid": 3002, "ai": 1, "aiIdle": 2, "num": 1, "pos": 2, "skillLv": 1, "change": {"isEnemy": 1, "id": 3003, "cHp": 0.8, "hpR": 1, "atkR": 1.5, "defWR": 8, "defMR": 8}}]}]}');
INSERT INTO base_fight ("id", "data") VALUES (1, '{"scene": "Scene_Fight_tower", "time": 180, "rolePos": 0, "wave": [{"bgm": "fight", "enemys": [{"eid": 3001, "ai": 1, "aiIdle": 2, "num": 1, "pos": 0, "skillLv": 1}]}]}');
INSERT INTO base_fight ("id", "data") VALUES (9001, '{"scene": "Scene_Fight_1", "time": 60, "rolePos": 0, "wave": [{"bgm": "fight", "enemys": [{"eid": 3002, "ai": 1, "aiIdle": 2, "num": 1, "pos": 2, "skillLv": 1, "boss": 1, "hpR": 20}]}]}');
INSERT INTO base_fight ("id", "data") VALUES (76001, '{"scene": "Scene_Fight_1", "time": 60, "rolePos": 0, "wave": [{"bgm": "fight", "enemys": [{"eid": 3002, "ai": 1, "aiIdle": 2, "num": 1, "pos": 2, "skillLv": 1, "boss": 1, "hpR": 20}]}]}');
INSERT INTO base_fight ("id", "data") VALUES (82001, '{"scene": "Scene_Fight_1", "time": 90, "rolePos": 0, "wave": [{"bgm": "fight", "enemys": [{"eid": 82001, "ai": 1, "aiIdle": 2, "num": 1, "pos": 0, "skillLv": 1}]}]}');
INSERT INTO base_fight ("id", "data") VALUES (96500, '{"scene": "Scene_Fight_3", "time": 120, "rolePos": 0, "wave": [{"bgm": "fight", "enemys": [{"eid": 3001, "ai": 1, "aiIdle": 2, "num": 1, "pos": 0, "skillLv": 1}, {"eid": 3001, "ai": 1, "aiIdle": 2, "num": 1, "pos": 1, "skillLv": 1}]}]}');
