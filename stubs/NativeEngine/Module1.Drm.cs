// Stand-in for the native C++ PDF/DRM engine behind NativeReader: its licence side (the Sushi licence
// store and client, the answers to the DRM checks), which is not in the tree and can't be had.
// It grants nothing: an added licence exists and fails every check, because the stand-in holds no key
// and reaches no licence server. A product without a licence is answered as a DRM-free book (hasLicense
// false), such as a user-imported PDF. No key, setting or date lets a licence pass.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NativeEngine;

namespace NativeReader
{
    internal static unsafe partial class Module1
    {
        /// <summary>The licences of the process, by product id, as the native Sushi store keeps them.</summary>
        private static readonly Dictionary<string, string> s_licenses = new Dictionary<string, string>();

        private static long s_accumulationTime;

        // Results of the refused checks: 1 fails without a dialog; 4 fails and shows the PONR-zero dialog.
        private const int CheckFailed = 1;
        private const int CheckFailedDisplayDialog = 4;

        internal static std.NativeLicenses* NewLicenses()
        {
            std.NativeLicenses* licenses = (std.NativeLicenses*)NativeMemory.AllocZeroed((nuint)sizeof(std.NativeLicenses));
            licenses->store = Keep(s_licenses);
            return licenses;
        }

        internal static void DeleteLicenses(std.NativeLicenses* licenses)
        {
            Release(licenses->store);
            NativeMemory.Free(licenses);
        }

        /// <summary>Stores the licence; its content is never read, since the stand-in has no key to open it.</summary>
        internal static void AddLicense(std.NativeLicenses* licenses, string productId, string licenseInfo, int licenseUpdate)
        {
            if (productId == null)
                return;
            lock (s_licenses)
            {
                s_licenses[productId] = licenseInfo;
            }
        }

        internal static bool HasLicense(string productId)
        {
            if (productId == null)
                return false;
            lock (s_licenses)
            {
                return s_licenses.ContainsKey(productId);
            }
        }

        internal static EvvezoDrmResult* PlayByProductId(std.NativeLicenses* licenses, string sushiDbLocation, string deviceId, string productId)
        {
            return NewDrmResult(HasLicense(productId) ? 1 : 0);
        }

        internal static bool InvalidateReturn(std.NativeLicenses* licenses, string sushiDbLocation, string deviceId, string productId)
        {
            return false;
        }

        private static EvvezoDrmResult* NewDrmResult(int hasLicense)
        {
            EvvezoDrmResult* drmResult = (EvvezoDrmResult*)NativeMemory.AllocZeroed((nuint)sizeof(EvvezoDrmResult));
            drmResult->hasLicense = hasLicense;
            return drmResult;
        }

        /// <summary>Only an answer that says there is no licence is DRM-free; a missing answer refuses like a licence.</summary>
        private static bool IsDrmFree(EvvezoDrmResult* p)
        {
            return p != null && p->hasLicense == 0;
        }

        /// <summary>A managed copy of the answer, with its attributes filled in.</summary>
        internal static DrmAttributes aqr(EvvezoDrmResult* p)
        {
            EvvezoDrmResult* copy = NewDrmResult(p == null ? 1 : p->hasLicense);
            copy->resultCode = p == null ? 0 : p->resultCode;
            bool drmFree = IsDrmFree(copy);
            // Without a licence nothing is limited; a licence without key allows nothing.
            int limit = drmFree ? int.MaxValue : 0;
            DrmAttributes drmAttributes = new DrmAttributes(copy);
            drmAttributes.allowReturn = new AllowReturnType(drmFree ? AllowReturnType.RETURN_UNKNOWN : AllowReturnType.RETURN_DISABLED);
            drmAttributes.licenseType = new LicenseType(LicenseType.LICENSE_NONE);
            drmAttributes.isReturnable = false;
            drmAttributes.firstNotification = limit;
            drmAttributes.secondNotification = limit;
            drmAttributes.gracePeriod = limit;
            drmAttributes.licensePeriod = limit;
            drmAttributes.usableOnExpire = false;
            // Without a licence the whole book may be copied: 100 percent of its characters.
            drmAttributes.drmCopyPaste = drmFree ? 100 : 0;
            drmAttributes.drmPrint = limit;
            drmAttributes.isFreePromo = 0;
            drmAttributes.totalCharacters = drmFree ? int.MaxValue / 100 : 0;
            drmAttributes.licenseExpirationTime = limit;
            drmAttributes.errorCode = drmFree ? 0 : 1;
            drmAttributes.errorMsg = drmFree ? "" : "no key for this licence";
            drmAttributes.message = "";
            drmAttributes.publisherOneoffs = "";
            drmAttributes.transactionTime = aqm(0u);
            drmAttributes.returnExpirationTime = aqm(0u);
            return drmAttributes;
        }

        internal static void* aqs(EvvezoDrmResult* p, uint A_0)
        {
            if ((A_0 & 1) != 0)
            {
                NativeMemory.Free(p);
            }
            return p;
        }

        /// <summary>Epoch seconds as a UTC DateTime.</summary>
        internal static DateTime aqm(uint epochSeconds)
        {
            return DateTime.SpecifyKind(new DateTime(1970, 1, 1).AddSeconds(epochSeconds), DateTimeKind.Utc);
        }

        internal static void bmb(EvvezoDrmResult* p, int drmResult)
        {
            if (p != null)
            {
                p->resultCode = drmResult;
            }
        }

