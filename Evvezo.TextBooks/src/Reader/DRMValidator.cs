/*
 * Decides, before a page is shown, which page the reader may land on and whether it must leave the
 * book, using the product's licence from ProductLicenseManager. CheckLicenseNextPage first
 * requires the device clock to be within the licence's trusted range and server authorisation
 * window; if not, it shows a message, navigates back and requests exit. With trusted time, a
 * returnable purchase older than 15 days has its return invalidated. Otherwise CheckPonr compares
 * the requested page with the page before the first page of no return and sends rentals and
 * returnable purchases to confirmation dialogs. Every outcome is a DrmCheckExit, and caught
 * exceptions are logged.
 */
using AppResources.Localized;
using DataViewModel.Model;
using Evvezo.TextBooks.Helpers;
using Misc;
using NativeReader;
using System;
using System.Threading.Tasks;
using System.Windows;
using Evvezo.ContentDelivery.ToDo;
using Brush = System.Windows.Media.Brush;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;

namespace Evvezo.TextBooks.Reader
{
    /// <summary>
    /// The licence check before a page is shown. Pages given to and returned by it count from 1,
    /// as the book's page labels and the engine's first page of no return do; the current-page
    /// function gives the reader's zero-based page.
    /// </summary>
    internal class DRMValidator
    {
        /// <summary>
        /// Read through a function on each use, so every check sees whichever BookInstance is
        /// current at call time rather than one fixed at construction.
        /// </summary>
        private readonly Func<BookInstance> _bookInstance;
        /// <summary>
        /// The debug logs in CheckPonr and the two Ponr methods print this raw value, so their
        /// "page" figures are zero-based while the requested page beside them is one-based.
        /// </summary>
        private readonly Func<int> _currentPageExtractor;

        public DRMValidator(Func<BookInstance> bookInstance, Func<int> currentPageExtractor)
        {
            _bookInstance = bookInstance;
            _currentPageExtractor = currentPageExtractor;
        }

        /// <summary>
        /// The page the reader is on, one-based like the requested page.
        /// </summary>
        private int CurrentPageNo()
        {
            // A reader on index 4 gives page 5, which can be compared directly with requested
            // pages and beforePONR.
            return _currentPageExtractor() + 1;
        }

        /// <summary>
        /// Result handed back to the caller: the one-based page to show and whether the reader
        /// should leave the book. The private setters mean it cannot change after construction.
        /// </summary>
        public class DrmCheckExit
        {
            public int PageNo
            {
                get;
                private set;
            }

            public bool ExitRequested
            {
                get;
                private set;
            }

            public DrmCheckExit(int pageNo, bool exitRequested)
            {
                PageNo = pageNo;
                ExitRequested = exitRequested;
            }
        }

        /// <summary>
        /// The wording depends on whether the system time was detected as modified, and the days
        /// value is substituted into it by String.Format. GoBack runs only after the awaited dialog
        /// returns, and the result keeps the current page with exit requested.
        /// </summary>
        private async Task<DrmCheckExit> ShowEvsanorMsg(int days)
        {
            var isTimeReset = DeviceUtils.WasSystemTimeModified();
            var message = isTimeReset ? Strings.Evsanor_Message_Internet_Time : Strings.Evsanor_Message_Internet;
            await ((MainWindow)Application.Current.As<ApplicationShell>().MainWindow).DisplayConfirmation(Strings.Evsanor_Title, String.Format(message, days), Strings.ConfirmationPopup_OK, () => { });
            NavigationController.Instance.GoBack();
            return new DrmCheckExit(CurrentPageNo(),  true);
        }

