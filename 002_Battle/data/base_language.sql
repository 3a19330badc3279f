CREATE TABLE base_language (
  "id" INTEGER PRIMARY KEY,
  "ch" TEXT,
  "language" TEXT
);
INSERT INTO base_language ("id", "ch", "language") VALUES (1, '确定', 'OK');
INSERT INTO base_language ("id", "ch", "language") VALUES (2, '取消', 'Cancel');
INSERT INTO base_language ("id", "ch", "language") VALUES (15013, '#级开放聊天', 'Chat opens at level #');
INSERT INTO base_language ("id", "ch", "language") VALUES (15014, '请输入聊天内容', 'Please enter a message');
INSERT INTO base_language ("id", "ch", "language") VALUES (15015, '发言过于频繁', 'You are sending too often');
INSERT INTO base_language ("id", "ch", "language") VALUES (40008, 'US$#', 'US$#');
INSERT INTO base_language ("id", "ch", "language") VALUES (40009, '#钻石' || char(10) || '赠送#钻石', '# spar' || char(10) || 'bonus # spar');
INSERT INTO base_language ("id", "ch", "language") VALUES (40010, '倍', 'x');
INSERT INTO base_language ("id", "ch", "language") VALUES (41005, '再充值#钻石升级', '# spar more to the next level');
