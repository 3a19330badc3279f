CREATE TABLE base_language (
  "id" INTEGER PRIMARY KEY,
  "ch" TEXT,
  "language" TEXT
);
INSERT INTO base_language ("id", "ch", "language") VALUES (1, '确定', 'OK');
INSERT INTO base_language ("id", "ch", "language") VALUES (8, '钻石不足', 'Not enough diamonds');
INSERT INTO base_language ("id", "ch", "language") VALUES (2, '取消', 'Cancel');
INSERT INTO base_language ("id", "ch", "language") VALUES (4, '前往充值', 'Top up');
INSERT INTO base_language ("id", "ch", "language") VALUES (17, '购买成功', 'Bought');
INSERT INTO base_language ("id", "ch", "language") VALUES (15013, '#级开放聊天', 'Chat opens at level #');
INSERT INTO base_language ("id", "ch", "language") VALUES (15014, '请输入聊天内容', 'Please enter a message');
INSERT INTO base_language ("id", "ch", "language") VALUES (15015, '发言过于频繁', 'You are sending too often');
INSERT INTO base_language ("id", "ch", "language") VALUES (40008, 'US$#', 'US$#');
INSERT INTO base_language ("id", "ch", "language") VALUES (40009, '#钻石' || char(10) || '赠送#钻石', '# spar' || char(10) || 'bonus # spar');
INSERT INTO base_language ("id", "ch", "language") VALUES (40010, '倍', 'x');
INSERT INTO base_language ("id", "ch", "language") VALUES (41005, '再充值#钻石升级', '# spar more to the next level');
INSERT INTO base_language ("id", "ch", "language") VALUES (23102, '公会名称长度为3-20个字符', 'A guild name takes 3 to 20 characters');
INSERT INTO base_language ("id", "ch", "language") VALUES (23104, '公会创建成功', 'Guild created');
INSERT INTO base_language ("id", "ch", "language") VALUES (23107, '成员', 'Members');
INSERT INTO base_language ("id", "ch", "language") VALUES (23098, '申请', 'Apply');
INSERT INTO base_language ("id", "ch", "language") VALUES (23108, '等级要求:', 'Level from ');
INSERT INTO base_language ("id", "ch", "language") VALUES (23109, '战力要求:', 'Power from ');
INSERT INTO base_language ("id", "ch", "language") VALUES (25003, '刷新太频繁，请稍后再试', 'Refreshing too often, try again shortly');
INSERT INTO base_language ("id", "ch", "language") VALUES (43024, '今日挑战次数已用完', 'No attempts left on this stage today');
INSERT INTO base_language ("id", "ch", "language") VALUES (34031, '今日领取:', 'Collected today: ');
INSERT INTO base_language ("id", "ch", "language") VALUES (34032, '没有可领取的体力', 'No stamina to collect');
INSERT INTO base_language ("id", "ch", "language") VALUES (34034, '赠送体力x', 'Sent you stamina x');