        internal static bool bmp(EvvezoDrmResult* p, int hoursDiffBetweenCloudLocal) { return IsDrmFree(p); }
        internal static bool bmr(EvvezoDrmResult* p, int previousSavedServerTimeEpochSec) { return IsDrmFree(p); }
        internal static int bmm(EvvezoDrmResult* p, long previousSavedServerTime) { return ExpiryNotification.NOTIFICATION_NONE; }
        internal static int bmk(EvvezoDrmResult* p, long previousSavedServerTime) { return IsDrmFree(p) ? int.MaxValue : 0; }
        internal static bool bmi(EvvezoDrmResult* p, long previousSavedServerTime) { return false; }
        internal static int bmh(EvvezoDrmResult* p, long previousSavedServerTime) { return 0; }
        internal static bool bmg(EvvezoDrmResult* p, long previousSavedServerTime) { return !IsDrmFree(p); }
        internal static bool bmj(EvvezoDrmResult* p, long previousSavedServerTime) { return !IsDrmFree(p); }
        internal static int bmf(EvvezoDrmResult* p) { return 0; }
        internal static bool bme(EvvezoDrmResult* p) { return false; }
        internal static bool bmd(EvvezoDrmResult* p) { return false; }
        internal static bool bmc(EvvezoDrmResult* p) { return false; }
        internal static int bmo(EvvezoDrmResult* p) { return 0; }
        internal static bool bmn(EvvezoDrmResult* p) { return !IsDrmFree(p); }
        // A DRM-free book has no point of no return; a licence without key has it at page 0.
        internal static int bml(EvvezoDrmResult* p, long previousSavedServerTime) { return IsDrmFree(p) ? int.MaxValue : 0; }
        internal static bool bmq(EvvezoDrmResult* p, int requestedPage, long previousSavedServerTime) { return !IsDrmFree(p); }
        internal static int bms(EvvezoDrmResult* p, long previousSavedServerTime) { return IsDrmFree(p) ? 0 : CheckFailedDisplayDialog; }
        internal static int bmt(EvvezoDrmResult* p, long previousSavedServerTime) { return IsDrmFree(p) ? 0 : CheckFailed; }
        internal static int bmu(EvvezoDrmResult* p, long previousSavedServerTime) { return IsDrmFree(p) ? 0 : CheckFailed; }
        internal static int bmv(EvvezoDrmResult* p, long previousSavedServerTime) { return IsDrmFree(p) ? 0 : CheckFailed; }
        internal static int bmw(EvvezoDrmResult* p, long previousSavedServerTime) { return IsDrmFree(p) ? 0 : CheckFailed; }
        internal static int bmx(EvvezoDrmResult* p, long previousSavedServerTime) { return IsDrmFree(p) ? 0 : CheckFailed; }
        internal static int bmy(EvvezoDrmResult* p, long oauthTime) { return IsDrmFree(p) ? 0 : CheckFailed; }
        internal static int bmz(EvvezoDrmResult* p, long auth) { return IsDrmFree(p) ? 0 : CheckFailed; }

        internal static void setInitialAccumulationTime(long previousSavedServerTime)
        {
            s_accumulationTime = previousSavedServerTime;
        }

        internal static void resetAccumulationTime()
        {
            s_accumulationTime = 0;
        }

        internal static long getAccumulationTime()
        {
            return s_accumulationTime;
        }

        // The Sushi client: no licence server can be reached.

        internal static void EvvezoSetProxy(string host, int port)
        {
        }

        internal static EvvezoProcessTokenResult* EvvezoProcessBusinessToken(string sushiDbLocation, string deviceId, string businessToken)
        {
            EvvezoProcessTokenResult* result = (EvvezoProcessTokenResult*)NativeMemory.AllocZeroed((nuint)sizeof(EvvezoProcessTokenResult));
            result->errorCode = 1;
            result->errorMsg = NewNativeString("the licence server is not available");
            result->license = NewNativeString("");
            return result;
        }

        internal static void DeleteProcessTokenResult(EvvezoProcessTokenResult* result)
        {
            DeleteNativeString(result->errorMsg);
            DeleteNativeString(result->license);
            NativeMemory.Free(result);
        }

        internal static int EvvezoPerformPersonalization(string sushiDbLocation, string deviceId, string offlineToken)
        {
            throw new InvalidOperationException("personalization is not available: the licence server is not available");
        }

        internal static void EvvezoTerminateSushiApplication()
        {
        }

        // Strings and managed state held by native structs.

        internal static std.NativeString* NewNativeString(string value)
        {
            std.NativeString* nativeString = (std.NativeString*)NativeMemory.AllocZeroed((nuint)sizeof(std.NativeString));
            nativeString->chars = value == null ? IntPtr.Zero : Marshal.StringToHGlobalUni(value);
            return nativeString;
        }

        internal static string ReadNativeString(std.NativeString* nativeString)
        {
            return nativeString == null ? null : Marshal.PtrToStringUni(nativeString->chars);
        }

        internal static void DeleteNativeString(std.NativeString* nativeString)
        {
            if (nativeString == null)
                return;
            Marshal.FreeHGlobal(nativeString->chars);
            NativeMemory.Free(nativeString);
        }

        private static IntPtr Keep(object value)
        {
            return GCHandle.ToIntPtr(GCHandle.Alloc(value));
        }

        private static T Held<T>(IntPtr handle) where T : class
        {
            return handle == IntPtr.Zero ? null : (T)GCHandle.FromIntPtr(handle).Target;
        }

        private static void Release(IntPtr handle)
        {
            if (handle != IntPtr.Zero)
            {
                GCHandle.FromIntPtr(handle).Free();
            }
        }
    }
}
