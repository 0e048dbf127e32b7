-- MelnoFen: the executed migrations, service messages that block the start, users and their rights.
CREATE TABLE IF NOT EXISTS `migration` (
  `id` INT UNSIGNED NOT NULL AUTO_INCREMENT,
  `solution` VARCHAR(100) NOT NULL,
  `date` DATE NOT NULL,
  `number` INT NOT NULL,
  `intermediate_can_accept` ENUM('True', 'False') NOT NULL DEFAULT 'False',
  `time_creation` TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `service` (
  `id` INT UNSIGNED NOT NULL AUTO_INCREMENT,
  `message` TEXT NOT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `user` (
  `id` INT UNSIGNED NOT NULL AUTO_INCREMENT,
  `login` VARCHAR(100) NOT NULL,
  `user_creation` INT UNSIGNED NULL,
  `time_creation` DATETIME NOT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `user_deletion` (
  `id` INT UNSIGNED NOT NULL AUTO_INCREMENT,
  `user` INT UNSIGNED NOT NULL,
  `user_creation` INT UNSIGNED NULL,
  `time_creation` DATETIME NOT NULL,
  PRIMARY KEY (`id`),
  KEY `user` (`user`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `user_data` (
  `id` INT UNSIGNED NOT NULL AUTO_INCREMENT,
  `user` INT UNSIGNED NOT NULL,
  `passhash` VARCHAR(255) NULL,
  `forename` VARCHAR(100) NULL,
  `surname` VARCHAR(100) NULL,
  `user_creation` INT UNSIGNED NULL,
  `time_creation` DATETIME NOT NULL,
  PRIMARY KEY (`id`),
  KEY `user` (`user`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `authorization` (
  `id` INT UNSIGNED NOT NULL AUTO_INCREMENT,
  `user` INT UNSIGNED NOT NULL,
  `path` VARCHAR(255) NOT NULL,
  `access` ENUM('True', 'False') NULL,
  `user_creation` INT UNSIGNED NULL,
  `time_creation` DATETIME NOT NULL,
  PRIMARY KEY (`id`),
  KEY `user_path` (`user`, `path`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

-- The first user of a new database, the administrator, with an empty password, which he changes
-- after his first login (System > Passwort ändern).
INSERT INTO `user` (`login`, `time_creation`) VALUES ('admin', NOW());
INSERT INTO `user_data` (`user`, `passhash`, `surname`, `time_creation`) VALUES (LAST_INSERT_ID(), SHA2('admin', 256), 'Administrator', NOW());