        /// <summary>
        /// With no PDF book or no licence record, the requested page is granted without exit. With
        /// trusted time, the result comes from the 15-day return rule or from CheckPonr. Otherwise
        /// it comes from ShowEvsanorMsg.
        /// </summary>
        public async Task<DrmCheckExit> CheckLicenseNextPage(int requestedPageNo)
        {
            try
            {
                LoggerFactory.Logger.LogDebug($"PDFViewerPage.CheckLicenseNextPage {requestedPageNo}");
                if (_bookInstance().PdfBook == null)
                {
                    LoggerFactory.Logger.LogError($"PDFViewerPage.CheckLicenseNextPage {requestedPageNo} - pdf book not set yet");
                    return new DrmCheckExit(requestedPageNo, false);
                }
                // The using block disposes the licence on every return inside it. Because
                // CheckPonr is awaited within the block, the licence stays undisposed while
                // CheckPonr and the dialogs it opens use it.
                using (var productLicense = ProductLicenseManager.Instance().playByProductId(DeviceUtils.SushiDbLocation, DeviceUtils.DeviceName, _bookInstance().ProductId))
                {
                    if (productLicense == null)
                    {
                        LoggerFactory.Logger.LogError($"PDFViewerPage.CheckLicenseNextPage {requestedPageNo} - empty drm result");
                        return new DrmCheckExit(requestedPageNo, false);
                    }

                    productLicense.getFirstPageOfNoReturn(DeviceUtils.LastTrustedServerTimeSec);

                    // The time difference is divided by 3600 and truncated toward zero, so it
                    // arrives as whole hours. For example, 7300 gives 2 and -7300 gives -2.
                    var deviceIsWithinTrustedTimeRange = productLicense.isDeviceWithinTrustedTimeRange((int)(DeviceUtils.GetLocalCloudTimeSecDifference()/3600));

                    var deviceIsWithinServerAuthWindow = productLicense.isDeviceWithinServerAuthWindow((int)DeviceUtils.LastTrustedServerTimeSec);

                    // Both conditions must hold. If either fails, control falls through to the
                    // message at the end of the using block.
                    var deviceTimeIsOk = deviceIsWithinTrustedTimeRange && deviceIsWithinServerAuthWindow;

                    //if the license is valid
                    if (deviceTimeIsOk)
                    {
                        // if the book is returnable 
                        if (productLicense.isReturnable && GetDaysSinceTransactionOccured(productLicense) > 15)
                        { // and it is returnable for more than 15 days
                          // invalidate the license                            
                          // return until the 15-th day.
                            if (ToDoManager.InvalidateReturn(_bookInstance().ProductId, requestedPageNo))
                            {
                                ProductLicenseManager.Instance().invalidateReturn(DeviceUtils.SushiDbLocation, DeviceUtils.DeviceName, _bookInstance().ProductId);
                            }

                            // Whether or not invalidation succeeded, the requested page is granted
                            // here and the no-return check is skipped.
                            return new DrmCheckExit(requestedPageNo, false);
                        }
                        // process normally.
                        return await CheckPonr(requestedPageNo, productLicense);
                    }
                    // Reached only when the device time check failed.
                    return await ShowEvsanorMsg(productLicense.getServerAuthWindowDays());
                }
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError(e);
            }
            // Reached only after a caught exception, since every path inside the try returns.
            return new DrmCheckExit(CurrentPageNo(), false);
        }

        private static double GetDaysSinceTransactionOccured(DrmAttributes drmAttr)
        {
            // The result is fractional. A transaction 15.5 days old passes the "> 15" test, while
            // one exactly 15.0 days old does not.
            return (DateTime.Now - drmAttr.transactionTime).TotalDays;
        }

