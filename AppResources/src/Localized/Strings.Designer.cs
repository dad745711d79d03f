namespace AppResources.Localized
{
    /// <summary>
    /// Strongly typed access to the localized strings of Strings.resx, in the form of Resources.Designer.cs.
    /// </summary>
    public static class Strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("AppResources.Localized.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string About { get { return ResourceManager.GetString("About", Culture); } }
        public static string AddNoteAppBarButtonLabel { get { return ResourceManager.GetString("AddNoteAppBarButtonLabel", Culture); } }
        public static string AddTermAppBarButtonLabel { get { return ResourceManager.GetString("AddTermAppBarButtonLabel", Culture); } }
        public static string App_HandleNoMoreLincences_Customer_Support { get { return ResourceManager.GetString("App_HandleNoMoreLincences_Customer_Support", Culture); } }
        public static string App_HandleNoMoreLincences_No_licences_available_for_this_book { get { return ResourceManager.GetString("App_HandleNoMoreLincences_No_licences_available_for_this_book", Culture); } }
        public static string App_HandleNoMoreLincences_No_more_licences_available_for_this_book__Please_contact_customer_support_ { get { return ResourceManager.GetString("App_HandleNoMoreLincences_No_more_licences_available_for_this_book__Please_contact_customer_support_", Culture); } }
        public static string Appendix { get { return ResourceManager.GetString("Appendix", Culture); } }
        public static string BookCoverDownloadComplete { get { return ResourceManager.GetString("BookCoverDownloadComplete", Culture); } }
        public static string BookDownloadComplete { get { return ResourceManager.GetString("BookDownloadComplete", Culture); } }
        public static string Book_OobeBook_TitleFormat { get { return ResourceManager.GetString("Book_OobeBook_TitleFormat", Culture); } }
        public static string BookmarksAppBarButtonLabel { get { return ResourceManager.GetString("BookmarksAppBarButtonLabel", Culture); } }
        public static string BookmarksText { get { return ResourceManager.GetString("BookmarksText", Culture); } }
        public static string Cancel { get { return ResourceManager.GetString("Cancel", Culture); } }
        public static string CancelButtonLabel { get { return ResourceManager.GetString("CancelButtonLabel", Culture); } }
        public static string CantValidateAgainstServer { get { return ResourceManager.GetString("CantValidateAgainstServer", Culture); } }
        public static string Chapter { get { return ResourceManager.GetString("Chapter", Culture); } }
        public static string ClearAppBarButtonLabel { get { return ResourceManager.GetString("ClearAppBarButtonLabel", Culture); } }
        public static string ConfirmationPopup_Cancel { get { return ResourceManager.GetString("ConfirmationPopup_Cancel", Culture); } }
        public static string ConfirmationPopup_OK { get { return ResourceManager.GetString("ConfirmationPopup_OK", Culture); } }
        public static string Contents { get { return ResourceManager.GetString("Contents", Culture); } }
        public static string CreateAnAccount { get { return ResourceManager.GetString("CreateAnAccount", Culture); } }
        public static string CreateaNewAccountLabel { get { return ResourceManager.GetString("CreateaNewAccountLabel", Culture); } }
        public static string DT2ZDisabledMessage_Ok_Label { get { return ResourceManager.GetString("DT2ZDisabledMessage_Ok_Label", Culture); } }
        public static string DT2ZDisabledMessage_Text { get { return ResourceManager.GetString("DT2ZDisabledMessage_Text", Culture); } }
        public static string DT2ZDisabledMessage_Title { get { return ResourceManager.GetString("DT2ZDisabledMessage_Title", Culture); } }
        public static string DeleteButtonLabel { get { return ResourceManager.GetString("DeleteButtonLabel", Culture); } }
        public static string DeleteCourseAppBarButtonLabel { get { return ResourceManager.GetString("DeleteCourseAppBarButtonLabel", Culture); } }
        public static string DeleteHighlightConfirmationBody { get { return ResourceManager.GetString("DeleteHighlightConfirmationBody", Culture); } }
        public static string DeleteHighlightConfirmationTitle { get { return ResourceManager.GetString("DeleteHighlightConfirmationTitle", Culture); } }
        public static string DownloadBlocked { get { return ResourceManager.GetString("DownloadBlocked", Culture); } }
        public static string EditPopup_Cancel { get { return ResourceManager.GetString("EditPopup_Cancel", Culture); } }
        public static string EditPopup_OK { get { return ResourceManager.GetString("EditPopup_OK", Culture); } }
        public static string EnterpriseExpiredContent { get { return ResourceManager.GetString("EnterpriseExpiredContent", Culture); } }
        public static string EnterpriseExpiredTitle { get { return ResourceManager.GetString("EnterpriseExpiredTitle", Culture); } }
        public static string ErrorMessage_DownloadError { get { return ResourceManager.GetString("ErrorMessage_DownloadError", Culture); } }
        public static string ErrorMessage_InternetRequired { get { return ResourceManager.GetString("ErrorMessage_InternetRequired", Culture); } }
        public static string ErrorMessage_SomethingIsUp { get { return ResourceManager.GetString("ErrorMessage_SomethingIsUp", Culture); } }
        public static string ErrorMessage_TrySignInAgain { get { return ResourceManager.GetString("ErrorMessage_TrySignInAgain", Culture); } }
        public static string ErrorTitle_DownloadError { get { return ResourceManager.GetString("ErrorTitle_DownloadError", Culture); } }
        public static string ErrorTitle_Huston { get { return ResourceManager.GetString("ErrorTitle_Huston", Culture); } }
        public static string ErrorTitle_InternetRequired { get { return ResourceManager.GetString("ErrorTitle_InternetRequired", Culture); } }
        public static string ErrorTitle_RegisterUser { get { return ResourceManager.GetString("ErrorTitle_RegisterUser", Culture); } }
        public static string ErrorTitle_SignInFailed { get { return ResourceManager.GetString("ErrorTitle_SignInFailed", Culture); } }
        public static string Evsanor_Message_Internet { get { return ResourceManager.GetString("Evsanor_Message_Internet", Culture); } }
        public static string Evsanor_Message_Internet_Time { get { return ResourceManager.GetString("Evsanor_Message_Internet_Time", Culture); } }
        public static string Evsanor_Ok { get { return ResourceManager.GetString("Evsanor_Ok", Culture); } }
        public static string Evsanor_Title { get { return ResourceManager.GetString("Evsanor_Title", Culture); } }
        public static string FSSearchWithin2 { get { return ResourceManager.GetString("FSSearchWithin2", Culture); } }
        public static string Female { get { return ResourceManager.GetString("Female", Culture); } }
        public static string Force_Upgrade { get { return ResourceManager.GetString("Force_Upgrade", Culture); } }
        public static string Force_Upgrade_More { get { return ResourceManager.GetString("Force_Upgrade_More", Culture); } }
        public static string Glss { get { return ResourceManager.GetString("Glss", Culture); } }
        public static string Highlights { get { return ResourceManager.GetString("Highlights", Culture); } }
        public static string HighlightTypeDefinition { get { return ResourceManager.GetString("HighlightTypeDefinition", Culture); } }
        public static string HighlightTypeForAssignment { get { return ResourceManager.GetString("HighlightTypeForAssignment", Culture); } }
        public static string HighlightTypeImportant { get { return ResourceManager.GetString("HighlightTypeImportant", Culture); } }
        public static string HighlightTypeKeyReference { get { return ResourceManager.GetString("HighlightTypeKeyReference", Culture); } }
        public static string HighlightTypeNeedsClarification { get { return ResourceManager.GetString("HighlightTypeNeedsClarification", Culture); } }
        public static string ImportPdfAlreadyImportedMessageBody { get { return ResourceManager.GetString("ImportPdfAlreadyImportedMessageBody", Culture); } }
        public static string ImportPdfAppBarButtonLabel { get { return ResourceManager.GetString("ImportPdfAppBarButtonLabel", Culture); } }
        public static string ImportPdfBookTitelCannotBeEmptyMessageBody { get { return ResourceManager.GetString("ImportPdfBookTitelCannotBeEmptyMessageBody", Culture); } }
        public static string ImportPdfImportCompletedMessageBody { get { return ResourceManager.GetString("ImportPdfImportCompletedMessageBody", Culture); } }
        public static string ImportPdfImportFailedMessageBody { get { return ResourceManager.GetString("ImportPdfImportFailedMessageBody", Culture); } }
        public static string ImportPdfImportMessageTitle { get { return ResourceManager.GetString("ImportPdfImportMessageTitle", Culture); } }
        public static string ImportUserPdfFileDialogFilter { get { return ResourceManager.GetString("ImportUserPdfFileDialogFilter", Culture); } }
        public static string Index { get { return ResourceManager.GetString("Index", Culture); } }
        public static string LicenseFailMessage { get { return ResourceManager.GetString("LicenseFailMessage", Culture); } }
        public static string LicenseFailTitle { get { return ResourceManager.GetString("LicenseFailTitle", Culture); } }
        public static string MainWindow_Title { get { return ResourceManager.GetString("MainWindow_Title", Culture); } }
        public static string Male { get { return ResourceManager.GetString("Male", Culture); } }
        public static string MissingDeviceNameContent { get { return ResourceManager.GetString("MissingDeviceNameContent", Culture); } }
        public static string MissingDeviceNameTitle { get { return ResourceManager.GetString("MissingDeviceNameTitle", Culture); } }
        public static string Module { get { return ResourceManager.GetString("Module", Culture); } }
        public static string MyStuffAppBarButtonLabel { get { return ResourceManager.GetString("MyStuffAppBarButtonLabel", Culture); } }
        public static string MyStuffPage_NavigateToCustHelp_NoConnectivityContent { get { return ResourceManager.GetString("MyStuffPage_NavigateToCustHelp_NoConnectivityContent", Culture); } }
        public static string MyStuffPage_NavigateToCustHelp_NoConnectivityTitle { get { return ResourceManager.GetString("MyStuffPage_NavigateToCustHelp_NoConnectivityTitle", Culture); } }
        public static string NoConnectivityContent { get { return ResourceManager.GetString("NoConnectivityContent", Culture); } }
        public static string NoConnectivityTitle { get { return ResourceManager.GetString("NoConnectivityTitle", Culture); } }
        public static string Ok { get { return ResourceManager.GetString("Ok", Culture); } }
        public static string PDFViewerPage_LoadTopBar_My_Content { get { return ResourceManager.GetString("PDFViewerPage_LoadTopBar_My_Content", Culture); } }
        public static string PDFViewerPage_LoadTopBar_Sync { get { return ResourceManager.GetString("PDFViewerPage_LoadTopBar_Sync", Culture); } }
        public static string PDFViewerPage_LoadTopBar_Sync_Success { get { return ResourceManager.GetString("PDFViewerPage_LoadTopBar_Sync_Success", Culture); } }
        public static string PDFViewerPage_LoadTopBar_Syncing { get { return ResourceManager.GetString("PDFViewerPage_LoadTopBar_Syncing", Culture); } }
        public static string PONR_Message { get { return ResourceManager.GetString("PONR_Message", Culture); } }
        public static string PONR_No { get { return ResourceManager.GetString("PONR_No", Culture); } }
        public static string PONR_Title { get { return ResourceManager.GetString("PONR_Title", Culture); } }
        public static string PONR_Yes { get { return ResourceManager.GetString("PONR_Yes", Culture); } }
        public static string PONR_Zero_Message { get { return ResourceManager.GetString("PONR_Zero_Message", Culture); } }
        public static string PONR_Zero_Title { get { return ResourceManager.GetString("PONR_Zero_Title", Culture); } }
        public static string PdfViewerPage_BookmarkTItleBasedOnChapterAndPage { get { return ResourceManager.GetString("PdfViewerPage_BookmarkTItleBasedOnChapterAndPage", Culture); } }
        public static string RedeemAccessCode { get { return ResourceManager.GetString("RedeemAccessCode", Culture); } }
        public static string RegistrationManager_RegistrationCompletedWithFailure_Message { get { return ResourceManager.GetString("RegistrationManager_RegistrationCompletedWithFailure_Message", Culture); } }
        public static string RegistrationManager_RegistrationCompletedWithSuccess_Message { get { return ResourceManager.GetString("RegistrationManager_RegistrationCompletedWithSuccess_Message", Culture); } }
        public static string Registration_GraduationYears_Educator { get { return ResourceManager.GetString("Registration_GraduationYears_Educator", Culture); } }
        public static string Registration_GraduationYears_ElementaryStudent { get { return ResourceManager.GetString("Registration_GraduationYears_ElementaryStudent", Culture); } }
        public static string Registration_GraduationYears_Freshman { get { return ResourceManager.GetString("Registration_GraduationYears_Freshman", Culture); } }
        public static string Registration_GraduationYears_Grad { get { return ResourceManager.GetString("Registration_GraduationYears_Grad", Culture); } }
        public static string Registration_GraduationYears_HighSchoolStudent { get { return ResourceManager.GetString("Registration_GraduationYears_HighSchoolStudent", Culture); } }
        public static string Registration_GraduationYears_Junior { get { return ResourceManager.GetString("Registration_GraduationYears_Junior", Culture); } }
        public static string Registration_GraduationYears_JuniorHighMiddleSchoolStudent { get { return ResourceManager.GetString("Registration_GraduationYears_JuniorHighMiddleSchoolStudent", Culture); } }
        public static string Registration_GraduationYears_NotInSchool { get { return ResourceManager.GetString("Registration_GraduationYears_NotInSchool", Culture); } }
        public static string Registration_GraduationYears_PostGrad { get { return ResourceManager.GetString("Registration_GraduationYears_PostGrad", Culture); } }
        public static string Registration_GraduationYears_Senior { get { return ResourceManager.GetString("Registration_GraduationYears_Senior", Culture); } }
        public static string Registration_GraduationYears_Sophomore { get { return ResourceManager.GetString("Registration_GraduationYears_Sophomore", Culture); } }
        public static string Registration_Ocupation_ElementarySchoolSampleText { get { return ResourceManager.GetString("Registration_Ocupation_ElementarySchoolSampleText", Culture); } }
        public static string Registration_Ocupation_HighSchoolSampleText { get { return ResourceManager.GetString("Registration_Ocupation_HighSchoolSampleText", Culture); } }
        public static string Registration_Ocupation_MiddleSchoolSampleText { get { return ResourceManager.GetString("Registration_Ocupation_MiddleSchoolSampleText", Culture); } }
        public static string Registration_Ocupation_NotInSchoolSampleText { get { return ResourceManager.GetString("Registration_Ocupation_NotInSchoolSampleText", Culture); } }
        public static string Registration_Ocupation_UniversitySampleText { get { return ResourceManager.GetString("Registration_Ocupation_UniversitySampleText", Culture); } }
        public static string Registration_Ocupation_UniversityText { get { return ResourceManager.GetString("Registration_Ocupation_UniversityText", Culture); } }
        public static string RemoveTermAppBarButtonLabel { get { return ResourceManager.GetString("RemoveTermAppBarButtonLabel", Culture); } }
        public static string RenameBookPopupTitle { get { return ResourceManager.GetString("RenameBookPopupTitle", Culture); } }
        public static string RenameCourseAppBarButtonLabel { get { return ResourceManager.GetString("RenameCourseAppBarButtonLabel", Culture); } }
        public static string RenameCoursePopupTitle { get { return ResourceManager.GetString("RenameCoursePopupTitle", Culture); } }
        public static string RenameTermAppBarButtonLabel { get { return ResourceManager.GetString("RenameTermAppBarButtonLabel", Culture); } }
        public static string RenameTermPopupTitle { get { return ResourceManager.GetString("RenameTermPopupTitle", Culture); } }
        public static string Rental_book_expiring_dialog_content { get { return ResourceManager.GetString("Rental_book_expiring_dialog_content", Culture); } }
        public static string Rental_book_expiring_dialog_ok { get { return ResourceManager.GetString("Rental_book_expiring_dialog_ok", Culture); } }
        public static string Rental_book_expiring_dialog_title { get { return ResourceManager.GetString("Rental_book_expiring_dialog_title", Culture); } }
        public static string Rental_book_expiring_dialog_title_one_left { get { return ResourceManager.GetString("Rental_book_expiring_dialog_title_one_left", Culture); } }
        public static string Rental_days_left { get { return ResourceManager.GetString("Rental_days_left", Culture); } }
        public static string Rental_days_left_last { get { return ResourceManager.GetString("Rental_days_left_last", Culture); } }
        public static string Rental_expired_dialog_content { get { return ResourceManager.GetString("Rental_expired_dialog_content", Culture); } }
        public static string Rental_expired_dialog_ok { get { return ResourceManager.GetString("Rental_expired_dialog_ok", Culture); } }
        public static string Rental_expired_dialog_title { get { return ResourceManager.GetString("Rental_expired_dialog_title", Culture); } }
        public static string Rental_expired_ponr_zero_content { get { return ResourceManager.GetString("Rental_expired_ponr_zero_content", Culture); } }
        public static string Rental_expired_ponr_zero_ok { get { return ResourceManager.GetString("Rental_expired_ponr_zero_ok", Culture); } }
        public static string Rental_expired_ponr_zero_title { get { return ResourceManager.GetString("Rental_expired_ponr_zero_title", Culture); } }
        public static string Rental_grace_period_dialog_content { get { return ResourceManager.GetString("Rental_grace_period_dialog_content", Culture); } }
        public static string Rental_grace_period_dialog_ok { get { return ResourceManager.GetString("Rental_grace_period_dialog_ok", Culture); } }
        public static string Rental_grace_period_dialog_title { get { return ResourceManager.GetString("Rental_grace_period_dialog_title", Culture); } }
        public static string Rental_grace_period_dialog_title_last { get { return ResourceManager.GetString("Rental_grace_period_dialog_title_last", Culture); } }
        public static string Rental_ponr_dialog_content { get { return ResourceManager.GetString("Rental_ponr_dialog_content", Culture); } }
        public static string Rental_ponr_dialog_ok { get { return ResourceManager.GetString("Rental_ponr_dialog_ok", Culture); } }
        public static string Rental_ponr_dialog_title { get { return ResourceManager.GetString("Rental_ponr_dialog_title", Culture); } }
        public static string Rental_preview_only { get { return ResourceManager.GetString("Rental_preview_only", Culture); } }
        public static string ResetDeviceContent { get { return ResourceManager.GetString("ResetDeviceContent", Culture); } }
        public static string ResetDeviceTitle { get { return ResourceManager.GetString("ResetDeviceTitle", Culture); } }
        public static string SampleTermText { get { return ResourceManager.GetString("SampleTermText", Culture); } }
        public static string ScrubberPageLabel { get { return ResourceManager.GetString("ScrubberPageLabel", Culture); } }
        public static string SearchResults_TitleFormat { get { return ResourceManager.GetString("SearchResults_TitleFormat", Culture); } }
        public static string Search_term { get { return ResourceManager.GetString("Search_term", Culture); } }
        public static string SettingsAppBarButtonLabel { get { return ResourceManager.GetString("SettingsAppBarButtonLabel", Culture); } }
        public static string SettingsPanel_Title { get { return ResourceManager.GetString("SettingsPanel_Title", Culture); } }
        public static string SettingsPanel_UserNameFormat { get { return ResourceManager.GetString("SettingsPanel_UserNameFormat", Culture); } }
        public static string ShareLoginText { get { return ResourceManager.GetString("ShareLoginText", Culture); } }
        public static string ShareLoginTitle { get { return ResourceManager.GetString("ShareLoginTitle", Culture); } }
        public static string Share_Login_Text { get { return ResourceManager.GetString("Share_Login_Text", Culture); } }
        public static string Share_Login_Title { get { return ResourceManager.GetString("Share_Login_Title", Culture); } }
        public static string SignIn { get { return ResourceManager.GetString("SignIn", Culture); } }
        public static string SignInFailure { get { return ResourceManager.GetString("SignInFailure", Culture); } }
        public static string SignInLabel { get { return ResourceManager.GetString("SignInLabel", Culture); } }
        public static string SignInSuccessful { get { return ResourceManager.GetString("SignInSuccessful", Culture); } }
        public static string SmartSearchResultsNotAvailable { get { return ResourceManager.GetString("SmartSearchResultsNotAvailable", Culture); } }
        public static string SmartSearchResultsNotAvailableTitle { get { return ResourceManager.GetString("SmartSearchResultsNotAvailableTitle", Culture); } }
        public static string SplashScreen_Loading_PleaseWait { get { return ResourceManager.GetString("SplashScreen_Loading_PleaseWait", Culture); } }
        public static string StickyNotePopup_DeleteStickyConfirmation_Content { get { return ResourceManager.GetString("StickyNotePopup_DeleteStickyConfirmation_Content", Culture); } }
        public static string StickyNotePopup_DeleteStickyConfirmation_Title { get { return ResourceManager.GetString("StickyNotePopup_DeleteStickyConfirmation_Title", Culture); } }
        public static string TableOfContentsText { get { return ResourceManager.GetString("TableOfContentsText", Culture); } }
        public static string TapToDownload { get { return ResourceManager.GetString("TapToDownload", Culture); } }
        public static string TermsofUse { get { return ResourceManager.GetString("TermsofUse", Culture); } }
        public static string TextBooksTitle { get { return ResourceManager.GetString("TextBooksTitle", Culture); } }
        public static string Toast_BookDownloaded_TitleFormat { get { return ResourceManager.GetString("Toast_BookDownloaded_TitleFormat", Culture); } }
        public static string TocCover { get { return ResourceManager.GetString("TocCover", Culture); } }
        public static string TocCredits { get { return ResourceManager.GetString("TocCredits", Culture); } }
        public static string TocSolutions { get { return ResourceManager.GetString("TocSolutions", Culture); } }
        public static string Wrong_Time_Message { get { return ResourceManager.GetString("Wrong_Time_Message", Culture); } }
        public static string Wrong_Time_Title { get { return ResourceManager.GetString("Wrong_Time_Title", Culture); } }
    }
}
