/*
 * Wraps three SQLite tables in Massive DynamicModel objects: device actions, plus sync queues for
 * user content coming from and going to the cloud. InitializeStore must be awaited before anything
 * else, since the table models stay null until it builds them. Each create, update and load method
 * hands its arguments to the matching table, either packed into an anonymous object or passed as a
 * parameter list. A string extension escapes single quotes for SQL text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evvezo.DataAccess.TodoClient;
using Massive.SQLite;

namespace Evvezo.DataAccess
{
    public class TodoClientStore: DataStoreBase
    {
        /// <summary>
        /// Shared instance created when the class is first used; InitializeStore still has to be
        /// awaited on it before its tables are usable.
        /// </summary>
        public static TodoClientStore Instance = new TodoClientStore();

        /// <summary>
        /// Static, so every instance shares it, and the last InitializeStore to run decides its
        /// value.
        /// </summary>
        private static string _connString;
        public TodoClientStore() : base(DataStoreTypes.TodoClient)
        {
        }

        public IDataStore GetDataStore()
        {
            return _dataStore;
        }

        public DynamicModel DeviceActionTable { get; private set; }
        public DynamicModel SyncUgcFromCloudTable { get; private set; }
        public DynamicModel SyncUgcToCloudTable { get; private set; }

        public async override Task<bool> InitializeStore()
        {
            // The base setup is awaited first because the lines below read _dataStore's connection
            // string and database; its result is passed back unchanged.
            bool result = await base.InitializeStore();

            _connString = _dataStore.ConnectionString;

            // Each model is bound to one table name with id as the primary key column, which
            // Update below uses to find the row.
            DeviceActionTable = new DynamicModel(_connString, _dataStore.Database, "device_action", "id");
            SyncUgcFromCloudTable = new DynamicModel(_connString, _dataStore.Database, "sync_ugc_from_cloud", "id");
            SyncUgcToCloudTable = new DynamicModel(_connString, _dataStore.Database, "sync_ugc_to_cloud", "id");

            return result;
        }

        public int CreateSyncUgcToCloudDAO(string entity_guid, string entity, string entity_type, string product_id, int sync_status)
        {
            if (_dataStore == null)
            {
                throw new DBException(DBException.DBError, "dataStore is null");
            }

            // Property names become column names on insert, so renaming one breaks the match with
            // the sync_ugc_to_cloud table.
            var settings = new
            {
                entity_guid = entity_guid, 
                entity = entity,
                entity_type = entity_type,
                product_id = product_id, 
                sync_status = sync_status
            };

            return this.SyncUgcToCloudTable.Insert(settings);
        }

        public int CreateDeviceActionDAO(int action_id, string service, string payload, int status, int action_type, int device_id, int is_sent, long deferred_ts, int priority, long created_ts, long modified_ts)
        {
            if (_dataStore == null)
            {
                throw new DBException(DBException.DBError, "dataStore is null");
            }

            var settings = new
            {
                action_id = action_id,
                service = service,
                payload = payload,
                status = status,
                action_type = action_type,
                device_id = device_id,
                is_sent = is_sent,
                deferred_ts = deferred_ts,
                priority = priority,
                created_ts = created_ts,
                modified_ts = modified_ts
            };

            return this.DeviceActionTable.Insert(settings);
        }

        
        /// <summary>
        /// Overwrites every listed column of the row whose id equals the last parameter; the
        /// anonymous object leaves id out, so the key itself is not changed.
        /// </summary>
        public int UpdateDeviceActionDAO(int action_id, string service, string payload, int status, int action_type, int device_id, int is_sent, int deferred_ts, int priority, long created_ts, long modified_ts, int id)
        {
            if (_dataStore == null)
            {
                throw new DBException(DBException.DBError, "dataStore is null");
            }

            var settings = new
            {
                action_id = action_id,
                service = service,
                payload = payload,
                status = status,
                action_type = action_type,
                device_id = device_id,
                is_sent = is_sent,
                deferred_ts = deferred_ts,
                priority = priority,
                created_ts = created_ts,
                modified_ts = modified_ts
            };

            return this.DeviceActionTable.Update(settings, id);
        }

        public List<DeviceActionDAO> LoadDeviceActionDAOs(int status, int device_id)
        {
            if (_dataStore == null)
            {
                throw new DBException(DBException.DBError, "dataStore is null");
            }

            // @0 and @1 bind to the args array by position, so status 2 and device_id 7 give WHERE
            // status=2 AND device_id=7.
            IEnumerable<dynamic> matches = this.DeviceActionTable.All("WHERE status=@0 AND device_id=@1", args: new object[] {status, device_id});
            // Each dynamic row is wrapped in a DeviceActionDAO; no matches gives an empty list
            // rather than null.
            List<DeviceActionDAO> at = matches.Select(x => new DeviceActionDAO(x)).ToList();

            return at;
        }

        public List<DeviceActionDAO> LoadDeviceActionDAOs(string service, int status, int device_id)
        {
            if (_dataStore == null)
            {
                throw new DBException(DBException.DBError, "dataStore is null");
            }

            IEnumerable<dynamic> matches = this.DeviceActionTable.All("WHERE service=@0 AND status=@1 AND device_id=@2", args: new object[] { service, status, device_id });
            List<DeviceActionDAO> at = matches.Select(x => new DeviceActionDAO(x)).ToList();

            return at;
        }


        public int CreateSyncUgcFromCloudDAO(string entity_guid, string entity, string entity_type, string product_id, int sync_status)
        {
            if (_dataStore == null)
            {
                throw new DBException(DBException.DBError, "dataStore is null");
            }

            var settings = new
            {
                entity_guid = entity_guid,
                entity = entity,
                entity_type = entity_type,
                product_id = product_id,
                sync_status = sync_status
            };

            return this.SyncUgcFromCloudTable.Insert(settings);
        }

        // update sync_status
        public int UpdateSyncUgcFromCloudDAOByEntityId(string entity_id, int status)
        {
            // Sets the status on every row sharing the entity_guid, not just one; parameters bind
            // in order, status to @0 and entity_id to @1.
            string sql = "update sync_ugc_from_cloud set sync_status=@0 where entity_guid=@1";

            return this.SyncUgcFromCloudTable.Execute(sql, status, entity_id);
        }
    }

    public static class StringExtension
    {
        /// <summary>
        /// Doubles each single quote so the text can sit inside a quoted SQL literal, for example
        /// it's becomes it''s; input must not be null, since IndexOf is called on it.
        /// </summary>
        public static string ReplaceQuote(this string input)
        {
            if (input.IndexOf("'") != -1)
            {
                return input.Replace("'", "''");
            }
            
            return input;
        }
    }
}
