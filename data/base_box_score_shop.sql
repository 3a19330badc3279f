CREATE TABLE base_box_score_shop (
  "id" INTEGER PRIMARY KEY,
  "name" TEXT,
  "award" TEXT,
  "quality" INTEGER,
  "info" TEXT
);
INSERT INTO base_box_score_shop ("id", "name", "award", "quality", "info") VALUES (78001, 'Archer fragments', 'pf_1002', 3, '0,5|10,10|200,300');
INSERT INTO base_box_score_shop ("id", "name", "award", "quality", "info") VALUES (78002, 'Mage fragments', 'pf_1003', 3, '0|20|500');
