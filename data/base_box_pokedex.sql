CREATE TABLE base_box_pokedex (
  "id" INTEGER PRIMARY KEY,
  "award" TEXT,
  "name" TEXT,
  "ratio" TEXT,
  "pitNum" TEXT,
  "lastNum" TEXT,
  "rebate" TEXT
);
INSERT INTO base_box_pokedex ("id", "award", "name", "ratio", "pitNum", "lastNum", "rebate") VALUES (78001, 'mo_9601:1', 'Slime chest', '50', '1', '0', '0');
INSERT INTO base_box_pokedex ("id", "award", "name", "ratio", "pitNum", "lastNum", "rebate") VALUES (78002, 'mo_9602:1', 'Bat chest', '30', '0', '2', '0');
INSERT INTO base_box_pokedex ("id", "award", "name", "ratio", "pitNum", "lastNum", "rebate") VALUES (78003, 'i_9111:5', 'Old chest', '20', '0', '0', '0');
