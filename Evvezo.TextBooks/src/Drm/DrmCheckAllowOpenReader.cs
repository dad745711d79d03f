/*
 * Decides, when a book is about to be opened, whether the reader may open now, must wait for a
 * notice, or must stay closed. HandleOpeningReader loads the book's license into _mDrmRes and, if
 * a license exists, runs the rule delegates in _mRules one at a time until one returns false. A
 * rule that passes lets the next one run. When every rule passes, HandleOpeningReader opens the
 * reader itself. A rule that stops the chain may show a one-button dialog whose callback opens the
 * reader, opens the journal instead, or clears the current book, and flags stored through
 * DeviceUtils for each transaction keep most dialogs from repeating.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvezo.DataAccess.BookReader;
using Evvezo.TextBooks.Helpers;
using DataViewModel;
using DataViewModel.Model;
using Misc;
using NativeReader;
using Evvezo.ContentDelivery.ToDo;
using System.Linq;
using Evvezo.Analytics;
using System.Windows;
using IO = System.IO;

namespace Evvezo.TextBooks.Drm {
    public class DrmCheckAllowOpenReader {
        /// <summary>
        /// Holds the license result for the current HandleOpeningReader call. It is assigned there
        /// and disposed and nulled in that method's finally block, so the rules and flag helpers
        /// that read it work only during that call.
        /// </summary>
        private DrmAttributes _mDrmRes;
        private readonly string _mProductId;
        private static Action ok;
        /// <summary>
        /// Rule delegates, each taking the reader-opening function and returning true to let the
        /// next rule run, or false to stop HandleOpeningReader from opening the reader itself.
        /// </summary>
        private readonly HashSet<Func<Func<bool>, bool>> _mRules = new HashSet<Func<Func<bool>, bool>>();
        /// <summary>
        /// No-op used by DisplayNotification when a dialog needs no follow-up action.
        /// </summary>
        private readonly Action EmptyCallback = () => { return; };

        /// <summary>
        /// Registers the rules once per instance. A delegate equal to one already in the set,
        /// meaning the same target and method, would not be added a second time.
        /// </summary>
        public DrmCheckAllowOpenReader(string productId) {
            _mProductId = productId;
            _mRules.Add(CheckPONRZero);
            _mRules.Add(CheckEvsanor);
            _mRules.Add(CheckRentalValidDisplayFirstDialog);
            _mRules.Add(CheckRentalValidDisplaySecondDialog);
            _mRules.Add(CheckRentalExpiredGracePeriod);
            _mRules.Add(CheckRentalPreviewOnly);
            _mRules.Add(CheckEnterprise);
        }

        /// <summary>
        /// Checks the PONR-zero condition at the last trusted server time. It then passes,
        /// invalidates a pending return and still passes, or blocks the open with a dialog.
        /// </summary>
        private bool CheckPONRZero(Func<bool> mFctReaderOpen) {
            DrmCheckAttribute mDrmCheckPONRZero = _mDrmRes.CheckPONRZero(DeviceUtils.LastTrustedServerTimeSec);

            // Passed() short-circuits, so isEnterprise() is consulted only when the check failed,
            // and an enterprise license then opens regardless of the outcome.
            if (mDrmCheckPONRZero.Passed() || _mDrmRes.isEnterprise())
                return true;

            // InvalidateReturn is tested before DisplayDialog, so if both would be true the return
            // is invalidated and no dialog appears.
            if (mDrmCheckPONRZero.InvalidateReturn()) {
                // in case of block void, we invalidate the return if profile is configured for it
                if (ToDoManager.InvalidateReturn(_mProductId, (int)ReturnTriggerSource.Open))
                    ProductLicenseManager.Instance().invalidateReturn(DeviceUtils.SushiDbLocation, DeviceUtils.DeviceName, _mProductId);

                // we still want to load the book to allow current read
                return true;
            } else if (mDrmCheckPONRZero.DisplayDialog()) {
                // not in grace period -> display the dialog
                DisplayNotification(AppResources.Localized.Strings.PONR_Zero_Title, AppResources.Localized.Strings.PONR_Zero_Message);
                // clear out the title information because there was a failure with can offline read
                BookViewModel.Instance.Book = null;
                // No callback is given, so the reader is not opened after this dialog.
                return false;
            } else {
                // A failed check that asks for neither invalidation nor a dialog still lets the
                // book open.
                return true;
            }
        }

        /// <summary>
        /// Blocks the open when the device is outside the trusted time range or the server-auth
        /// window, unless the license is enterprise.
        /// </summary>
        private bool CheckEvsanor(Func<bool> mFctReaderOpen) {
            var lastTrustedServerSec = DeviceUtils.LastTrustedServerTimeSec;
            DrmCheckAttribute checkTrustedTimeRange = _mDrmRes.CheckDeviceWithinTrustedTimeRange(lastTrustedServerSec);
            DrmCheckAttribute checkServerAuthWindow = _mDrmRes.CheckDeviceWithinServerAuthWindow(lastTrustedServerSec);
            // Both checks must pass; either one failing alone blocks the open.
            bool passed = checkTrustedTimeRange.Passed() && checkServerAuthWindow.Passed();

            // An enterprise license overrides a failure of either check.
            passed |= _mDrmRes.isEnterprise();
            if (passed) {
                return true;
            }

            var wasSystemTimeModified = DeviceUtils.WasSystemTimeModified();
            // The two wordings differ only by whether the device clock was changed. Both are
            // formatted with the server-auth window day count as argument {0}.
            var message = wasSystemTimeModified
                ? AppResources.AppResourceManager.Instance.Evsanor_Message_Internet_Time
                : AppResources.AppResourceManager.Instance.Evsanor_Message_Internet;

            // The callback logs and clears the open book instead of calling the reader opener, so
            // this path never opens the book.
            DisplayNotification(AppResources.AppResourceManager.Instance.Evsanor_Title, string.Format(message, _mDrmRes.getServerAuthWindowDays()), () => {
                LoggerFactory.Logger.LogInfo($"ServerAuth message displayed for book {_mProductId}");
                BookViewModel.Instance.Book = null;
            });

            return false;
        }

        /// <summary>
        /// Shows the first rental-expiry warning once per rental transaction. Returning false hands
        /// the opening of the reader to the dialog callback instead of HandleOpeningReader.
        /// </summary>
        private bool CheckRentalValidDisplayFirstDialog(Func<bool> mFctReaderOpen) {
            if (_mDrmRes.CheckRentalValidDisplayFirstDialog(DeviceUtils.LastTrustedServerTimeSec).DisplayDialog()
                && !WasRentalFirstNotificationDisplayed()
                && !_mDrmRes.isEnterprise()) {

                // days holds the expiry date converted from epoch seconds, and only its short date
                // string goes into the message.
                var days = DeviceUtils.FromEpochSecTime((long)_mDrmRes.getRentalExpiryTime());
                var message = AppResources.AppResourceManager.Instance.Rental_book_expiring_dialog_content;
                // A result of exactly 1 from getDaysLeft picks the singular title; any other
                // count, e.g. 3, is formatted into the plural title.
                var title = _mDrmRes.getDaysLeft(DeviceUtils.LastTrustedServerTimeSec) == 1
                    ? AppResources.AppResourceManager.Instance.Rental_book_expiring_dialog_title_one_left
                    : string.Format(AppResources.AppResourceManager.Instance.Rental_book_expiring_dialog_title, _mDrmRes.getDaysLeft(DeviceUtils.LastTrustedServerTimeSec));

                message = string.Format(message, days.ToShortDateString());

                DisplayNotification(title, message, () => {
                    LoggerFactory.Logger.LogInfo($"Rental expiring first message displayed for book {_mProductId}");
                    CallReaderOpen(mFctReaderOpen);
                });

                // The flag is written right after the dialog is requested, without waiting for the
                // returned task.
                SetRentalFirstNotificationDisplayed();
                return false;
            } else {
                return true;
            }
        }

        private bool CheckRentalValidDisplayMiddleDialog(Func<bool> mFctReaderOpen) {
            if (_mDrmRes.CheckRentalValidDisplayMiddleDialog(DeviceUtils.LastTrustedServerTimeSec).DisplayDialog()
                && !WasRentalMiddleNotificationDisplayed()
                && !_mDrmRes.isEnterprise()) {

                var days = DeviceUtils.FromEpochSecTime((long)_mDrmRes.getRentalExpiryTime());
                var message = AppResources.AppResourceManager.Instance.Rental_book_expiring_dialog_content;
                var title = _mDrmRes.getDaysLeft(DeviceUtils.LastTrustedServerTimeSec) == 1
                    ? AppResources.AppResourceManager.Instance.Rental_book_expiring_dialog_title_one_left
                    : string.Format(AppResources.AppResourceManager.Instance.Rental_book_expiring_dialog_title, _mDrmRes.getDaysLeft(DeviceUtils.LastTrustedServerTimeSec));

                message = string.Format(message, days.ToShortDateString());

                DisplayNotification(title, message, () => {
                    LoggerFactory.Logger.LogInfo($"Rental expiring middle message displayed for book {_mProductId}");
                    CallReaderOpen(mFctReaderOpen);
                });

                SetRentalMiddleNotificationDisplayed();
                SetRentalFirstNotificationDisplayed();
                return false;
            } else {
                return true;
            }
        }

        /// <summary>
        /// Works like the first-dialog rule, but for the second warning stage.
        /// </summary>
        private bool CheckRentalValidDisplaySecondDialog(Func<bool> mFctReaderOpen) {
            if (_mDrmRes.CheckRentalValidDisplaySecondDialog(DeviceUtils.LastTrustedServerTimeSec).DisplayDialog()
                && !WasRentalSecondNotificationDisplayed()
                && !_mDrmRes.isEnterprise()) {

                var days = DeviceUtils.FromEpochSecTime((long)_mDrmRes.getRentalExpiryTime());
                var message = AppResources.AppResourceManager.Instance.Rental_book_expiring_dialog_content;
                var title = _mDrmRes.getDaysLeft(DeviceUtils.LastTrustedServerTimeSec) == 1
                    ? AppResources.AppResourceManager.Instance.Rental_book_expiring_dialog_title_one_left
                    : string.Format(AppResources.AppResourceManager.Instance.Rental_book_expiring_dialog_title, _mDrmRes.getDaysLeft(DeviceUtils.LastTrustedServerTimeSec));

                message = string.Format(message, days.ToShortDateString());

                DisplayNotification(title, message, () => {
                    LoggerFactory.Logger.LogInfo($"Rental expiring second message displayed for book {_mProductId}");
                    CallReaderOpen(mFctReaderOpen);
                });

                // Marking the first and middle flags too means that once the second warning has
                // been shown, those earlier-stage checks see their flags set and their warnings
                // are not shown for this transaction.
                SetRentalFirstNotificationDisplayed();
                SetRentalMiddleNotificationDisplayed();
                SetRentalSecondNotificationDisplayed();

                return false;
            } else {
                return true;
            }
        }

        /// <summary>
        /// Shows the post-expiry grace warning. Unlike the other rental warnings, its flag is keyed
        /// per calendar day, so it can appear on each day of the grace period but only once per
        /// day.
        /// </summary>
        private bool CheckRentalExpiredGracePeriod(Func<bool> mFctReaderOpen) {
            if (_mDrmRes.CheckRentalExpiredGracePeriod(DeviceUtils.LastTrustedServerTimeSec).DisplayDialog()
                && !WasRentalGraceNotificationDisplayed()
                && !_mDrmRes.isEnterprise()) {

                var daysLeft = _mDrmRes.getGraceDaysLeft(DeviceUtils.LastTrustedServerTimeSec);
                // A daysLeft of 1 picks the last-day title; otherwise the count, e.g. 4, fills the
                // title. It fills the message in every case.
                var title = daysLeft == 1
                    ? AppResources.AppResourceManager.Instance.Rental_grace_period_dialog_title_last
                    : string.Format(AppResources.AppResourceManager.Instance.Rental_grace_period_dialog_title, daysLeft);
                var message = string.Format(AppResources.AppResourceManager.Instance.Rental_grace_period_dialog_content, daysLeft);

                DisplayNotification(title, message, () => {
                    LoggerFactory.Logger.LogInfo($"Rental grace period message displayed for book {_mProductId}");
                    CallReaderOpen(mFctReaderOpen);
                });

                SetRentalGraceNotificationDisplayed();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows the rental-expired notice once per transaction. The callback still calls the
        /// reader opener after the notice.
        /// </summary>
        private bool CheckRentalPreviewOnly(Func<bool> mFctReaderOpen) {
            if (_mDrmRes.CheckRentalPreviewOnly(DeviceUtils.LastTrustedServerTimeSec).DisplayDialog()
                && !WasRentalPreviewOnlyNotificationDisplayed()
                && !_mDrmRes.isEnterprise()) {

                var title = AppResources.AppResourceManager.Instance.Rental_expired_dialog_title;
                var message = AppResources.AppResourceManager.Instance.Rental_expired_dialog_content;

                DisplayNotification(title, message, () => {
                    LoggerFactory.Logger.LogInfo($"Rental preview only message displayed for book {_mProductId}");
                    CallReaderOpen(mFctReaderOpen);
                });

                SetRentalPreviewOnlyNotificationDisplayed();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only an expired enterprise license stops the chain; non-enterprise or unexpired licenses
        /// pass. Expiry is judged against the last trusted server time.
        /// </summary>
        private bool CheckEnterprise(Func<bool> mFctReaderOpen) {
            var nowLocalTime = DeviceUtils.LastTrustedServerTimeSec;
            var isEnterprise = _mDrmRes.isEnterprise();
            var isExpired = _mDrmRes.isExpired(nowLocalTime);

            if (isEnterprise)
            {
                if (isExpired)
                {
                    // The notice appears once per transaction; on later opens the journal opens
                    // directly without it.
                    if (!WasEnterpriseExpiredNotificationDisplayed())
                    {
                        var title = AppResources.Localized.Strings.EnterpriseExpiredTitle;
                        var message = AppResources.Localized.Strings.EnterpriseExpiredContent;

                        DisplayNotification(title, message, () => {
                            LoggerFactory.Logger.LogInfo($"Enterprise expired message displayed for book {_mProductId}");
                            // OpenJounal returns a Task that is not awaited here, so the journal
                            // work continues after the rule has returned.
                            OpenJounal();
                        });

                        SetEnterpriseExpiredNotificationDisplayed();
                    }
                    else
                    {
                        OpenJounal();
                    }

                    // Returning false in both branches keeps HandleOpeningReader from opening the
                    // reader, and the journal takes its place.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds a journal session for the book from its last opened page and navigates to the
        /// journal page. It uses a freshly created and initialized BookInstance, not the license
        /// object.
        /// </summary>
        private async Task OpenJounal()
        {
            var bookInstance = new BookInstance(_mProductId);
            await bookInstance.Initialize();

            var chapters = bookInstance.Chapters.ToList();
            var absPage = bookInstance.GetLastOpenedPage();
            // The page label is looked up for absPage + 1, e.g. absPage 9 gives the label of page
            // 10, and inserted into the localized scrubber label.
            var name = string.Format(AppResources.Localized.Strings.ScrubberPageLabel, bookInstance.GetPageLabelForAbsPage(absPage + 1));
            var userId = DeviceUtils.UserId;
            var chapter = bookInstance.GetCurrentChapter(absPage);

            var journal = new JournalModel(
                bookInstance.ContentId,
                bookInstance.ProductId,
                userId,
                chapter,
                name,
                chapters);

            // The first course containing this product supplies the analytics title. With no such
            // course, the literal (null) is sent.
            var course = AppDataViewModel.Instance.Courses.FirstOrDefault(c => c.Books.Any(book => book.ProductId == bookInstance.ProductId));
            var courseTitle = course == null ? "(null)" : course.Title;
            var book = AppDataViewModel.Instance.Books.FirstOrDefault(b => b.ProductId == bookInstance.ProductId);

            await AnalyticsLogger.PushJournalSession(courseTitle, bookInstance.ProductId, bookInstance.GetLastOpenedPage());

            JournalNavigationData navData = new JournalNavigationData(book, journal) {
                View = PageType.Journal,
                UserId = userId
            };

            // Navigation runs through the application dispatcher, which executes the lambda on the
            // UI thread.
            await Application.Current.Dispatcher.InvokeAsync(async () => {
                await NavigationController.Instance.NavigateToBookContext(PageType.Journal, navData);
            });

            // The book instance is disposed only after the dispatcher call has been awaited.
            bookInstance.Dispose();
        }

        /// <summary>
        /// Runs the opener from dialog callbacks. A null opener is skipped, any exception is logged
        /// instead of thrown into the dialog code, and the opener's bool result is ignored.
        /// </summary>
        private static void CallReaderOpen(Func<bool> mFctReaderOpen) {
            try {
                if (mFctReaderOpen != null)
                    mFctReaderOpen();
            } catch (Exception e) {
                LoggerFactory.Logger.LogError(e);
            }
        }

        /// <summary>
        /// Each key joins the product id, the notification kind and the transaction's
        /// month/day/year. A transaction on another date therefore gets fresh flags, while two
        /// transactions on the same date share them.
        /// </summary>
        private static string GetRentalPreviewOnlyNotificationPref(string productId, DateTimeOffset transactionEpochTimeMs)
        {
            // The slash in the custom format is replaced by the current culture's date separator,
            // so the stored key text can differ between cultures.
            return $"{productId}_previewOnlyNotification_{transactionEpochTimeMs.ToString("MM/dd/yyyy")}";
        }

        private static string GetRentalFirstNotificationPref(string productId, DateTimeOffset transactionEpochTimeMs)
        {
            return $"{productId}_firstRentalNotification_{transactionEpochTimeMs.ToString("MM/dd/yyyy")}";
        }

        private static string GetRentalSecondNotificationPref(string productId, DateTimeOffset transactionEpochTimeMs) {
            return $"{productId}_secondRentalNotification_{transactionEpochTimeMs.ToString("MM/dd/yyyy")}";
        }

        private static string GetRentalMiddleNotificationPref(string productId, DateTimeOffset transactionEpochTimeMs) {
            return $"{productId}_middleRentalNotification_{transactionEpochTimeMs.ToString("MM/dd/yyyy")}";
        }

        private static string GetRentalGraceNotificationPref(string productId, DateTimeOffset transactionEpochTimeMs, DateTime date) {
            // Adds today's day and month to the key, e.g. _day5_month3, giving one flag per
            // calendar day.
            return $"{productId}_rentalGraceNotification_{transactionEpochTimeMs.ToString("MM/dd/yyyy")}_day{date.Day}_month{date.Month}";
        }

        private static string GetEnterpriseExpiredNotificationPref(string productId, DateTimeOffset transactionEpochTimeMs)
        {
            return $"{productId}_enterpriseExpiredNotification_{transactionEpochTimeMs.ToString("MM/dd/yyyy")}";
        }

        /// <summary>
        /// Each Was/Set pair reads or writes one boolean through DeviceUtils under a key built from
        /// the current _mDrmRes transaction time, so these helpers must run while _mDrmRes is
        /// loaded.
        /// </summary>
        private bool WasRentalFirstNotificationDisplayed() {
            return DeviceUtils.GetBooleanValue(GetRentalFirstNotificationPref(_mProductId, _mDrmRes.transactionTime));
        }

        private void SetRentalFirstNotificationDisplayed() {
            DeviceUtils.SetBooleanValue(GetRentalFirstNotificationPref(_mProductId, _mDrmRes.transactionTime), true);
        }

        private bool WasRentalSecondNotificationDisplayed() {
            return DeviceUtils.GetBooleanValue(GetRentalSecondNotificationPref(_mProductId, _mDrmRes.transactionTime));
        }

        private void SetRentalSecondNotificationDisplayed() {
            DeviceUtils.SetBooleanValue(GetRentalSecondNotificationPref(_mProductId, _mDrmRes.transactionTime), true);
        }

        private bool WasRentalMiddleNotificationDisplayed() {
            return DeviceUtils.GetBooleanValue(GetRentalMiddleNotificationPref(_mProductId, _mDrmRes.transactionTime));
        }

        private void SetRentalMiddleNotificationDisplayed() {
            DeviceUtils.SetBooleanValue(GetRentalMiddleNotificationPref(_mProductId, _mDrmRes.transactionTime), true);
        }

        private bool WasRentalGraceNotificationDisplayed() {
            // DateTime.Now is the device's local clock, not the trusted server time used by the
            // checks, so the day boundary for this flag follows the device clock.
            return DeviceUtils.GetBooleanValue(GetRentalGraceNotificationPref(_mProductId, _mDrmRes.transactionTime, DateTime.Now));
        }

        private void SetRentalGraceNotificationDisplayed() {
            DeviceUtils.SetBooleanValue(GetRentalGraceNotificationPref(_mProductId, _mDrmRes.transactionTime, DateTime.Now), true);
        }

        private bool WasRentalPreviewOnlyNotificationDisplayed()
        {
            return DeviceUtils.GetBooleanValue(GetRentalPreviewOnlyNotificationPref(_mProductId, _mDrmRes.transactionTime));
        }

        private void SetRentalPreviewOnlyNotificationDisplayed() {
            DeviceUtils.SetBooleanValue(GetRentalPreviewOnlyNotificationPref(_mProductId, _mDrmRes.transactionTime), true);
        }

        private bool WasEnterpriseExpiredNotificationDisplayed()
        {
            return DeviceUtils.GetBooleanValue(GetEnterpriseExpiredNotificationPref(_mProductId, _mDrmRes.transactionTime));
        }

        private void SetEnterpriseExpiredNotificationDisplayed()
        {
            DeviceUtils.SetBooleanValue(GetEnterpriseExpiredNotificationPref(_mProductId, _mDrmRes.transactionTime), true);
        }

        // returns true if NO issues were found
        internal bool HandleOpeningReader(Func<bool> fctReaderOpen) {
            // Returns false when a rule stopped the chain. It returns true when all rules passed,
            // when the product has no license, or when an exception was caught, so true does not
            // guarantee the reader opened.
            try {
                var mDatabaseLocation = DeviceUtils.SushiDbLocation;
                var mDeviceName = DeviceUtils.DeviceName;

                // The license is reloaded on every call, so the rules see the current license
                // state.
                _mDrmRes = ProductLicenseManager.Instance().playByProductId(mDatabaseLocation, mDeviceName, _mProductId);

                bool displayOk = true;

                // Without a license no rule runs, and the reader opens directly.
                if (_mDrmRes.hasLicense()) {
                    // The first rule returning false ends the loop, so later rules neither run nor
                    // show dialogs.
                    foreach (var rule in _mRules) {
                        displayOk = rule(fctReaderOpen);
                        if (!displayOk)
                            break;
                    }
                }

                // The reader is opened here only if no rule took over. Rules that returned false
                // open it, if at all, from their dialog callbacks.
                if (displayOk)
                    fctReaderOpen();

                return displayOk;
            } catch (Exception e) {
                // An exception thrown by fctReaderOpen itself also lands here, and the method
                // still returns true.
                LoggerFactory.Logger.LogError(e);
                return true; // giving a chance to the user, the real play will be executed
            } finally {
                // Disposing in finally releases the license on every path, including exceptions.
                if (_mDrmRes != null) {
                    _mDrmRes.Dispose();
                    _mDrmRes = null;
                }
            }
        }

        /// <summary>
        /// Shows a one-button confirmation on the shell's main window with the localized OK label,
        /// and replaces a null callback with EmptyCallback. Callers discard the returned task, so
        /// rules return before the user responds.
        /// </summary>
        private Task DisplayNotification(string title, string message, Action callback = null) {
            return (System.Windows.Application.Current as ApplicationShell).MainWindow.DisplayConfirmation(
                title,
                message,
                AppResources.Localized.Strings.ConfirmationPopup_OK,
                callback ?? EmptyCallback);
        }
    }
}
