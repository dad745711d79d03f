/*
 * Holds one device action, built either empty for a given device or from a deviceAction XML
 * element whose child elements fill the matching properties. Setting PayloadJson also parses it
 * into the dynamic Payload, which is left null when the JSON cannot be read. IsValid runs a fixed
 * series of checks against the current device id and stops at the first one that fails. ToAckXml
 * writes the action back as a deviceAction XML string and returns an empty string if that text
 * does not parse as XML.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Misc;
using static Misc.Enumerations;

namespace Evvezo.ContentDelivery.ToDo
{
    public class DeviceAction
    {
        /// <summary>
        /// This is the device this client runs as, and IsValid rejects any action whose DeviceId
        /// differs from it.
        /// </summary>
        private readonly int _currentDeviceId;
        private readonly JsonSerializer _jsonSerializer = new JsonSerializer();
        private string _payloadJson;

        private long deferredTs;
        private long createdTs;
        private long modifiedTs;

        public long Id { get; set; }

        /// <summary>
        /// The local device_action row of an action read back from the database; Id may take the
        /// server's id once the action is uploaded.
        /// </summary>
        public int RowId { get; set; }

        public long CreatedTs
        {
            get { return createdTs; }
            set { createdTs = value; }
        }

        public string PayloadJson
        {
            get { return _payloadJson; }
            // Payload is rebuilt on every set so the two stay in step, but assigning Payload
            // directly does not change PayloadJson.
            set
            {
                _payloadJson = value;
                Payload = GetDeserializedPayload();
            }
        }

        public int Priority { get; set; }

        public ServiceTypeEnum ServiceType { get; set; }

        public StatusEnum Status { get; set; }

        public ActionTypeEnum ActionType { get; set; }

        public string ErrorCode { get; set; }

        public int TransactionId { get; set; }

        public string TransactionType { get; set; }

        public dynamic Payload { get; set; }

        public int DeviceId { get; set; }

        public bool IsValid
        {
            get { return IsDeviceActionValid(); }
        }

        public DeviceAction(int currentDeviceId)
        {
            _currentDeviceId = currentDeviceId;
        }

        public DeviceAction(XElement action, int currentDeviceId) : this(currentDeviceId)
        {
            InitFields(action);
        }

        /// <summary>
        /// A missing or self-closing element is skipped and its property keeps the default: 0,
        /// null, or the enum's zero value. Non-numeric text in a numeric element makes Convert
        /// throw FormatException, which leaves the constructor. The enum casts accept any integer,
        /// including values that name no member.
        /// </summary>
        private void InitFields(XElement action)
        {
            GetValue("id",  action, (p => Id = Convert.ToInt64(p)));
            GetValue("payload", action,(p => PayloadJson = p));
            GetValue("priority", action, (p => Priority = Convert.ToInt32(p)));
            GetValue("service", action, (p => ServiceType = ServiceTypeHelper.GetServiceEnum(p)));
            GetValue("deviceId", action, (p => DeviceId = Convert.ToInt32(p)));
            GetValue("errorCode", action, (p => ErrorCode = p));
            GetValue("transactionType", action, (p => TransactionType = p));
            GetValue("transactionId", action, (p => TransactionId = Convert.ToInt32(p)));
            GetValue("actionType", action, (p => ActionType = (ActionTypeEnum)Convert.ToInt32(p)));
            GetValue("status", action, (p => Status = (StatusEnum)Convert.ToInt32(p)));
        }

        private dynamic GetDeserializedPayload()
        {
            dynamic deserializedPayload = null;
            try
            {
                // A null PayloadJson makes the StringReader constructor throw, so it takes the
                // catch path and Payload stays null.
                deserializedPayload = _jsonSerializer.Deserialize(new JsonTextReader(new StringReader(PayloadJson)));
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError("Error while deserializing deviceAction JSON:" + e);
            }
            return deserializedPayload;
        }

        public enum TransactionTypeEnum
        {
            ContentDownload,
            UserLink,
            RegenLicense,
            DRM,
            DELETE_CONTENT
        }

        /// <summary>
        /// Service is parsed from text by ServiceTypeHelper, not from a number, but an action
        /// without a service element keeps the zero value APT_MANAGER.
        /// </summary>
        public enum ServiceTypeEnum
        {
            APT_MANAGER,

            BOOK_CLEANUP,

            BOOK_INDEX,

            CLOUD_CONTENT_DOWNLOAD,

            DRM_UTIL,

            ENHANCED_CONTENT,

            NOTIFY_EVENT,

            PERSONALIZATION_MANAGER,

            RENTAL_EXPIRY,

            RETURN_FLAG,

            UPDATE_CONTENT,

            ASSET_DOWNLOAD_STATUS,

            COPY_PASTE,

            NONE,
            RESET_DEVICE,
            AUTO_SIGNIN,
            FEATURE_SET,
        }

        /// <summary>
        /// No member is 0, so an action read without an actionType element holds a value outside
        /// these two, and ToAckXml writes it as 0.
        /// </summary>
        public enum ActionTypeEnum
        {
            ServerType = 1,
            ClientType = 2
        }


        /// <summary>
        /// XElement.IsEmpty is true only for a self-closing element such as &lt;priority/&gt;, so
        /// &lt;priority&gt;&lt;/priority&gt; still passes its empty text to the setter.
        /// </summary>
        private static void GetValue(string elementName, XElement action, Action<string> addToNewAction)
        {
            XElement idNode = action.Element(elementName);
            if (idNode != null && !idNode.IsEmpty)
            {
                addToNewAction(idNode.Value);
            }
        }


        /// <summary>
        /// Checks run in a fixed order, and only the first failure is logged. For example, Id 5
        /// with DeviceId 7 on device 3 logs the device id error and returns false without looking
        /// at the payload or the transaction.
        /// </summary>
        private bool IsDeviceActionValid()
        {
            bool isValid = true;

            if (Id <= 0)
            {
                LoggerFactory.Logger.LogError(string.Format("Invalid action id: {0}", Id));
                isValid = false;
            }
            else if (DeviceId != _currentDeviceId)
            {
                LoggerFactory.Logger.LogError(string.Format("Invalid device id: {0}, expected: {1}", DeviceId,
                    _currentDeviceId));
                isValid = false;
            }
            else if (string.IsNullOrEmpty(PayloadJson))
            {
                LoggerFactory.Logger.LogError("Blank payload string!");
                isValid = false;
            }
            else if (Payload == null)
            {
                LoggerFactory.Logger.LogError("Null payload object!");
                isValid = false;
            }
            else if (!ServiceTypeHelper.IsServiceSupported(ServiceType))
            {
                LoggerFactory.Logger.LogError(
                    string.Format("{0} ServiceTypeHelper is not supported by this client ",
                        ServiceTypeHelper.GetServiceUrl(ServiceType)));
                isValid = false;
            }
            else if (string.IsNullOrEmpty(TransactionType))
            {
                LoggerFactory.Logger.LogError("TransactionType is null!");
                isValid = false;
            }
            else if (TransactionId <= 0)
            {
                LoggerFactory.Logger.LogError(string.Format("Invalid transaction id: {0}", TransactionId));
                isValid = false;
            }

            return isValid;
        }

        public override string ToString()
        {
            return
                string.Format(
                    "Id: {0}, PayloadJson: {1}, Priority: {2}, Service: {3}, StatusEnum: {4}, " +
                    "ActionTypeEnum: {5}, ErrorCode: {6}, TransactionId: {7}, TransactionType: {8}",
                    Id, PayloadJson, Priority,
                    ServiceTypeHelper.GetServiceUrl(ServiceType), Status, ActionType, ErrorCode,
                    TransactionId,
                    TransactionType);
        }

        /// <summary>
        /// Elements are written in a fixed order. The id element is left out when Id is not
        /// positive, and errorCode is left out when it is null or empty. Service is written as its
        /// GetServiceUrl text, while status and actionType are written as their integer values.
        /// </summary>
        public string ToAckXml()
        {
            StringBuilder fullAction = new StringBuilder();

            bool isXmlValid = true;


            fullAction.AppendFormat("<deviceAction>" +
                                    "<deviceId>{0}</deviceId>",
                DeviceId);
            if (Id > 0)
            {
                fullAction.AppendFormat(
                "<id>{0}</id>", Id);
            }

            // HTML encoding escapes the characters in JSON text, such as quotes and angle
            // brackets, that would otherwise break the surrounding XML. ErrorCode and
            // TransactionType are not encoded this way.
            var payloadEncoded = WebUtility.HtmlEncode(PayloadJson);
            fullAction.AppendFormat(
                "<payload>{0}</payload>", payloadEncoded);

            fullAction.AppendFormat(
               "<service>{0}</service>" +
               "<status>{1}</status>",
               ServiceTypeHelper.GetServiceUrl(ServiceType), ((int)Status));
            fullAction.AppendFormat("<actionType>{0}</actionType>" +
                                   "<priority>{1}</priority>",

               ((int)ActionType),
               Priority);
            if (!string.IsNullOrEmpty(ErrorCode))
            {
                fullAction.AppendFormat("<errorCode>{0}</errorCode>", ErrorCode);
            }

            //Close the device action
            fullAction.Append("</deviceAction>");

            var actionFinal = fullAction.ToString();
         
            try
            {
                // The parse only checks well-formedness and its result is thrown away, so an
                // ErrorCode holding a raw '<' makes the method return an empty string.
                XDocument.Parse(actionFinal);
            }
            catch (Exception)
            {
                isXmlValid = false;
            }

            if (!isXmlValid)
            {
                //invalid xml
                return string.Empty;
            }
            // Builds the same text again from the builder, so it matches actionFinal.
            return fullAction.ToString();
        }
    }
}
