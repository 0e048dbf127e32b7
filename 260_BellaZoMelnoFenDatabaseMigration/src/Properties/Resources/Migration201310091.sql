-- MelnoFen: report templates by key, their texts in versions.
CREATE TABLE `report_template` (
  `id` INT UNSIGNED NOT NULL AUTO_INCREMENT,
  `key` VARCHAR(255) NOT NULL,
  `user_creation` INT UNSIGNED NULL,
  `time_creation` DATETIME NOT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `report_template_data` (
  `id` INT UNSIGNED NOT NULL AUTO_INCREMENT,
  `report_template` INT UNSIGNED NOT NULL,
  `number` VARCHAR(100) NOT NULL,
  `name` VARCHAR(255) NOT NULL,
  `description` TEXT NOT NULL,
  `template` TEXT NULL,
  `user_creation` INT UNSIGNED NULL,
  `time_creation` DATETIME NOT NULL,
  PRIMARY KEY (`id`),
  KEY `report_template` (`report_template`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;
