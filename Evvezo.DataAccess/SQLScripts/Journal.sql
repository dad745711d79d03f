-- Journal store (0000000000000003.db): journal entries (text notes, page images) and their web links.
-- DataStoreBase.SetupDatabase reads one statement per line: "CREATE TABLE <name> (...)", then that table's "CREATE INDEX" and "INSERT INTO" lines.
CREATE TABLE ugc_type (id INTEGER PRIMARY KEY, ugc_type_name TEXT, ugc_type_value INTEGER, created_ts INTEGER, modified_ts INTEGER);
INSERT INTO ugc_type (id, ugc_type_name, ugc_type_value, created_ts, modified_ts) VALUES (1, 'text', 1, 0, 0);
INSERT INTO ugc_type (id, ugc_type_name, ugc_type_value, created_ts, modified_ts) VALUES (2, 'image', 2, 0, 0);
CREATE TABLE journal_asset_markup (id INTEGER PRIMARY KEY, product_id TEXT, product_version INTEGER, ugc_type INTEGER, status INTEGER, entity_guid TEXT, device_id INTEGER, version INTEGER, absolute_page_number INTEGER, referenced_entity_guid TEXT, content_block_order INTEGER, created_ts INTEGER, modified_ts INTEGER);
CREATE INDEX journal_asset_markup_product_id ON journal_asset_markup (product_id);
CREATE TABLE journal_asset (id INTEGER PRIMARY KEY, journal_asset_markup_id INTEGER, hidden INTEGER, standAloneEntry INTEGER, asset_file_path TEXT, image_file_path TEXT, width INTEGER, height INTEGER, text TEXT, unique_id TEXT, htmlText TEXT, assetDataType TEXT, bookFormatEnabled INTEGER, created_ts INTEGER, modified_ts INTEGER);
CREATE INDEX journal_asset_journal_asset_markup_id ON journal_asset (journal_asset_markup_id);
CREATE TABLE journal_asset_weblink (id INTEGER PRIMARY KEY, journal_asset_id INTEGER, annotation_type TEXT, closed_by_user INTEGER, title TEXT, description TEXT, url TEXT, image_path TEXT, created_ts INTEGER, modified_ts INTEGER);
