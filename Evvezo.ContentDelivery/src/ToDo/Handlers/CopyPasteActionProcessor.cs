/*
 * Reads a product id and a character count from a device action's dynamic payload and records the
 * count as copy usage through the injected limits manager. It returns true only when the id is
 * present, the count parses and the save completes.
 */
using System;
using Evvezo.Content.ViewModel.CopyPaste;
using Misc;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    internal class CopyPasteActionProcessor
    {
        private readonly ICopyLimitsManager m_copyLimitsManager;
        public CopyPasteActionProcessor(ICopyLimitsManager copyLimitsManager)
        {
            if (copyLimitsManager == null)
                throw new ArgumentNullException("copyLimitsManager");

            m_copyLimitsManager = copyLimitsManager;
        }

        public bool Process(DeviceAction action)
        {
            try
            { 
                dynamic payload = action.Payload;
                string product_id = payload.product_id;
                // This is read before the id check, so a payload without Data throws even when
                // product_id is blank.
                string copyCharacterCountUsed = payload.Data.copyCharacterCountUsed;
                if (string.IsNullOrEmpty(product_id))
                    return false;

                int copyCharacterCountInUse;
                // A count that is null, empty or not a 32-bit integer, such as "12a" or
                // "3000000000", rejects the action before anything is saved.
                if (!Int32.TryParse(copyCharacterCountUsed, out copyCharacterCountInUse))
                    return false;

                m_copyLimitsManager.SaveUsage(product_id, copyCharacterCountInUse);
                return true;
            }
            catch (Exception ex)
            {
                // Any binding or save exception is logged here, and the method falls through to
                // false.
                LoggerFactory.Logger.LogError("Failed to process tokens" + ex);
            }

            return false;
        }
    }
}
