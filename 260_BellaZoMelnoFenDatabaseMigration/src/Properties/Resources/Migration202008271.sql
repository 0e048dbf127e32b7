-- MelnoFen: settings are looked up by name.
ALTER TABLE `setting` ADD KEY `name_user` (`name`, `user`);
