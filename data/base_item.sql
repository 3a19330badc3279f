CREATE TABLE base_item (
  "id" INTEGER PRIMARY KEY,
  "career" INTEGER,
  "name" TEXT,
  "type" INTEGER,
  "quality" INTEGER,
  "property" TEXT,
  "maxInBag" INTEGER,
  "info" TEXT,
  "source" TEXT,
  "urlPic" TEXT,
  "reviveCost" REAL
);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (1, 0, 'Gold', 1, 2, '', 999, 'Gold', '', 'item_1', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (2, 0, 'Spar', 1, 2, '', 999, 'Spar', '', 'item_2', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (5, 0, 'Stamina', 1, 2, '', 999, 'Stamina', '', 'item_5', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (10, 0, 'Gift', 1, 2, '', 999, 'Gifts for the maid', '', 'item_10', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (2001, 0, 'Exp bottle', 5, 2, '{"pexp":100}', 999, 'Exp bottle', '', 'item_2001', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (2101, 0, 'Refine dust', 6, 2, '{"type":0,"exp":10,"multiple":1}', 999, 'Refine dust', '', 'item_2101', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (2201, 0, 'Lucky paper', 7, 2, '{"prob":0.1}', 999, 'Lucky paper', '', 'item_2201', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (1101, 0, 'Gold box', 1, 2, '{"open":"gold:100"}', 999, 'Opens into 100 gold', '', 'item_1101', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (1000, 0, 'Exp potion', 5, 2, '{"pexp":1}', 999, 'Exp potion', '', 'item_1000', 1);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (1001, 0, 'Exp flask', 5, 2, '{"pexp":50}', 999, 'Exp flask', '', 'item_1001', 3);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (1002, 0, 'Exp jar', 5, 2, '{"pexp":100}', 999, 'Exp jar', '', 'item_1002', 5);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (1003, 0, 'Exp barrel', 5, 2, '{"pexp":200}', 999, 'Exp barrel', '', 'item_1003', 8);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (1004, 0, 'Exp vat', 5, 2, '{"pexp":500}', 999, 'Exp vat', '', 'item_1004', 15);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (9101, 0, 'Carrot seed', 4, 2, '{"needTime":600,"gain":"i_9111:5","cost":"gold:100","isCanBuy":1}', 999, 'Grows 5 carrots in 10 minutes', '', 'item_9101', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (9102, 0, 'Golden wheat seed', 4, 3, '{"needTime":3600,"gain":"gold:2000","cost":"gold:8000","isCanBuy":1}', 999, 'Grows 2000 gold in an hour', '', 'item_9102', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (9111, 0, 'Carrot', 1, 2, '', 999, 'A carrot from the farm', '', 'item_9111', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (1011, 0, 'Evolve stone', 6, 3, '{"type":0,"exp":10,"multiple":1}', 999, 'Evolves a mount at its top level', '', 'item_1011', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (9401, 0, 'Rise stone', 5, 3, '', 999, 'Raises gear to its next tier', '', 'item_9401', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (77001, 0, 'Sun shard', 5, 3, '', 999, 'Raises the Sun disk to its next tier', '', 'item_77001', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (77002, 0, 'Moon shard', 5, 3, '', 999, 'Raises the Moon blade to its next tier', '', 'item_77002', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (1043, 0, 'Horn', 1, 2, '', 999, 'Sends a message to the whole world', '', 'item_1043', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (89001, 0, 'Dragon blade shard', 3, 5, '{"num":10,"equipID":"89002","per":10}', 999, 'Ten shards make a Dragon blade', '', 'item_89001', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (88501, 0, 'Wish bead', 6, 3, '{"index":0}', 999, 'Wish bead', '', 'item_88501', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (88502, 0, 'Wish candle', 6, 2, '{"index":1}', 999, 'Wish candle', '', 'item_88502', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (95002, 0, 'Wind boots shard', 3, 3, '{"num":10,"equipID":"95001","per":10}', 999, 'Ten shards make Wind boots', '', 'item_95002', 0);
INSERT INTO base_item ("id", "career", "name", "type", "quality", "property", "maxInBag", "info", "source", "urlPic", "reviveCost") VALUES (90001, 0, 'God stone', 2, 3, '', 999, 'Breaks a hero''s spirit through to its next rank', '', 'item_90001', 0);
