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
INSERT INTO base_language ("id", "ch", "language") VALUES (38027, '未绑定', 'Not bound');
INSERT INTO base_language ("id", "ch", "language") VALUES (38044, '修改成功', 'Successfully changed!');
INSERT INTO base_language ("id", "ch", "language") VALUES (38061, '请输入手机号码', 'Enter your phone number');
INSERT INTO base_language ("id", "ch", "language") VALUES (38062, '已绑定', 'Bound');
INSERT INTO base_language ("id", "ch", "language") VALUES (38063, '账号已绑定', 'This account is bound');
INSERT INTO base_language ("id", "ch", "language") VALUES (38064, '请输入4位以上账号', 'Choose a username of 4 characters or more');
INSERT INTO base_language ("id", "ch", "language") VALUES (38065, '邮箱已绑定', 'This e-mail is bound');
INSERT INTO base_language ("id", "ch", "language") VALUES (38066, '请输入邮箱', 'Enter your e-mail');
INSERT INTO base_language ("id", "ch", "language") VALUES (38068, '账号长度需4位以上', 'Username must be 4 characters or longer');
INSERT INTO base_language ("id", "ch", "language") VALUES (46005, '主角不能下阵', 'Your own role stays in the line-up');
