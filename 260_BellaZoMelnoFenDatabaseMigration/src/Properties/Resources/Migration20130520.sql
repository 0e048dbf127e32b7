-- MelnoFen: named settings, per user or for all (user NULL); each save adds a new setting and its values.
CREATE TABLE `setting` (
  `id` INT UNSIGNED NOT NULL AUTO_INCREMENT,
  `name` VARCHAR(255) NOT NULL,
  `user` INT UNSIGNED NULL,
  `user_creation` INT UNSIGNED NULL,
  `time_creation` DATETIME NOT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `setting_data` (
  `id` INT UNSIGNED NOT NULL AUTO_INCREMENT,
  `setting` INT UNSIGNED NOT NULL,
  `array_index` INT UNSIGNED NOT NULL,
  `value` TEXT NULL,
  `user_creation` INT UNSIGNED NULL,
  `time_creation` DATETIME NOT NULL,
  PRIMARY KEY (`id`),
  KEY `setting` (`setting`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;
