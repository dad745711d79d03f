/*
 * Tracks how many characters have been copied from each product and decides when offline copying
 * must stop. A running total per product is kept in application settings under a key built from
 * the product id, and each copy is also recorded in the operations repository. ProcessOperation
 * reads the total, adds the new length, writes it back and then records the operation. The quota
 * check reads only the repository's pending value, not the settings total.
 */
using System;
using System.Threading.Tasks;
using Misc;

namespace Evvezo.Content.ViewModel.CopyPaste
{
    public class CopyLimitsManager : ICopyLimitsManager
    {
        private const int OfflineUsageQuotaInPercents = 5;

        private readonly IApplicationSettings m_applicationSettings;
        private readonly ICopyOperationsRepository m_copyOperationsRepository;

        /// <summary>
        /// One counter per product; for example, product id 42 gives
        /// Product42CopyPasteCharactersUsed.
        /// </summary>
        private const string StorageKeyFormat = "Product{0}CopyPasteCharactersUsed";

        public CopyLimitsManager(IApplicationSettings applicationSettings, ICopyOperationsRepository copyOperationsRepository)
        {
            if(applicationSettings == null)
                throw new ArgumentNullException("applicationSettings");
            
            if(copyOperationsRepository == null)
                throw new ArgumentNullException("copyOperationsRepository");

            m_applicationSettings = applicationSettings;
            m_copyOperationsRepository = copyOperationsRepository;
        }

        private string GetStorageKey(string productId)
        {
            return string.Format(StorageKeyFormat, productId);
        }

        public void SaveUsage(string productId, int charactersCount)
        {
            var dbKey = GetStorageKey(productId);

            m_applicationSettings.SetAppDataSettingsValue(dbKey, charactersCount);
        }

        public Task<int> GetCharactersUsed(string productId)
        {

            return Task.Run(() =>
            {
                var dbKey = GetStorageKey(productId);

                // A missing setting becomes 0. The value is turned into a string and parsed, and a
                // failed TryParse leaves 0, so an unreadable stored value counts as nothing used.
                var valStr = (m_applicationSettings.GetAppDataSettingsValue(dbKey) ?? 0).ToString();

                int val;

                int.TryParse(valStr, out val);

                return val;
            });
        }

        public async Task ProcessOperation(string productId, int copyContentLength)
        {
            //save copy count
            var count = await GetCharactersUsed(productId);
            // For example, 1200 already used plus a 300-character copy stores 1500. The read and
            // the write are separate awaits.
            var newCount = count + copyContentLength;

            await Task.Run(() => SaveUsage(productId, newCount));

            //save operation
            await m_copyOperationsRepository.Save(productId, copyContentLength);
        }

        public async Task<bool> IsOfflineCopyQuotaReached(string productId, NativeReader.DrmAttributes drmAttributes)
        {
            // If the allowance works out to zero, the division below gives infinity for any
            // pending characters, which reaches the quota, and NaN for none, which compares false.
            var charsCopyPaste = await m_copyOperationsRepository.GetPendingOperationsValue(productId);

            // Characters allowed by the publisher: drmCopyPaste percent of totalCharacters, as in
            // the other checks, e.g. 100000 * 20 / 100 = 20000.
            double bookCharsCount = drmAttributes.totalCharacters * drmAttributes.drmCopyPaste / 100.0;
            // Pending copied characters as a percentage of the allowance, e.g. 300 / 20000 * 100 =
            // 1.5.
            double quota = charsCopyPaste * 100.0 / bookCharsCount;

            // With the example above the quota is reached at 1000 pending characters, 5 percent
            // of the allowance.
            return quota >= OfflineUsageQuotaInPercents;
        }
    }
}
