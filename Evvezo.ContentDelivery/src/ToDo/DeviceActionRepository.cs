using System;
using System.Collections.Generic;
using System.Linq;
using Evvezo.DataAccess;
using Evvezo.DataAccess.TodoClient;
using Misc;

namespace Evvezo.ContentDelivery.ToDo
{
    class DeviceActionRepository
    {
        public List<DeviceAction> GetPersistedActions(int deviceId)
        {
            // Service is stored as the enum's integer in text, so CLOUD_CONTENT_DOWNLOAD reads
            // back from "3"; a non-numeric value makes int.Parse throw and fails the whole load.
            // Id and RowId both take the row id.
            List<DeviceActionDAO> deviceActions =
                TodoClientStore.Instance.LoadDeviceActionDAOs(
                    (int) Misc.Enumerations.StatusEnum.NOT_PROCESSED, deviceId);
            // Null rows are dropped; only NOT_PROCESSED rows for this device are loaded.
            List<DeviceAction> actions =
                deviceActions.Where(x => x != null)
                    .Select(
                        x =>
                            new DeviceAction(deviceId)
                            {
                                Status = Misc.Enumerations.StatusEnum.NOT_PROCESSED,
                                ActionType = (DeviceAction.ActionTypeEnum) x.Action_type,
                                DeviceId = x.Device_id,
                                Priority = x.Priority,
                                ServiceType = (DeviceAction.ServiceTypeEnum) int.Parse(x.Service),
                                PayloadJson = x.Payload,
                                Id = x.Id,
                                RowId = x.Id,
                                CreatedTs = x.Created_ts
                            }).ToList();
            return actions;
        }

        /// <summary>
        /// The result is the value that ExecuteStatementInTransaction returns for the SaveAction
        /// call.
        /// </summary>
        public bool PersistAction(DeviceAction action)
        {
            var isSuccess = 
                TodoClientStore.Instance.GetDataStore()
                    .ExecuteStatementInTransaction(() => SaveAction(action));
            return isSuccess;
        }

        bool SaveAction(DeviceAction action)
        {
            // Service is written as the integer text that GetPersistedActions parses back.
            var timestamp = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);
            // Created, modified and one more timestamp share the same Unix-seconds value; the
            // zeros are unused counters or times.
            int result = TodoClientStore.Instance.CreateDeviceActionDAO(0, ((int) action.ServiceType).ToString(),
                    action.PayloadJson,
                    (int) action.Status, (int) action.ActionType, action.DeviceId, 0, timestamp, 0, timestamp, timestamp);
            
            // A non-positive result counts as a failed insert and makes the transaction report
            // failure.
            return result > 0;
        }
        /// <summary>
        /// The isSent value is passed to the store as given. A clock reading of 1970-01-02 00:00
        /// gives 86400 modified seconds.
        /// </summary>
        public bool UpdateDeviceActionStatus(DeviceAction deviceAction, int isSent)
        {
            // Uses local time against the 1970 epoch without time zone conversion, unlike the
            // DateTimeUtils helper in SaveAction.
            var modifiedSeconds = (long) new TimeSpan(DateTime.Now.Ticks - new DateTime(1970, 1, 1).Ticks).TotalSeconds;
            // CreatedTs is passed through unchanged, and the update counts as done only when the
            // store returns more than 0.
            var updateStatus = TodoClientStore.Instance.GetDataStore()
                .ExecuteStatementInTransaction(() => TodoClientStore.Instance.UpdateDeviceActionDAO((int)deviceAction.Id,
                    ((int) deviceAction.ServiceType).ToString(), deviceAction.PayloadJson,
                    (int) deviceAction.Status, (int) deviceAction.ActionType, deviceAction.DeviceId, isSent, 0, deviceAction.Priority, deviceAction.CreatedTs,
                    modifiedSeconds, deviceAction.RowId) > 0);
            return updateStatus;
        }


    }
}
