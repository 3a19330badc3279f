CREATE TABLE base_openfunc (
  "id" INTEGER PRIMARY KEY,
  "typeID" INTEGER,
  "name" TEXT,
  "name2" TEXT,
  "openType" INTEGER,
  "mid" INTEGER,
  "lv" INTEGER,
  "vipLv" INTEGER,
  "tip" INTEGER,
  "tipNext" INTEGER,
  "weakTip" INTEGER,
  "beforState" INTEGER,
  "enterType" INTEGER,
  "tipico" INTEGER,
  "lockico" INTEGER,
  "tweenTo" TEXT,
  "viewName" TEXT,
  "ico" TEXT,
  "info" TEXT
);
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (1, 1, 'Hero', '', 1, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, '', 'Hero', 'hero', '');
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (2, 2, 'Copy', '', 1, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, '', 'Copy', 'copy', '');
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (3, 3, 'Bag', '', 1, 0, 5, 0, 0, 0, 0, 0, 0, 0, 0, '', 'Bag', 'bag', '');
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (1301, 1301, 'Chat', '', 1, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, '', '', 'chat', '');
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (30029, 30029, 'Guild war', '', 1, 0, 0, 0, 0, 0, 0, 2, 1, 0, 0, '', 'GuildFightList', 'guildfight', '');
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (30001, 30001, 'Maid outing', '', 1, 0, 10, 0, 0, 0, 0, 0, 1, 0, 0, '', '', 'maidout', '');
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (75001, 2207, 'Hero gems', '', 1, 0, 10, 0, 0, 0, 0, 0, 1, 0, 0, '', '', '', '');
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (84001, 1801, 'Arena', '', 1, 0, 8, 2, 0, 0, 0, 2, 0, 0, 0, '', '', 'arena', '');
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (84002, 30019, 'Artifact', '', 2, 9202, 0, 0, 0, 0, 0, 2, 0, 0, -1, '', '', 'artifact', '');
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (86001, 2201, 'Monster cards', '', 1, 0, 10, 0, 0, 0, 0, 0, 1, 0, 0, '', '', '', '');
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (92001, 2401, 'Farm', '', 1, 0, 6, 0, 0, 0, 0, 0, 0, 0, 0, '', 'Farm', 'farm', '');
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (92002, 92002, 'Sky arena', 'Sky arena', 1, 0, 15, 0, 0, 1, 0, 0, 0, 0, 0, '', '', '', 'Duel other players on the floating isles');
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (92003, 92003, 'Dragon nest', 'Dragon nest', 1, 0, 15, 0, 0, 1, 0, 0, 0, 0, 0, '', '', '', 'Raid the dragon''s nest for its eggs');
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (92004, 92004, 'Star forge', 'Star forge', 1, 0, 30, 0, 0, 1, 0, 0, 0, 0, 0, '', '', '', 'Forge gear from fallen stars');
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (91001, 1401, 'Monster card draw', '', 1, 0, 12, 0, 0, 0, 0, 0, 1, 0, 0, '', '', '', '');
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (2301, 2301, 'World boss', '', 1, 0, 9, 0, 0, 0, 0, 0, 1, 0, 0, '', '', '', '');
INSERT INTO base_openfunc ("id", "typeID", "name", "name2", "openType", "mid", "lv", "vipLv", "tip", "tipNext", "weakTip", "beforState", "enterType", "tipico", "lockico", "tweenTo", "viewName", "ico", "info") VALUES (2902, 2902, 'Limited summon', 'Limited summon', 3, 9201, 0, 0, 1, 0, 0, 0, 1, -1, 0, '', '', '', 'Heroes that come for a few days only');
