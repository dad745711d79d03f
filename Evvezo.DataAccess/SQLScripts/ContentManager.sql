-- ContentManager store (0000000000000001.db): the library catalogue, terms, courses and licences.
-- DataStoreBase.SetupDatabase reads one statement per line: "CREATE TABLE <name> (...)", then that table's "CREATE INDEX" and "INSERT INTO" lines.
CREATE TABLE activity (id INTEGER PRIMARY KEY, activity_name TEXT, status TEXT, color TEXT, activity_type_id INTEGER, activity_start_ts INTEGER, activity_end_ts INTEGER, created_ts INTEGER, modified_ts INTEGER, is_deletable INTEGER, offset TEXT, is_collapsed INTEGER, layout_position INTEGER, size INTEGER);
INSERT INTO activity (id, activity_name, status, color, activity_type_id, activity_start_ts, activity_end_ts, created_ts, modified_ts, is_deletable, offset, is_collapsed, layout_position, size) VALUES (1, 'My course', 'active', '#1d313b', 0, 0, 0, 0, 0, 1, NULL, 0, 1, 0);
CREATE TABLE activity_content (id INTEGER PRIMARY KEY, activity_id INTEGER, content_id INTEGER, activity_content_order INTEGER);
CREATE TABLE activity_type (id INTEGER PRIMARY KEY, activity_type_name TEXT, created_ts INTEGER, modified_ts INTEGER);
CREATE TABLE app (id INTEGER PRIMARY KEY, app_name TEXT, created_ts INTEGER, modified_ts INTEGER);
CREATE TABLE app_av (id INTEGER PRIMARY KEY, attribute_name TEXT, attribute_value TEXT, app_id INTEGER);
CREATE TABLE app_content (id INTEGER PRIMARY KEY, content_id INTEGER, app_id INTEGER);
CREATE TABLE app_content_av (id INTEGER PRIMARY KEY, attribute_name TEXT, attribute_value TEXT, app_content_id INTEGER);
CREATE INDEX app_content_av_app_content_id ON app_content_av (app_content_id);
CREATE TABLE content (id INTEGER PRIMARY KEY, name TEXT, content_type_id INTEGER, format TEXT, status TEXT, file_path TEXT, thumbnail_file_path TEXT, thumbnail_dir_path TEXT, product_id TEXT, is_encrypted INTEGER, created_ts INTEGER, modified_ts INTEGER, kind TEXT, old_product_id TEXT, last_opened_ts INTEGER);
CREATE INDEX content_product_id ON content (product_id);
CREATE TABLE product_license (id INTEGER PRIMARY KEY, product_id TEXT, license_info TEXT, license_update INTEGER, created_ts INTEGER, modified_ts INTEGER);
CREATE TABLE term (id INTEGER PRIMARY KEY, term_name TEXT, term_type_id INTEGER, term_value_id INTEGER, term_start_ts INTEGER, term_end_ts INTEGER, status TEXT, short_description TEXT, created_ts INTEGER, modified_ts INTEGER, is_deletable INTEGER);
INSERT INTO term (id, term_name, term_type_id, term_value_id, term_start_ts, term_end_ts, status, short_description, created_ts, modified_ts, is_deletable) VALUES (1, 'Sample Term', 0, 0, 0, 0, 'active', NULL, 0, 0, 0);
CREATE TABLE term_activity (id INTEGER PRIMARY KEY, activity_id INTEGER, term_id INTEGER);
INSERT INTO term_activity (id, activity_id, term_id) VALUES (1, 1, 1);
CREATE TABLE term_type (id INTEGER PRIMARY KEY, term_type_name TEXT, created_ts INTEGER, modified_ts INTEGER);
CREATE TABLE term_value (id INTEGER PRIMARY KEY, term_value TEXT, term_type_id INTEGER, term_value_order INTEGER, created_ts INTEGER, modified_ts INTEGER);
CREATE TABLE version (id INTEGER PRIMARY KEY, version TEXT, description TEXT, modified_ts TEXT);
