CREATE TABLE base_seven (
  "id" INTEGER PRIMARY KEY,
  "days" INTEGER,
  "type" INTEGER,
  "paging" INTEGER,
  "name" TEXT,
  "info" TEXT,
  "property" TEXT
);
INSERT INTO base_seven ("id", "days", "type", "paging", "name", "info", "property") VALUES (9101, 1, 3, 0, 'Welcome', 'Log in and clear stages', '1#gold:5000#Log in once#Copy' || char(10) || '3#spar:20#Clear 3 stages#Copy');
INSERT INTO base_seven ("id", "days", "type", "paging", "name", "info", "property") VALUES (9102, 1, 5, 1, 'Grow', 'Raise the team', '15#i_2001:3#Reach level 15#HeroPet');
INSERT INTO base_seven ("id", "days", "type", "paging", "name", "info", "property") VALUES (9103, 1, 3, 2, 'Draw', 'Draw heroes', '2#gold:2000#Draw twice#Copy');
INSERT INTO base_seven ("id", "days", "type", "paging", "name", "info", "property") VALUES (9104, 1, 9, 3, 'Bargain', 'Half price for day 1', '300#600#i_2001:10#Exp bottle pack#100#1');
