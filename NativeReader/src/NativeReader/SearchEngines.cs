/*
 * Wraps native engine objects in managed classes that each hold a raw pointer and forward queries
 * to Module1 routines, turning the native return into an int, bool, string, DateTime or another
 * wrapper. DrmAttributes combines plain settable license fields with a native DRM result pointer,
 * and most of its checks take a previously saved server time. SearchResult, SearchOptionValue,
 * SearchOption and Options wrap search hits and engine settings. The engine classes hand out
 * Options objects and raise events that carry SearchResult objects. Wrappers keep the pointer they
 * are given rather than copying the native object, so several managed objects can refer to the
 * same native one.
 */
namespace NativeReader
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using NativeEngine;

    /// <summary>
    /// Holds two separate kinds of data. The properties only read and write their backing fields,
    /// and none of the query, check or get methods below reads those fields. The query methods work
    /// only through m_drmResult.
    /// </summary>
    public sealed class DrmAttributes : IDisposable
    {
        /// <summary>
        /// Native result that every query method passes to a Module1 routine. It is null when the
        /// instance is built with the parameterless constructor or by Default(). Dispose hands it
        /// to releaseDrmResult.
        /// </summary>
        private unsafe EvvezoDrmResult* m_drmResult;
        private bool m_isReturnable;
        private DateTime m_returnExpirationTime;
        private int m_firstNotification;
        private int m_secondNotification;
        private int m_gracePeriod;
        private int m_licensePeriod;
        private bool m_usableOnExpire;
        private string m_message;
        private AllowReturnType m_allowReturn;
        private LicenseType m_licenseType;
        private DateTime m_transactionTime;
        private int m_drmCopyPaste;
        private int m_drmPrint;
        private int m_isFreePromo;
        private int m_totalCharacters;
        private int m_licenseExpirationTime;
        private string m_publisherOneoffs;
        private int m_errorCode;
        private string m_errorMsg;

        /// <summary>
        /// Leaves the native pointer null and every field at its language default; Default() starts
        /// from here and then fills in the fields.
        /// </summary>
        public DrmAttributes()
        {
        }

        /// <summary>
        /// Stores the given pointer as is, without copying the native object behind it. On Dispose
        /// this object passes the same pointer to Module1.aqs.
        /// </summary>
        internal unsafe DrmAttributes(EvvezoDrmResult* drmResult)
        {
            this.m_drmResult = drmResult;
        }

        public bool isReturnable
        {
            // U1 marshals the bool as a single byte when this accessor crosses an interop
            // boundary; the other bool members in these classes use the same attribute.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool isReturnable = this.m_isReturnable;
                return isReturnable;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.m_isReturnable = value; }
        }

        public DateTime returnExpirationTime
        {
            get
            {
                DateTime returnExpirationTime = this.m_returnExpirationTime;
                return returnExpirationTime;
            }
            set { this.m_returnExpirationTime = value; }
        }

        public int firstNotification
        {
            get
            {
                int firstNotification = this.m_firstNotification;
                return firstNotification;
            }
            set { this.m_firstNotification = value; }
        }

        public int secondNotification
        {
            get
            {
                int secondNotification = this.m_secondNotification;
                return secondNotification;
            }
            set { this.m_secondNotification = value; }
        }

        public int gracePeriod
        {
            get
            {
                int gracePeriod = this.m_gracePeriod;
                return gracePeriod;
            }
            set { this.m_gracePeriod = value; }
        }

        public int licensePeriod
        {
            get
            {
                int licensePeriod = this.m_licensePeriod;
                return licensePeriod;
            }
            set { this.m_licensePeriod = value; }
        }

        public bool usableOnExpire
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool usableOnExpire = this.m_usableOnExpire;
                return usableOnExpire;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.m_usableOnExpire = value; }
        }

        public string message
        {
            get
            {
                string message = this.m_message;
                return message;
            }
            set { this.m_message = value; }
        }

        public AllowReturnType allowReturn
        {
            get
            {
                AllowReturnType allowReturn = this.m_allowReturn;
                return allowReturn;
            }
            set { this.m_allowReturn = value; }
        }

        public LicenseType licenseType
        {
            get
            {
                LicenseType licenseType = this.m_licenseType;
                return licenseType;
            }
            set { this.m_licenseType = value; }
        }

        public DateTime transactionTime
        {
            get
            {
                DateTime transactionTime = this.m_transactionTime;
                return transactionTime;
            }
            set { this.m_transactionTime = value; }
        }

        public int drmCopyPaste
        {
            get
            {
                int drmCopyPaste = this.m_drmCopyPaste;
                return drmCopyPaste;
            }
            set { this.m_drmCopyPaste = value; }
        }

        public int drmPrint
        {
            get
            {
                int drmPrint = this.m_drmPrint;
                return drmPrint;
            }
            set { this.m_drmPrint = value; }
        }

        public int isFreePromo
        {
            get
            {
                int isFreePromo = this.m_isFreePromo;
                return isFreePromo;
            }
            set { this.m_isFreePromo = value; }
        }

        public int totalCharacters
        {
            get
            {
                int totalCharacters = this.m_totalCharacters;
                return totalCharacters;
            }
            set { this.m_totalCharacters = value; }
        }

        public int licenseExpirationTime
        {
            get
            {
                int licenseExpirationTime = this.m_licenseExpirationTime;
                return licenseExpirationTime;
            }
            set { this.m_licenseExpirationTime = value; }
        }

        public string publisherOneoffs
        {
            get
            {
                string publisherOneoffs = this.m_publisherOneoffs;
                return publisherOneoffs;
            }
            set { this.m_publisherOneoffs = value; }
        }

        public int errorCode
        {
            get
            {
                int errorCode = this.m_errorCode;
                return errorCode;
            }
            set { this.m_errorCode = value; }
        }

        public string errorMsg
        {
            get
            {
                string errorMsg = this.m_errorMsg;
                return errorMsg;
            }
            set { this.m_errorMsg = value; }
        }

        /// <summary>
        /// Builds an instance with no native result. Counts and periods are set to int.MaxValue,
        /// flags to false or 0, strings to empty, errorCode to 1, and both enum-like fields are
        /// built from 0. For example, gracePeriod on the result reads 2147483647, and isReturnable
        /// reads false.
        /// </summary>
        public static DrmAttributes Default()
        {
            DrmAttributes drmAttributes = null;
            drmAttributes = new DrmAttributes();
            drmAttributes.allowReturn = new AllowReturnType(0);
            drmAttributes.licenseType = new LicenseType(0);
            drmAttributes.isReturnable = false;
            drmAttributes.firstNotification = int.MaxValue;
            drmAttributes.secondNotification = int.MaxValue;
            drmAttributes.gracePeriod = int.MaxValue;
            drmAttributes.licensePeriod = int.MaxValue;
            drmAttributes.usableOnExpire = false;
            drmAttributes.errorCode = 1;
            drmAttributes.errorMsg = "";
            drmAttributes.drmCopyPaste = int.MaxValue;
            drmAttributes.drmPrint = int.MaxValue;
            drmAttributes.isFreePromo = 0;
            drmAttributes.totalCharacters = int.MaxValue;
            drmAttributes.licenseExpirationTime = int.MaxValue;
            drmAttributes.message = "";
            drmAttributes.publisherOneoffs = "";
            DrmAttributes result;
            DateTime dateTime;
            // Each of the two DateTime fields is set from its own call to Module1.aqm with 0u, not
            // from one shared value.
            DateTime dateTime2 = Module1.aqm(0u);
            drmAttributes.transactionTime = dateTime2;
            dateTime = Module1.aqm(0u);
            drmAttributes.returnExpirationTime = dateTime;
            result = drmAttributes;
            return result;
        }

        /// <summary>
        /// Passes the pointer to Module1.aqs with 1u only when it is non-null, so an instance made
        /// by the parameterless constructor or Default() does nothing here.
        /// </summary>
        private unsafe void releaseDrmResult()
        {
            EvvezoDrmResult* ptr = this.m_drmResult;
            void* deleted;
            if (ptr != null)
            {
                deleted = Module1.aqs(ptr, 1u);
            }
            else
            {
                deleted = null;
            }
        }

        /// <summary>
        /// Returns the native pointer's address cast to int, so callers can pass the native result
        /// around as a number. getOptionsPtrCPP and both getSearchEnginePtrCPP methods follow the
        /// same pattern.
        /// </summary>
        public unsafe int getEvvezoDrmResult()
        {
            int result = (int) m_drmResult;
            return result;
        }

        /// <summary>
        /// Forwards the int together with the current pointer to Module1.bmb. The pointer field
        /// itself is not reassigned.
        /// </summary>
        public unsafe void setDrmResult(int drmResult)
        {
            Module1.bmb(this.m_drmResult, drmResult);
        }

        /// <summary>
        /// Returns the new DrmAttributes that Module1.aqr builds from the current pointer; this
        /// instance keeps its own pointer unchanged.
        /// </summary>
        public unsafe DrmAttributes cloneDrmResult()
        {
            EvvezoDrmResult* ptr = m_drmResult;
            DrmAttributes result = Module1.aqr(ptr);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isDeviceWithinTrustedTimeRange(int hoursDiffBetweenCloudLocal)
        {
            // The native return is compared with true to produce the managed bool, and the same is
            // done in isDeviceWithinServerAuthWindow.
            bool result = Module1.bmp(this.m_drmResult, hoursDiffBetweenCloudLocal) == true;
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isDeviceWithinServerAuthWindow(int previousSavedServerTimeEpochSec)
        {
            bool result = Module1.bmr(this.m_drmResult, previousSavedServerTimeEpochSec) == true;
            return result;
        }

        /// <summary>
        /// Builds a new ExpiryNotification from the native return on every call, so repeated calls
        /// give separate objects.
        /// </summary>
        public unsafe ExpiryNotification getExpiryNotification(long previousSavedServerTime)
        {
            ExpiryNotification result = new ExpiryNotification(Module1.bmm(this.m_drmResult, previousSavedServerTime));
            return result;
        }

        /// <summary>
        /// Like the other time-based queries in this class, the saved server time goes to the
        /// native routine unchanged, with no clamping or unit conversion here.
        /// </summary>
        public unsafe int getDaysLeft(long previousSavedServerTime)
        {
            int result = Module1.bmk(this.m_drmResult, previousSavedServerTime);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isInGracePeriod(long previousSavedServerTime)
        {
            bool result = Module1.bmi(this.m_drmResult, previousSavedServerTime);
            return result;
        }

        public unsafe int getGraceDaysLeft(long previousSavedServerTime)
        {
            int result = Module1.bmh(this.m_drmResult, previousSavedServerTime);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isExpired(long previousSavedServerTime)
        {
            bool result = Module1.bmg(this.m_drmResult, previousSavedServerTime);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isInPreviewMode(long previousSavedServerTime)
        {
            bool result = Module1.bmj(this.m_drmResult, previousSavedServerTime);
            return result;
        }

        public unsafe int getRentalExpiryTime()
        {
            // Takes no time argument; the int comes straight from the native routine.
            int result = Module1.bmf(this.m_drmResult);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isTrial()
        {
            bool result = Module1.bme(this.m_drmResult);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isRental()
        {
            bool result = Module1.bmd(this.m_drmResult);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isEnterprise()
        {
            bool result = Module1.bmc(this.m_drmResult);
            return result;
        }

        public unsafe int getServerAuthWindowDays()
        {
            // Divides the native value by 86400 seconds per day using integer division, which
            // truncates toward zero. For example, 172800 gives 2, 129600 gives 1, and any value
            // from 0 to 86399 gives 0.
            int result = Module1.bmo(this.m_drmResult) / 86400;
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool hasLicense()
        {
            bool result = Module1.bmn(this.m_drmResult);
            return result;
        }

        public unsafe int getFirstPageOfNoReturn(long previousSavedServerTime)
        {
            int result = Module1.bml(this.m_drmResult, previousSavedServerTime);
            return result;
        }

        /// <summary>
        /// Passes the requested page and the saved server time to Module1.bmq together, in that
        /// order after the pointer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isBeyondPonr(int requestedPage, long previousSavedServerTime)
        {
            bool result = Module1.bmq(this.m_drmResult, requestedPage, previousSavedServerTime);
            return result;
        }

        /// <summary>
        /// This method is static and takes no instance, so the accumulation time it sets is not
        /// held by any DrmAttributes object. Setting or resetting it affects what
        /// getAccumulationTime returns for every caller.
        /// </summary>
        public static void setInitialAccumulationTime(long previousSavedServerTime)
        {
            Module1.setInitialAccumulationTime(previousSavedServerTime);
        }

        public static void resetAccumulationTime()
        {
            Module1.resetAccumulationTime();
        }

        public static long getAccumulationTime()
        {
            long result = Module1.getAccumulationTime();
            return result;
        }

        /// <summary>
        /// Each Check method calls its own Module1 routine with the pointer and the time argument
        /// as given, and wraps the result in a new DrmCheckAttribute.
        /// </summary>
        public unsafe DrmCheckAttribute CheckPONRZero(long previousSavedServerTime)
        {
            DrmCheckAttribute result = new DrmCheckAttribute(Module1.bms(this.m_drmResult, previousSavedServerTime));
            return result;
        }

        public unsafe DrmCheckAttribute CheckRentalValidDisplayFirstDialog(long previousSavedServerTime)
        {
            DrmCheckAttribute result = new DrmCheckAttribute(Module1.bmt(this.m_drmResult, previousSavedServerTime));
            return result;
        }

        public unsafe DrmCheckAttribute CheckRentalValidDisplaySecondDialog(long previousSavedServerTime)
        {
            DrmCheckAttribute result = new DrmCheckAttribute(Module1.bmu(this.m_drmResult, previousSavedServerTime));
            return result;
        }

        public unsafe DrmCheckAttribute CheckRentalValidDisplayMiddleDialog(long previousSavedServerTime)
        {
            DrmCheckAttribute result = new DrmCheckAttribute(Module1.bmv(this.m_drmResult, previousSavedServerTime));
            return result;
        }

        public unsafe DrmCheckAttribute CheckRentalExpiredGracePeriod(long previousSavedServerTime)
        {
            DrmCheckAttribute result = new DrmCheckAttribute(Module1.bmw(this.m_drmResult, previousSavedServerTime));
            return result;
        }

        public unsafe DrmCheckAttribute CheckRentalPreviewOnly(long previousSavedServerTime)
        {
            DrmCheckAttribute result = new DrmCheckAttribute(Module1.bmx(this.m_drmResult, previousSavedServerTime));
            return result;
        }

        /// <summary>
        /// Takes a 64-bit oauthTime, while the bool isDeviceWithinTrustedTimeRange above takes an
        /// int hour offset and calls a different routine.
        /// </summary>
        public unsafe DrmCheckAttribute CheckDeviceWithinTrustedTimeRange(long oauthTime)
        {
            DrmCheckAttribute result = new DrmCheckAttribute(Module1.bmy(this.m_drmResult, oauthTime));
            return result;
        }

        public unsafe DrmCheckAttribute CheckDeviceWithinServerAuthWindow(long auth)
        {
            DrmCheckAttribute result = new DrmCheckAttribute(Module1.bmz(this.m_drmResult, auth));
            return result;
        }

        /// <summary>
        /// Only the disposing path releases the native result; a call with false does nothing.
        /// </summary>
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.releaseDrmResult();
            }
        }

        /// <summary>
        /// Runs the disposing path and then tells the garbage collector not to run a finalizer for
        /// this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Wraps one search hit. Every getter passes the stored pointer to a Module1 routine on each
    /// call, so no value is cached in managed memory.
    /// </summary>
    public sealed class SearchResult : IDisposable
    {
        /// <summary>
        /// The field is public, so other code can read the native hit directly; it is set once in
        /// the constructor.
        /// </summary>
        public unsafe NativeEngine.SearchResult* m_searchResultCPP;

        private void releaseNative()
        {
        }

        public unsafe int getAbsolutPageNumber()
        {
            int result = Module1.abp(this.m_searchResultCPP);
            return result;
        }

        public unsafe int getHighlightId()
        {
            int result = Module1.abx(this.m_searchResultCPP);
            return result;
        }

        public unsafe string getProductId()
        {
            // The product id string comes from a named Module1 helper rather than from a field of
            // the wrapper.
            string result = Module1.GetSearchResultProductId(this.m_searchResultCPP);
            return result;
        }

        public unsafe int getHighlightOrStickyNoteType()
        {
            int result = Module1.abt(this.m_searchResultCPP);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool wasHitForFieldContents()
        {
            // Both field-hit checks call the same Module1.bjq and differ only in the
            // SearchResultField passed: CONTENTS here, and KEYWORDS in the next method.
            bool result = Module1.bjq(this.m_searchResultCPP, SearchResultField.CONTENTS);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool wasHitForFieldKeywords()
        {
            bool result = Module1.bjq(this.m_searchResultCPP, SearchResultField.KEYWORDS);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isBookmarked()
        {
            bool result = Module1.abw(this.m_searchResultCPP);
            return result;
        }

        /// <summary>
        /// Keeps the pointer without copying the native hit, so reads through this wrapper reflect
        /// the native object's current state.
        /// </summary>
        public unsafe SearchResult(NativeEngine.SearchResult* searchResultCPP)
        {
            this.m_searchResultCPP = searchResultCPP;
        }

        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.releaseNative();
            }
        }

        /// <summary>
        /// Follows the same Dispose pattern as the other wrappers in this namespace.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Wraps one selectable value of a SearchOption. The visible, active and checked flags and the
    /// int value are each read from native code on every access.
    /// </summary>
    public sealed class SearchOptionValue : IDisposable
    {
        public unsafe NativeEngine.SearchOptionValue* m_searchOptionValueCPP;

        private void releaseNative()
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isVisible()
        {
            bool result = Module1.acd(this.m_searchOptionValueCPP);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isActive()
        {
            bool result = Module1.ace(this.m_searchOptionValueCPP);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isChecked()
        {
            bool result = Module1.acf(this.m_searchOptionValueCPP);
            return result;
        }

        public unsafe int getValue()
        {
            int result = Module1.ach(this.m_searchOptionValueCPP);
            return result;
        }

        /// <summary>
        /// SearchOption.getValues and getSelected build this wrapper from pointers read out of a
        /// native option.
        /// </summary>
        public unsafe SearchOptionValue(NativeEngine.SearchOptionValue* searchOptionValueCPP)
        {
            this.m_searchOptionValueCPP = searchOptionValueCPP;
        }

        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.releaseNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Wraps one native search option. It exposes the option's type, its flags, its list of values
    /// and its selected value, each read through Module1 on every call.
    /// </summary>
    public sealed class SearchOption : IDisposable
    {
        private unsafe NativeEngine.SearchOption* m_searchOptionCPP;

        public unsafe int getType()
        {
            // The native type value is cast to int before it is returned to callers.
            int result = (int) Module1.aby(this.m_searchOptionCPP);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool m_isVisible()
        {
            bool result = Module1.acc(this.m_searchOptionCPP);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool m_isActive()
        {
            bool result = Module1.acb(this.m_searchOptionCPP);
            return result;
        }

        /// <summary>
        /// Reads the native value list once through aca and sizes the array from adt. For each
        /// index, it then reads the slot returned by adu. A count of 0 gives an empty array. With a
        /// count of 3, slots 0, 1 and 2 each become their own SearchOptionValue around their own
        /// pointer.
        /// </summary>
        public unsafe SearchOptionValue[] getValues()
        {
            std.ai* ptr = Module1.aca(this.m_searchOptionCPP);
            SearchOptionValue[] result = new SearchOptionValue[(int)Module1.adt(ptr)];
            SearchOptionValue searchOptionValue = null;
            // The loop test reads the count from adt again on each pass; it matches the array
            // length as long as the native list does not change during the loop.
            for (uint index = 0; index < Module1.adt(ptr); index++)
            {
                // adu returns the address of a slot that holds a value pointer, so the result is
                // read as a pointer to a pointer to get that value pointer.
                NativeEngine.SearchOptionValue* valuePtr = *(NativeEngine.SearchOptionValue**) Module1.adu(ptr, index);
                searchOptionValue = new SearchOptionValue(valuePtr);
                result[(int) index] = searchOptionValue;
            }
            return result;
        }

        /// <summary>
        /// Each call builds a new wrapper around the pointer returned by bkh, so two calls give
        /// different managed objects even when the native selection is the same.
        /// </summary>
        public unsafe SearchOptionValue getSelected()
        {
            SearchOptionValue result;
            NativeEngine.SearchOptionValue* ptr = Module1.bkh(this.m_searchOptionCPP);
            result = new SearchOptionValue(ptr);
            return result;
        }

        public unsafe SearchOption(NativeEngine.SearchOption* searchOptionCPP)
        {
            this.m_searchOptionCPP = searchOptionCPP;
        }

        private void releaseNative()
        {
        }

        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.releaseNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Wraps a native options object and an observer pointer. It lets subscribers learn of changes
    /// through optionsModifiedEvent, and releases both native objects on Dispose.
    /// </summary>
    public sealed class Options : IDisposable
    {
        /// <summary>
        /// Multicast delegate behind optionsModifiedEvent; it stays null until the first handler is
        /// added.
        /// </summary>
        private OptionsModified m_optionsModifiedHandler;
        private unsafe NativeEngine.Options* m_optionsPtrCPP;
        /// <summary>
        /// Released before the options pointer in releaseNative, and set to null there.
        /// </summary>
        private unsafe OptionsObserverWin* m_optionsObserverCPP;

        public unsafe Options(NativeEngine.Options* optionsPtrCPP)
        {
            this.m_optionsPtrCPP = optionsPtrCPP;
        }

        /// <summary>
        /// Releases the observer through acx first and then the options through acy, setting each
        /// field to null. A second call therefore finds both fields null and does nothing, and
        /// afterwards reset, saveState and restorePrevState do nothing.
        /// </summary>
        private unsafe void releaseNative()
        {
            NativeEngine.Options* optionsPtr;
            OptionsObserverWin* observer;
            void* deleted;
            if (this.m_optionsObserverCPP != null)
            {
                observer = m_optionsObserverCPP;
                if (observer != null)
                {
                    deleted = Module1.acx(observer, 1u);
                }
                else
                {
                    deleted = null;
                }
                m_optionsObserverCPP = null;
            }
            if (this.m_optionsPtrCPP != null)
            {
                optionsPtr = m_optionsPtrCPP;
                if (optionsPtr != null)
                {
                    deleted = Module1.acy(optionsPtr, 1u);
                }
                else
                {
                    deleted = null;
                }
                m_optionsPtrCPP = null;
            }
        }

        /// <summary>
        /// Does nothing when the native options are gone, which is the state after Dispose.
        /// </summary>
        public unsafe void reset()
        {
            if (this.m_optionsPtrCPP != null)
            {
                Module1.bju(this.m_optionsPtrCPP);
            }
        }

        /// <summary>
        /// saveState and restorePrevState have the same null guard as reset, and each calls its own
        /// native routine on the same pointer.
        /// </summary>
        public unsafe void saveState()
        {
            if (this.m_optionsPtrCPP != null)
            {
                Module1.bjv(this.m_optionsPtrCPP);
            }
        }

        public unsafe void restorePrevState()
        {
            if (this.m_optionsPtrCPP != null)
            {
                Module1.bjw(this.m_optionsPtrCPP);
            }
        }

        /// <summary>
        /// Passes this object's pointer first and the other object's pointer second to Module1.bjx;
        /// neither wrapper's pointer field changes.
        /// </summary>
        public unsafe void copyFrom(Options otherOption)
        {
            // Reads the other object's native options through its pointer.
            Module1.bjx(this.m_optionsPtrCPP, otherOption.m_optionsPtrCPP);
        }

        public unsafe int getOptionsPtrCPP()
        {
            int result = (int) this.m_optionsPtrCPP;
            return result;
        }

        /// <summary>
        /// Public entry point for raising optionsModifiedEvent from outside the class.
        /// </summary>
        public void triggerOptionsModifiedEvent()
        {
            this.raise_optionsModifiedEvent();
        }

        public event OptionsModified optionsModifiedEvent
        {
            // On an instance accessor, Synchronized locks the object itself, so concurrent add and
            // remove calls on one Options do not lose a handler while Combine or Remove builds the
            // new delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_optionsModifiedHandler = (OptionsModified) Delegate.Combine(this.m_optionsModifiedHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_optionsModifiedHandler = (OptionsModified) Delegate.Remove(this.m_optionsModifiedHandler, value);
            }
        }

        [SpecialName]
        protected void raise_optionsModifiedEvent()
        {
            // Copies the handler to a local before the null test, so a remove on another thread
            // between the test and the call cannot leave a null delegate to invoke.
            OptionsModified optionsModifiedEvent = null;
            optionsModifiedEvent = this.m_optionsModifiedHandler;
            if (optionsModifiedEvent != null)
            {
                optionsModifiedEvent();
            }
        }

        /// <summary>
        /// Releases the native objects only on the disposing path; a call with false leaves both
        /// pointers in place.
        /// </summary>
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.releaseNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public sealed partial class SearchEngineRT : ISearchEngineRT, IDisposable
    {
        /// <summary>
        /// Multicast delegate behind searchResultProcessed; it is null until a handler is added.
        /// </summary>
        private SearchResultProcessed m_searchResultProcessedHandler;
        private unsafe SearchEngine* m_searchEngineCPP;
        private unsafe SearchResultObserverWin* m_searchResultObserver;
        /// <summary>
        /// The journal and global Options wrappers are created on first request and then reused for
        /// the life of this engine.
        /// </summary>
        private Options m_journalOptions;
        private Options m_globalOptions;

        /// <summary>
        /// Returns -1 when no native engine is held, which callers can tell apart from an engine
        /// that has 0 results. Otherwise it reads the count through a BaseSearchEngine cast, and
        /// SmartSearchEngineRT uses the same routine in the same way.
        /// </summary>
        public unsafe int getNumResults()
        {
            int result;
            if (this.m_searchEngineCPP != null)
            {
                result = Module1.bjr((BaseSearchEngine*) m_searchEngineCPP);
            }
            else
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Public entry point that raises searchResultProcessed with the given index and hit; the
        /// method name is kept as it is spelled.
        /// </summary>
        public void triggerSearchREsultProcessed(int index, SearchResult searchResult)
        {
            this.raise_searchResultProcessed(index, searchResult);
        }

        public unsafe int getSearchEnginePtrCPP()
        {
            int result = (int) this.m_searchEngineCPP;
            return result;
        }

        public void cancelProcessingResults()
        {
        }

        public event SearchResultProcessed searchResultProcessed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_searchResultProcessedHandler = (SearchResultProcessed) Delegate.Combine(this.m_searchResultProcessedHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_searchResultProcessedHandler = (SearchResultProcessed) Delegate.Remove(this.m_searchResultProcessedHandler, value);
            }
        }

        [SpecialName]
        protected void raise_searchResultProcessed(int value0, SearchResult value1)
        {
            SearchResultProcessed searchResultProcessed = null;
            // Copies the handler to a local before testing it, so a handler removed on another
            // thread cannot be null at the call.
            searchResultProcessed = this.m_searchResultProcessedHandler;
            if (searchResultProcessed != null)
            {
                searchResultProcessed(value0, value1);
            }
        }

        /// <summary>
        /// Reader options and content-manager options are not cached. Each call builds a new
        /// Options around the pointer that bjy or bjz returns, and disposing that object passes the
        /// pointer to Module1.acy.
        /// </summary>
        public unsafe Options getReaderOptions(int productId)
        {
            Options result = new Options(Module1.bjy(productId));
            return result;
        }

        public unsafe Options getContentManagerOptions(int currentTermId)
        {
            Options result = new Options(Module1.bjz(currentTermId));
            return result;
        }

        /// <summary>
        /// The first call builds the wrapper from bka and stores it, and every later call returns
        /// that same instance. A handler added to its optionsModifiedEvent therefore stays attached
        /// across calls, and disposing it affects every holder.
        /// </summary>
        public unsafe Options getJournalOptions()
        {
            Options journalOptions;
            if (this.m_journalOptions == null)
            {
                journalOptions = new Options(Module1.bka());
                m_journalOptions = journalOptions;
            }
            journalOptions = m_journalOptions;
            return journalOptions;
        }

        /// <summary>
        /// Uses the same lazy, cached pattern as getJournalOptions, but gets its pointer from bkb.
        /// </summary>
        public unsafe Options getGlobalOptions()
        {
            Options globalOptions;
            if (this.m_globalOptions == null)
            {
                globalOptions = new Options(Module1.bkb());
                m_globalOptions = globalOptions;
            }
            globalOptions = m_globalOptions;
            return globalOptions;
        }

        /// <summary>
        /// Calls Cleanup only on the disposing path; a call with false does nothing.
        /// </summary>
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Cleanup();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public sealed partial class SmartSearchEngineRT : ISearchEngineRT, IDisposable
    {
        /// <summary>
        /// Native smart engine used by every query here. It is cast to BaseSearchEngine for the
        /// result count, and the term-id and book-id setters skip the call when it is null.
        /// </summary>
        private unsafe SmartSearchEngine* m_smartSearchEngineCPP;
        private unsafe SearchResultObserverWin* m_searchResultObserver;
        private SearchResultProcessed m_searchResultProcessedHandler;

        public unsafe int getSearchEnginePtrCPP()
        {
            int result = (int) this.m_smartSearchEngineCPP;
            return result;
        }

        /// <summary>
        /// Does nothing when no native engine is held, rather than passing null to Module1.aco.
        /// </summary>
        public unsafe void setCurrentTermId(int currentTermId)
        {
            if (this.m_smartSearchEngineCPP != null)
            {
                Module1.aco(this.m_smartSearchEngineCPP, currentTermId);
            }
        }

        public void triggerSearchREsultProcessed(int index, SearchResult searchResult)
        {
            this.raise_searchResultProcessed(index, searchResult);
        }

        public event SearchResultProcessed searchResultProcessed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_searchResultProcessedHandler = (SearchResultProcessed) Delegate.Combine(this.m_searchResultProcessedHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_searchResultProcessedHandler = (SearchResultProcessed) Delegate.Remove(this.m_searchResultProcessedHandler, value);
            }
        }

        [SpecialName]
        protected void raise_searchResultProcessed(int value0, SearchResult value1)
        {
            SearchResultProcessed searchResultProcessed = null;
            searchResultProcessed = this.m_searchResultProcessedHandler;
            if (searchResultProcessed != null)
            {
                searchResultProcessed(value0, value1);
            }
        }

        /// <summary>
        /// Same -1 sentinel and shared count routine as SearchEngineRT.getNumResults.
        /// </summary>
        public unsafe int getNumResults()
        {
            int result;
            if (this.m_smartSearchEngineCPP != null)
            {
                result = Module1.bjr((BaseSearchEngine*) m_smartSearchEngineCPP);
            }
            else
            {
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Private, and guarded against a null engine in the same way as setCurrentTermId.
        /// </summary>
        private unsafe void setCurrentBookId(int currentBookId)
        {
            if (this.m_smartSearchEngineCPP != null)
            {
                Module1.acn(this.m_smartSearchEngineCPP, currentBookId);
            }
        }

        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Cleanup();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public sealed partial class SearchResultContainerRT : IDisposable
    {
        /// <summary>
        /// Native container pointer, held next to the engine pointer; Dispose reaches both only
        /// through Cleanup.
        /// </summary>
        private unsafe ISearchResultContainer* m_searchResultContainerCPP;
        private unsafe SearchEngine* m_searchEngineCPP;

        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Cleanup();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