        private async Task<DrmCheckExit> CheckPonr(int requestedPageNo, DrmAttributes drmResults)
        {
            LoggerFactory.Logger.LogDebug($"PDFViewerPage.CheckPonr for requested page {_currentPageExtractor()}");
            try
            {
                // With a first page of no return of 20, beforePONR is 19: page 19 is granted at
                // once and page 20 goes on to the checks below. A first page of no return of 1
                // gives 0, so no page passes freely.
                int beforePONR = drmResults.getFirstPageOfNoReturn(DeviceUtils.LastTrustedServerTimeSec) - 1;//ask for the last allowed index

                if (requestedPageNo <= beforePONR)
                {
                    return new DrmCheckExit(requestedPageNo, false);
                }

                if (_bookInstance().PdfBook == null)
                {
                    LoggerFactory.Logger.LogError("No pdf book set - exit");
                    return new DrmCheckExit(requestedPageNo, false);
                }

                // Expiry and preview state are evaluated now against the last trusted server time
                // and passed in as plain flags.
                if (drmResults.isRental())
                {
                    LoggerFactory.Logger.LogDebug("PDFViewerPage.CheckPonr isRental");
                   return await PonrOnRentedBook(requestedPageNo, beforePONR, drmResults.isExpired(DeviceUtils.LastTrustedServerTimeSec), drmResults.isInPreviewMode(DeviceUtils.LastTrustedServerTimeSec), drmResults.isReturnable);
                }

                // Only a non-rental that is both licensed and returnable gets the confirmation
                // dialog. Any other non-rental is granted the requested page.
                if (drmResults.hasLicense() && drmResults.isReturnable)
                    return await PonrOnBoughtBook(requestedPageNo, beforePONR);
                return new DrmCheckExit(requestedPageNo, false);
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError(e);
            }
            return new DrmCheckExit(CurrentPageNo(), false);
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="has cohesion. refractoring not necessary atm")]
        private async Task<DrmCheckExit> PonrOnBoughtBook(int requestedPageNo, int beforePONR)
        {
            LoggerFactory.Logger.LogDebug($"PDFViewerPage.PonrOnBoughtBook requested page {requestedPageNo} pageNr {_currentPageExtractor()}");
            try
            {

                // These defaults stand if the dialog completes without running either callback.
                int returnPage = requestedPageNo;
                bool returnShouldExit = false;

                // The message shows the label of the last free page (beforePONR). The OK callback
                // crosses the point of no return, and the Cancel callback stays before it.
                await ((MainWindow)Application.Current.As<ApplicationShell>().MainWindow).DisplayConfirmation(Strings.PONR_Title, String.Format(Strings.PONR_Message,
                            _bookInstance().GetPageLabelForAbsPage(beforePONR)), Strings.ConfirmationPopup_OK,
                            () =>
                            {
                                // The requested page is granted only after the cloud accepts the
                                // invalidation, followed by the local one. On failure, the reader
                                // stays on the current page.
                                if (ToDoManager.InvalidateReturn(_bookInstance().ProductId, requestedPageNo))
                                {
                                    ProductLicenseManager.Instance().invalidateReturn(DeviceUtils.SushiDbLocation, DeviceUtils.DeviceName, _bookInstance().ProductId);

                                    returnPage = requestedPageNo;
                                    returnShouldExit = false;
                                }
                                else
                                {
                                    LoggerFactory.Logger.LogError("Failed to send invalidate return to the cloud");
                                    returnPage = CurrentPageNo();
                                    returnShouldExit = false;
                                }
                            },
                            Strings.ConfirmationPopup_Cancel,
                            () =>
                            {
                                LoggerFactory.Logger.LogInfo($"The user chosed not to pass PONR for book {_bookInstance().ProductId}");
                                // With beforePONR 19, a reader already on page 22 is sent back to
                                // 19, while one on page 10 stays on 10.
                                if (CurrentPageNo() > beforePONR)
                                {
                                    returnPage = beforePONR;
                                    returnShouldExit = false;
                                }
                                else
                                {
                                    returnPage = CurrentPageNo();
                                    returnShouldExit = false;
                                }
                            }
                       );
                // returnPage and returnShouldExit are captured by the callbacks and read after the
                // await, so they hold whatever the chosen callback set. This method never requests
                // exit.
                return new DrmCheckExit(returnPage, returnShouldExit);
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError(e);
            }
            return new DrmCheckExit(CurrentPageNo(), false);
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "has cohesion. refractoring not necessary atm")]
        private async Task<DrmCheckExit> PonrOnRentedBook(int requestedPageNo, int beforePONR, bool isExpired, bool isInPreviewMode, bool isReturnable)
        {
            LoggerFactory.Logger.LogDebug($"PDFViewerPage.PonrOnRentedBook requested page {requestedPageNo} CurrentPage {_currentPageExtractor()}");
            try
            {
                // Both flags must be true. When beforePONR is below 1, no page is freely readable,
                // so the reader is navigated back and exit is requested.
                if (isExpired && isInPreviewMode)
                {
                    LoggerFactory.Logger.LogDebug("PDFViewerPage.PonrOnRentedBook isExpired");
                    if (beforePONR < 1)
                    {
                        LoggerFactory.Logger.LogDebug("PDFViewerPage.PonrOnRentedBook isE_LogDebut to CM" + _bookInstance().ProductId);
                        NavigationController.Instance.GoBack();
                        return new DrmCheckExit(CurrentPageNo(), true);
                    }
                        
                    LoggerFactory.Logger.LogDebug("PDFViewerPage.PonrOnRentedBook isE_LogDebualog");
                    await ((MainWindow)Application.Current.As<ApplicationShell>().MainWindow).DisplayConfirmation(Strings.Rental_expired_ponr_zero_title, Strings.Rental_expired_ponr_zero_content, Strings.ConfirmationPopup_OK, () => { });

                    // After the notice, the requested page is clamped to the last free page. For
                    // example, beforePONR 19 turns a request for 25 into 19.
                    requestedPageNo = beforePONR;
                }
                else if (isReturnable)
                {
                    // Any rental that is not in the expired-and-preview state but is returnable
                    // gets the same confirmation flow as a returnable purchase.
                    return await PonrOnBoughtBook(requestedPageNo, beforePONR);
                }

                LoggerFactory.Logger.LogDebug($"Exit -- PDFViewerPage.PonrOnRentedBook requested page {requestedPageNo} pageNr {_currentPageExtractor()}");

            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError(e);
            }
            // For a rental that is neither expired-and-preview nor returnable, the requested page
            // passes unchanged. After a caught exception this also returns requestedPageNo,
            // possibly already clamped, rather than the current page used by the other methods.
            return new DrmCheckExit(requestedPageNo, false);
        }
    }
}
