-- MelnoFen: report template texts up to the longest the program accepts (1 MiB characters).
ALTER TABLE `report_template_data` MODIFY `template` MEDIUMTEXT NULL;
