-- TodoClient store (0000000000000004.db): the device-action queue and the UGC sync queues.
-- DataStoreBase.SetupDatabase reads one statement per line: "CREATE TABLE <name> (...)", then that table's "CREATE INDEX" and "INSERT INTO" lines.
CREATE TABLE action_type (id INTEGER PRIMARY KEY, action_type_name TEXT, created_ts INTEGER, modified_ts INTEGER);
CREATE TABLE device_action (id INTEGER PRIMARY KEY, action_id INTEGER, service TEXT, payload TEXT, status INTEGER, action_type INTEGER, device_id INTEGER, is_sent INTEGER, deferred_ts INTEGER, priority INTEGER, created_ts INTEGER, modified_ts INTEGER);
CREATE TABLE status_type (id INTEGER PRIMARY KEY, status_type_name TEXT, created_ts INTEGER, modified_ts INTEGER);
CREATE TABLE sync_ugc_to_cloud (id INTEGER PRIMARY KEY, entity_guid TEXT, entity TEXT, entity_type TEXT, product_id TEXT, sync_status INTEGER);
CREATE INDEX sync_ugc_to_cloud_entity_guid ON sync_ugc_to_cloud (entity_guid);
CREATE TABLE sync_ugc_from_cloud (id INTEGER PRIMARY KEY, entity_guid TEXT, entity TEXT, entity_type TEXT, product_id TEXT, sync_status INTEGER);
CREATE INDEX sync_ugc_from_cloud_entity_guid ON sync_ugc_from_cloud (entity_guid);
CREATE TABLE version (id INTEGER PRIMARY KEY, version TEXT, description TEXT, modified_ts TEXT);
