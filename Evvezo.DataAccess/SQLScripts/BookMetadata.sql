-- BookMetadata store (0000000000000005.db): book metadata attributes and the school list offered at registration.
-- DataStoreBase.SetupDatabase reads one statement per line: "CREATE TABLE <name> (...)", then that table's "CREATE INDEX" and "INSERT INTO" lines.
-- educational_institutions ships empty: RegisterUserControl falls back to its own list when it has no rows.
CREATE TABLE meta_content_av (id INTEGER PRIMARY KEY, product_id TEXT, attribute_name TEXT, attribute_value TEXT);
CREATE TABLE version (id INTEGER PRIMARY KEY, version TEXT, description TEXT, modified_ts TEXT);
CREATE TABLE educational_institutions (id INTEGER PRIMARY KEY, name TEXT, state TEXT, state_text TEXT);
