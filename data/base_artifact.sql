CREATE TABLE base_artifact (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "spec" TEXT,
  "award" TEXT,
  "open" TEXT,
  "param" TEXT,
  "line" TEXT,
  "status" INTEGER,
  "content" TEXT,
  "info" TEXT
);
INSERT INTO base_artifact ("id", "name", "spec", "award", "open", "param", "line", "status", "content", "info") VALUES (1, 'Sun disk', '1,2,3,4,5,6,7,8', '4,10|8,25', 'Clear stage 1-5 to awaken', '', '1_2,2_3,3_4,4_5,5_6,6_7,7_8', 1, '', 'A disk that holds the sun');
INSERT INTO base_artifact ("id", "name", "spec", "award", "open", "param", "line", "status", "content", "info") VALUES (2, 'Moon blade', '9,10,11,12,13,14,15,16', '4,10|8,25', 'Reach level 40 to awaken', '', '1_2,2_3,3_4,4_5,5_6,6_7,7_8', 1, '', 'A blade of moonlight');
INSERT INTO base_artifact ("id", "name", "spec", "award", "open", "param", "line", "status", "content", "info") VALUES (3, 'Star crown', '17,18,19,20,21,22,23,24', '', 'Reach VIP 3 to awaken', '', '', 0, '', 'A crown of stars');
INSERT INTO base_artifact ("id", "name", "spec", "award", "open", "param", "line", "status", "content", "info") VALUES (4, 'Storm horn', '25,26,27,28,29,30,31,32', '', 'Coming soon', '', '', 0, '', 'A horn that calls storms');
