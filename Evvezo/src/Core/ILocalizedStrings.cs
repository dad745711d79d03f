/*
 * Declares the contract for reading user-interface text: a settable CultureInfo, a lookup by key
 * through GetString, and several hundred get-only string properties, one per named piece of text.
 * Code that depends on this interface reads text only through these members and never reaches the
 * backing resource store directly. No property takes an argument, so any text that needs values
 * inserted must be filled in by the caller. The contract sets no order of calls between Culture
 * and the getters, and it does not say what an implementation returns for an unknown key, a null
 * key or a null culture.
 */
namespace Evvezo.Core
{
    using System.Globalization;

	/// <summary>
	/// Provides strongly-typed access to application resources.
	/// </summary>
	public interface ILocalizedStrings
    {
        /// <summary>
        /// Gets or sets the <see cref="CultureInfo"/> for string resources.
        /// </summary>
	    CultureInfo Culture { get; set; }

        /// <summary>
        /// Gets the string resource for the specified key.
        /// </summary>
        /// <param name="name">The key of the resource to get.</param>
	    string GetString(string name);

        #region Strongly-typed property getters.

        /// <summary>
        /// Every member in this region is a get-only string property, and Culture is the only
        /// settable member in the interface, so callers cannot change any text through this
        /// contract. Adding a member here means every implementing type must add it too, or it will
        /// not compile. Removing or renaming a member breaks every caller that reads it. The
        /// contract does not tie these getters to GetString, so callers should not assume that
        /// About here equals GetString("About"). Strings are immutable, so a value read before
        /// Culture is changed keeps its old text until it is read again.
        /// </summary>
        string About { get; }
        /// <summary>
        /// Declared as its own member beside About and About_Title, so an implementer must supply
        /// each one separately; text given to one is not shared with the others.
        /// </summary>
        string About_Body { get; }
        string About_Title { get; }
        /// <summary>
        /// No argument is passed in, so if this text is meant to hold a version number, the caller
        /// has to insert it.
        /// </summary>
        string About_Version { get; }
        /// <summary>
        /// AddButtonLabel, AddClass and AddCourseTapTitle are independent members, even though
        /// their names start the same way.
        /// </summary>
        string AddButtonLabel { get; }
        string AddClass { get; }
        string AddCourseTapTitle { get; }
        /// <summary>
        /// Members whose names start with AddedEngageGroup_ form a separate set from the
        /// AddEngageGroup_ members that follow, because their prefixes differ. Any code or tool
        /// that groups members by prefix must treat them as two groups.
        /// </summary>
        string AddedEngageGroup_InstructionsEmailed { get; }
        string AddedEngageGroup_MembersCanShare { get; }
        string AddedEngageGroup_SharedContent { get; }
        string AddEngageGroup_CreateGroup { get; }
        string AddEngageGroup_FailedDetails { get; }
        /// <summary>
        /// A FailedTitle and a FailedDetails member are declared separately, so a caller showing
        /// both reads two properties.
        /// </summary>
        string AddEngageGroup_FailedTitle { get; }
        string AddEngageGroup_GroupName { get; }
        string AddEngageGroup_UnableToCreate { get; }
        string AddNoteAppBarButtonLabel { get; }
        string AddSelection { get; }
        string AddTermAppBarButtonLabel { get; }
        string AllMaterials { get; }
        string AllOfMyStuff { get; }
        /// <summary>
        /// The whole sentence-like identifier is the member name. Renaming it, even by one
        /// character, means changing every implementer and every caller that reads it.
        /// </summary>
        string App_HandleNoMoreLincences_Customer_Support { get; }
        string App_HandleNoMoreLincences_No_licences_available_for_this_book { get; }
        /// <summary>
        /// The longest identifiers in the interface still follow the same rule as short ones: one
        /// get-only string with no parameters.
        /// </summary>
        string App_HandleNoMoreLincences_No_more_licences_available_for_this_book__Please_contact_customer_support_ { get; }
        string Appendix { get; }
        string ArchivedText { get; }
        string AreYouSureDeleteNote { get; }
        string Areyousureyouwant { get; }
        /// <summary>
        /// The name ends in Format, which marks a pattern the caller fills in. The contract does
        /// not state how many placeholders the text holds or in what order, so check the resource
        /// text before passing arguments to string.Format.
        /// </summary>
        string Book_OobeBook_TitleFormat { get; }
        string BookCoverDownloadComplete { get; }
        string BookDownloadComplete { get; }
        string BookDownloadFailure { get; }
        string BookmarksAppBarButtonLabel { get; }
        string BookmarksText { get; }
        string BookOpenFailure_Message { get; }
        string BookOpenFailure_Title { get; }
        /// <summary>
        /// Listed under its own BookState_ prefix. Nothing in the contract links it to any state
        /// value, so the caller decides when to show it.
        /// </summary>
        string BookState_Paused { get; }
        string BookstoreHeader { get; }
        /// <summary>
        /// The six CameraCapture_ members are separate strings. Choosing between StartRecording and
        /// StopRecording, for example, is left to the caller.
        /// </summary>
        string CameraCapture_AudioDevice { get; }
        string CameraCapture_StartRecording { get; }
        string CameraCapture_StopRecording { get; }
        string CameraCapture_TakeSnapshot { get; }
        string CameraCapture_Title { get; }
        string CameraCapture_VideoDevice { get; }
        /// <summary>
        /// Cancel and CancelButtonLabel are two members, and ConfirmationPopup_Cancel and
        /// EditPopup_Cancel are two more. Changing the text behind one has no effect on the others.
        /// </summary>
        string Cancel { get; }
        string CancelButtonLabel { get; }
        string CantUndo { get; }
        string CantValidateAgainstServer { get; }
        string CantValidateAgainstServerContent { get; }
        string CantValidateAgainstServerTitle { get; }
        string Chapter { get; }
        string ClassDetails_NoClassMaterialsContent { get; }
        string ClassDetails_NoClassMaterialsTitle { get; }
        string ClassedDropdown_Archived { get; }
        string ClassMaterials { get; }
        string ClassMembers_FindAMember { get; }
        /// <summary>
        /// Declared as a plural and singular pair with the same page prefix. The interface does not
        /// pick between them from a count, so the caller must choose.
        /// </summary>
        string ClassMembersPage_SubtitleFormatPlural { get; }
        string ClassMembersPage_SubtitleFormatSingular { get; }
        string ClassMembersPage_Title { get; }
        string ClearAppBarButtonLabel { get; }
        string CloseSomeTabs { get; }
        string CollectionTile_Subtitle { get; }
        string CompleteActionUsing { get; }
        string Completed { get; }
        /// <summary>
        /// Four ConfirmationPopup_ button texts are declared. A dialog that shows only Yes and No
        /// still leaves Cancel and OK to be implemented.
        /// </summary>
        string ConfirmationPopup_Cancel { get; }
        string ConfirmationPopup_No { get; }
        string ConfirmationPopup_OK { get; }
        string ConfirmationPopup_Yes { get; }
        string ConfirmEmailAddressWaterMark { get; }
        string ContentManager_AddCollection { get; }
        /// <summary>
        /// The ContentManager_EmptyState_ members split into a NoBooksInCourse set and a NoCourses
        /// set, each with its own title.
        /// </summary>
        string ContentManager_EmptyState_NoBooksInCourse_AddContent { get; }
        string ContentManager_EmptyState_NoBooksInCourse_Title { get; }
        /// <summary>
        /// Line1, Line2 and Line2More are separate pieces. Whether they are shown together, and in
        /// what order, is decided by the caller, since no member joins them.
        /// </summary>
        string ContentManager_EmptyState_NoCourses_Details_Line1 { get; }
        string ContentManager_EmptyState_NoCourses_Details_Line2 { get; }
        string ContentManager_EmptyState_NoCourses_Details_Line2More { get; }
        string ContentManager_EmptyState_NoCourses_Title { get; }
        string ContentManager_Library_AddPDF { get; }
        string ContentManager_MyCollections { get; }
        /// <summary>
        /// Declared apart from ContentManager_SampleCollection, so the two can hold different text.
        /// </summary>
        string ContentManager_OldSampleCollectionRenamed { get; }
        string ContentManager_SampleCollection { get; }
        string ContentMenu_AddToClass { get; }
        /// <summary>
        /// The NotificationContentFormat members in the ContentMenu_ group are patterns; the values
        /// they need are supplied by the caller, not by this interface.
        /// </summary>
        string ContentMenu_AddToClassCompleted_NotificationContentFormat { get; }
        string ContentMenu_AddToClassCompleted_NotificationTitle { get; }
        string ContentMenu_AddToCollection { get; }
        string ContentMenu_AddToCollectionCompleted_NotificationContentFormat { get; }
        string ContentMenu_AddToCollectionCompleted_NotificationTitle { get; }
        string ContentMenu_DeleteCollection { get; }
        string ContentMenu_Information { get; }
        string ContentMenu_MoveToClass { get; }
        string ContentMenu_MoveToCollection { get; }
        string ContentMenu_RemoveContent { get; }
        string ContentMenu_Rename { get; }
        string ContentMenu_RenameCollection { get; }
        string Contents { get; }
        /// <summary>
        /// The three ContextMenu_ members are distinct from the ContentMenu_ members above, which
        /// differ by only a few letters of prefix.
        /// </summary>
        string ContextMenu_DeleteBookPermanently { get; }
        string ContextMenu_RemoveBookFromCollection { get; }
        string ContextMenu_RemoveBookFromMyMaterials { get; }
        string ContinueButton { get; }
        string ContinueUsingCurrentContent { get; }
        /// <summary>
        /// For each of the 50, 70, 90 and 95 figures in the CopyPaste_ names, one MessageFormat and
        /// one Title are declared, followed by a LimitReached pair. No member takes a percentage,
        /// so mapping a usage figure to one of these pairs is done outside this contract.
        /// </summary>
        string CopyPaste_50PercentUsed_NotificationMessageFormat { get; }
        string CopyPaste_50PercentUsed_NotificationTitle { get; }
        string CopyPaste_70PercentUsed_NotificationMessageFormat { get; }
        string CopyPaste_70PercentUsed_NotificationTitle { get; }
        string CopyPaste_90PercentUsed_NotificationMessageFormat { get; }
        string CopyPaste_90PercentUsed_NotificationTitle { get; }
        string CopyPaste_95PercentUsed_NotificationMessageFormat { get; }
        string CopyPaste_95PercentUsed_NotificationTitle { get; }
        /// <summary>
        /// Besides the percentage pairs, the CopyPaste_ group declares separate first-message,
        /// offline, preview-mode and publisher pairs. Each pair is a Title member plus a Format
        /// member.
        /// </summary>
        string CopyPaste_FirstMessageNotificationContentFormat { get; }
        string CopyPaste_FirstMessageNotificationTitle { get; }
        string CopyPaste_LimitReached_NotificationMessageFormat { get; }
        string CopyPaste_LimitReached_NotificationTitle { get; }
        string CopyPaste_OfflineCopyFirstMessageFormat { get; }
        string CopyPaste_OfflineCopyFirstTitle { get; }
        string CopyPaste_OfflineQuotaReachedMessageFormat { get; }
        string CopyPaste_OfflineQuotaReachedTitle { get; }
        string CopyPaste_PreviewModeCopyDisabled_NotificationMessageFormat { get; }
        string CopyPaste_PreviewModeCopyDisabled_NotificationTitle { get; }
        string CopyPaste_PublisherDisallowedCopyContentFormat { get; }
        string CopyPaste_PublisherDisallowedCopyTitle { get; }
        /// <summary>
        /// Declared apart from the two watermark formats that follow, so whatever name this text
        /// provides is not substituted into them automatically.
        /// </summary>
        string CopyPaste_UsernameToDisplayInWatermarkWhenNotSignedIn { get; }
        /// <summary>
        /// CopyPaste_WatermarkFormat and CopyPaste_WatermarkUsernameFormat are two separate
        /// patterns. Any value either one needs has to be passed in by the caller.
        /// </summary>
        string CopyPaste_WatermarkFormat { get; }
        string CopyPaste_WatermarkUsernameFormat { get; }
        string CourseNameTitle { get; }
        string CreateAnAccount { get; }
        string CreateAnAccountButtonLabel { get; }
        string CreateaNewAccountLabel { get; }
        string CreateANewSmartLink { get; }
        /// <summary>
        /// DefaultCourse and DefaultTerm are plain getters. Nothing here writes them back into any
        /// course or term record.
        /// </summary>
        string DefaultCourse { get; }
        string DefaultTerm { get; }
        string Delete { get; }
        string DeleteButtonLabel { get; }
        string DeleteCourseAppBarButtonLabel { get; }
        /// <summary>
        /// Each Delete…Confirmation member comes as a Body and Title pair (Course, Highlight,
        /// Term), while the journal note uses _Message and _Title. Callers must read the suffix
        /// each one actually has.
        /// </summary>
        string DeleteCourseConfirmationBody { get; }
        string DeleteCourseConfirmationTitle { get; }
        string DeleteHighlight { get; }
        string DeleteHighlightConfirmationBody { get; }
        string DeleteHighlightConfirmationTitle { get; }
        string DeleteJournalNote_Message { get; }
        string DeleteJournalNote_Title { get; }
        string DeleteTermConfirmationBody { get; }
        string DeleteTermConfirmationTitle { get; }
        string Done { get; }
        string DontHaveAknoAccountLabel { get; }
        /// <summary>
        /// DownloadBlocked, Downloading and DragAndDropBooks are unrelated members that sit next to
        /// each other only because of the listing order.
        /// </summary>
        string DownloadBlocked { get; }
        string Downloading { get; }
        string DragAndDropBooks { get; }
        string DragbookToCreateCourseTitle { get; }
        /// <summary>
        /// The four members starting with the service name plus an underscore and the four that
        /// join it without one (DropboxFailToDownload onward) are all separate members, so each
        /// needs its own value.
        /// </summary>
        string Dropbox_Download_Message { get; }
        string Dropbox_Download_Title { get; }
        string DropboxFailToDownload { get; }
        string DropboxFileDownloaded { get; }
        string DropboxFileExists { get; }
        string DropboxTitle { get; }
        /// <summary>
        /// The three DT2ZDisabledMessage_ members supply an Ok label, a text and a title; the
        /// prefix is kept exactly as written.
        /// </summary>
        string DT2ZDisabledMessage_Ok_Label { get; }
        string DT2ZDisabledMessage_Text { get; }
        string DT2ZDisabledMessage_Title { get; }
        /// <summary>
        /// Named as a format, so the caller passes in the duration parts. The placeholder layout is
        /// not declared here.
        /// </summary>
        string DurationFormat { get; }
        string EditPopup_Cancel { get; }
        string EditPopup_OK { get; }
        string EmailHasBeenSent { get; }
        string EmailNotAssociatedToEvvezoAccount { get; }
        string EmptyJournalInfo { get; }
        string EmptyJournalReturnToBookButtonText { get; }
        string EmptyJournalSubheading { get; }
        string EmptyJournalTryIt { get; }
        /// <summary>
        /// Engage is a single word member, separate from the Engage_ group below and from
        /// EngageJoinGroup_ and EngagePhoneSave_.
        /// </summary>
        string Engage { get; }
        string Engage_AssignmentManager { get; }
        string Engage_AssignmentManagerDescription { get; }
        string Engage_Classwork { get; }
        /// <summary>
        /// Engage_EmailSentFormat is the only Format member in the Engage_ group; the other Engage_
        /// members take nothing to fill in.
        /// </summary>
        string Engage_EmailSentFormat { get; }
        string Engage_GroupCreated { get; }
        string Engage_GroupCreatedMessage { get; }
        string Engage_GroupJoined { get; }
        string Engage_GroupJoinedMessage { get; }
        string Engage_Homework { get; }
        string Engage_InstructorTools { get; }
        string Engage_LiveClass { get; }
        string Engage_LiveClassSession { get; }
        string Engage_LiveClassSessionDescription { get; }
        string Engage_MyAssignments { get; }
        string Engage_ResponseDescription { get; }
        string Engage_StudentAssignments { get; }
        string Engage_StudentAssignmentsDescription { get; }
        /// <summary>
        /// The EngageJoinGroup_ prefix has no underscore between Engage and JoinGroup, so it sorts
        /// and searches apart from Engage_.
        /// </summary>
        string EngageJoinGroup_AlreadyJoinedMessage { get; }
        string EngageJoinGroup_AlreadyJoinedTitle { get; }
        string EngagePhoneSave_Error { get; }
        /// <summary>
        /// EnterpriseExpired has a Content, Ok and Title set, and EnterpriseLicenseExpired is a
        /// fourth, separate member.
        /// </summary>
        string EnterpriseExpiredContent { get; }
        string EnterpriseExpiredOk { get; }
        string EnterpriseExpiredTitle { get; }
        string EnterpriseLicenseExpired { get; }
        string EnterValidEmail { get; }
        /// <summary>
        /// EPUB-prefixed members use two casings, EPUB and Epub (EpubStartReadAloud,
        /// EpubStopReadAloud). C# is case-sensitive, so callers and implementers must use each name
        /// exactly as declared.
        /// </summary>
        string EPUBFontSettingsTextSize { get; }
        string EPUBJumpToPlaceholderText { get; }
        /// <summary>
        /// EPUBLocationFormat, EPUBSliderLocationFormat, EPUBSliderPercentageFormat and
        /// EPUBTocLocationInformationFormat are four different patterns. A value shaped for one
        /// should not be assumed to fit another.
        /// </summary>
        string EPUBLocationFormat { get; }
        string EPUBSliderLocationFormat { get; }
        string EPUBSliderPercentageFormat { get; }
        string EpubStartReadAloud { get; }
        string EpubStopReadAloud { get; }
        string EPUBSyntheticSpreadDoubleText { get; }
        string EPUBSyntheticSpreadSingleText { get; }
        string EPUBTocLocationInformationFormat { get; }
        /// <summary>
        /// Error is a one-word member, distinct from the ErrorMessage_, ErrorTitle_ and Error_
        /// groups that follow it.
        /// </summary>
        string Error { get; }
        string Error_RoleAlreadySelected_Header { get; }
        string Error_RoleAlreadySelected_Message { get; }
        /// <summary>
        /// ErrorMessage_ and ErrorTitle_ members are listed by prefix rather than side by side, so
        /// the title and message for one error, such as DownloadError, are found in different
        /// places in the list.
        /// </summary>
        string ErrorMessage_DownloadError { get; }
        string ErrorMessage_InternetRequired { get; }
        string ErrorMessage_SomethingIsUp { get; }
        string ErrorMessage_TrySignInAgain { get; }
        string ErrorTitle_DownloadError { get; }
        string ErrorTitle_Huston { get; }
        string ErrorTitle_InternetRequired { get; }
        string ErrorTitle_RegisterUser { get; }
        string ErrorTitle_SignInFailed { get; }
        /// <summary>
        /// Three ErrorWhilePlayingMedia members are declared: a base message, a _Title variant and
        /// a FromCdn variant.
        /// </summary>
        string ErrorWhilePlayingMedia { get; }
        string ErrorWhilePlayingMedia_Title { get; }
        string ErrorWhilePlayingMediaFromCdn { get; }
        string Eula { get; }
        string ExploreSmartSearchResults { get; }
        string External_Link { get; }
        string Failed { get; }
        string Female { get; }
        /// <summary>
        /// Flashcards_Customize_ (lowercase c) and FlashCardsAppBarButtonLabel and FlashCardsPage_
        /// (capital C) are different prefixes. Exact casing is required when reading them.
        /// </summary>
        string Flashcards_Customize_HiddenCount { get; }
        string Flashcards_Customize_InformationText { get; }
        string Flashcards_Customize_PageTitle { get; }
        /// <summary>
        /// HiddenCount and RemainingCount take no arguments, so if a number appears in the shown
        /// text the caller supplies it.
        /// </summary>
        string Flashcards_Customize_RemainingCount { get; }
        string Flashcards_Customize_ToogleDeckVisibility { get; }
        string FlashCardsAppBarButtonLabel { get; }
        string FlashCardsPage_Actions_HideCard { get; }
        /// <summary>
        /// The reset and shuffle actions each have a Command or ConfirmText, a Message and a Title.
        /// Undo is one member shared by neither set.
        /// </summary>
        string FlashCardsPage_Actions_ResetDeckCommand { get; }
        string FlashCardsPage_Actions_ResetDeckConfirmText { get; }
        string FlashCardsPage_Actions_ResetDeckMessage { get; }
        string FlashCardsPage_Actions_ResetDeckTitle { get; }
        string FlashCardsPage_Actions_ShufleDeckConfirmText { get; }
        string FlashCardsPage_Actions_ShufleDeckMessage { get; }
        string FlashCardsPage_Actions_ShufleDeckTitle { get; }
        string FlashCardsPage_Actions_Undo { get; }
        /// <summary>
        /// The FlashCardsPage_Chapters_ members cover the all-completed, none-known, none,
        /// none-remaining, progress, remaining and title cases as separate strings; deciding which
        /// case applies is done elsewhere.
        /// </summary>
        string FlashCardsPage_ChapterCompleted { get; }
        string FlashCardsPage_Chapters_AllCompleted { get; }
        string FlashCardsPage_Chapters_AllCompletedCongrats { get; }
        string FlashCardsPage_Chapters_AllCompletedInfo { get; }
        string FlashCardsPage_Chapters_NoKnown { get; }
        string FlashCardsPage_Chapters_None { get; }
        string FlashCardsPage_Chapters_NoRemaining { get; }
        string FlashCardsPage_Chapters_ProgressStatus { get; }
        string FlashCardsPage_Chapters_Remaining { get; }
        string FlashCardsPage_Chapters_Title { get; }
        string FlashCardsPage_DefinitionButton { get; }
        string FlashCardsPage_EmptyStateChapter { get; }
        string FlashCardsPage_EmptyStateKnownCards { get; }
        string FlashCardsPage_GoToNextChapter { get; }
        string FlashCardsPage_HideKnownCardsButton { get; }
        string FlashCardsPage_KnownCardsCount { get; }
        /// <summary>
        /// Three rating texts and a RatingQuestion are declared; the interface holds no rating
        /// value or scale.
        /// </summary>
        string FlashCardsPage_RateNotWell { get; }
        string FlashCardsPage_RateSomewhat { get; }
        string FlashCardsPage_RateVeryWell { get; }
        string FlashCardsPage_RatingQuestion { get; }
        string FlashCardsPage_RemainingCardsCompleted { get; }
        string FlashCardsPage_ShowKnownCardsButton { get; }
        string FlashCardsPage_SkipCard { get; }
        string FlashCardsPage_StartOver { get; }
        string FlashCardsPage_TermButton { get; }
        /// <summary>
        /// Force_Upgrade and Force_Upgrade_More use underscores, while ForceUpdateContent and
        /// ForceUpdateTitle do not; they are four separate members.
        /// </summary>
        string Force_Upgrade { get; }
        string Force_Upgrade_More { get; }
        string ForceUpdateContent { get; }
        string ForceUpdateTitle { get; }
        string ForgotYourPasswordLabel { get; }
        /// <summary>
        /// Returned as a string like every other member, so a caller building a web address from it
        /// must parse or format it itself.
        /// </summary>
        string FormatUrlWithHTTP { get; }
        /// <summary>
        /// The FS-prefixed members are kept under that prefix exactly. Several repeat colour or
        /// type words also found in the Search_ group further down, but each is still a separate
        /// member.
        /// </summary>
        string FSAll { get; }
        string FSAllHighlightsAndNotes { get; }
        string FSAllMyStuff { get; }
        string FSApply { get; }
        string FSAudio { get; }
        string FSBlueHighlightsAndNotes { get; }
        string FSBook { get; }
        string FSCourse { get; }
        string FSDocumentType { get; }
        string FSDocumentTypeAll { get; }
        string FSFigure { get; }
        string FSGreenHighlightsAndNotes { get; }
        string FSHighlightsAndNotes { get; }
        /// <summary>
        /// FSHighlightsAndNotes2 and FSSearchWithin2 sit beside unsuffixed versions. The trailing
        /// digit makes each one a different member with its own value.
        /// </summary>
        string FSHighlightsAndNotes2 { get; }
        string FSImported { get; }
        string FSJournal { get; }
        string FSMediaType { get; }
        string FSMediaTypeAll { get; }
        string FSMine { get; }
        string FSNone { get; }
        string FSPinkHighlightsAndNotes { get; }
        string FSPurpleNotes { get; }
        string FSRedHighlightsAndNotes { get; }
        string FSReference { get; }
        string FSSearchWithin { get; }
        string FSSearchWithin2 { get; }
        /// <summary>
        /// One of the few FS members whose name reads as a full instruction; it still takes no
        /// arguments.
        /// </summary>
        string FSSelectBookCourseTermAsAppropriate { get; }
        string FSSynonymSearch { get; }
        string FSTable { get; }
        string FSTerm { get; }
        string FSText { get; }
        string FSTextbook { get; }
        string FSVideo { get; }
        string FSYellowHighlightsAndNotes { get; }
        string Fullscreen { get; }
        /// <summary>
        /// Generic_Close and Generic_Remove are the only members with the Generic_ prefix.
        /// </summary>
        string Generic_Close { get; }
        string Generic_Remove { get; }
        string Glss { get; }
        string GoToPageButton { get; }
        string GroupCode { get; }
        string Help { get; }
        /// <summary>
        /// Highlight, HighlightColor, HighlightImage, Highlights and Highlightsandnotes are
        /// separate members that differ only in suffix or casing.
        /// </summary>
        string Highlight { get; }
        string HighlightColor { get; }
        /// <summary>
        /// HighlightContextMenu_CopyHighlight uses an underscore after the prefix, while the other
        /// HighlightContextMenu members do not.
        /// </summary>
        string HighlightContextMenu_CopyHighlight { get; }
        string HighlightContextMenuAddStickyNoteButton { get; }
        string HighlightContextMenuDefineTermButton { get; }
        string HighlightContextMenuSearchBookButton { get; }
        string HighlightContextMenuSearchButton { get; }
        string HighlightContextMenuShowStickyNoteButton { get; }
        string HighlightImage { get; }
        string Highlights { get; }
        string Highlightsandnotes { get; }
        /// <summary>
        /// Five HighlightType members are declared. The interface does not link them to any
        /// enumeration, so keeping them matched with highlight kinds is up to callers.
        /// </summary>
        string HighlightTypeDefinition { get; }
        string HighlightTypeForAssignment { get; }
        string HighlightTypeImportant { get; }
        string HighlightTypeKeyReference { get; }
        string HighlightTypeNeedsClarification { get; }
        /// <summary>
        /// HomePage_ members and the HomePageAllClasses and HomePageRecentClasses members use
        /// different prefix styles and are listed apart.
        /// </summary>
        string HomePage_Connecting { get; }
        string HomePage_MyClasses { get; }
        /// <summary>
        /// MyClasses and MyClasses_NoCount are separate members, so a view that shows a count reads
        /// the first and one that does not reads the second.
        /// </summary>
        string HomePage_MyClasses_NoCount { get; }
        string HomePage_MyCollections { get; }
        string HomePage_NoClassesAvailableBody { get; }
        string HomePage_NoClassesAvailableTitle { get; }
        string HomePage_ShowAll { get; }
        string HomePage_ShowLess { get; }
        string HomePageAllClasses { get; }
        string HomePageRecentClasses { get; }
        string Houston_msg { get; }
        string HtmlLinksWindow_GoBack { get; }
        /// <summary>
        /// Header and Subheader are separate, and the pair is not combined by the interface.
        /// </summary>
        string HubPage_EvvezoMe_Header { get; }
        string HubPage_EvvezoMe_Subheader { get; }
        string Iagreetothe { get; }
        /// <summary>
        /// The ImportPdf members cover already-imported, empty-title, snapping, completed and
        /// failed cases. ImportUserPdf members are a separate set below them.
        /// </summary>
        string ImportPdfAlreadyImportedMessageBody { get; }
        string ImportPdfAppBarButtonLabel { get; }
        string ImportPdfBookTitelCannotBeEmptyMessageBody { get; }
        string ImportPdfCannotUnsnapApp { get; }
        string ImportPdfImportCompletedMessageBody { get; }
        string ImportPdfImportFailedMessageBody { get; }
        string ImportPdfImportFailedMessageTitle { get; }
        string ImportPdfImportMessageTitle { get; }
        string ImportUserPdfCancel { get; }
        /// <summary>
        /// Named as a file-dialog filter. The string is returned as-is, and any parsing of its
        /// pattern is done by the dialog code that reads it.
        /// </summary>
        string ImportUserPdfFileDialogFilter { get; }
        string ImportUserPdfOk { get; }
        string Index { get; }
        /// <summary>
        /// The four InformationContextMenu_ members are labels only; the values they label are not
        /// part of this interface.
        /// </summary>
        string InformationContextMenu_Authors { get; }
        string InformationContextMenu_ISBN { get; }
        string InformationContextMenu_Publisher { get; }
        string InformationContextMenu_Title { get; }
        /// <summary>
        /// instructor, other and student are declared in lowercase. C# is case-sensitive, so they
        /// must be read exactly in this form.
        /// </summary>
        string instructor { get; }
        string Internal_Link { get; }
        string Introduction { get; }
        /// <summary>
        /// JapanChou, JapanKaku and JapanYou are kept as written; the interface gives no
        /// information about their text beyond the names.
        /// </summary>
        string JapanChou { get; }
        string JapanKaku { get; }
        string JapanYou { get; }
        string JIT { get; }
        /// <summary>
        /// The join-group members appear under three prefixes: JoinEngageGroup_, JoinGroup and
        /// JoinGroup_. Each is independent.
        /// </summary>
        string JoinEngageGroup_GroupNotFound { get; }
        string JoinEngageGroup_UnableToJoin { get; }
        string JoinGroup { get; }
        string JoinGroup_GroupInvalid { get; }
        string JoinGroup_NewContentWillBeAdded { get; }
        string JoinGroup_PleaseEnterGroupName { get; }
        string JoinGroup_PleaseLogin { get; }
        string JoinGroup_PleaseLogin_Title { get; }
        string JoinGroup_ServersDown { get; }
        /// <summary>
        /// Entries are sorted roughly by name, but some sit outside that order, such as JoinEvvezo
        /// after the JoinGroup members and EvvezoForClassRooms after JournalAppBarButtonLabel. When
        /// adding or looking up a member, search by name rather than by position.
        /// </summary>
        string JoinEvvezo { get; }
        string Journal_NoPageContentHint { get; }
        /// <summary>
        /// The Journal_Note_ members give add, cancel, hint and save texts.
        /// Journal_NoPageContentHint is a separate member.
        /// </summary>
        string Journal_Note_AddJournalNote { get; }
        string Journal_Note_Cancel { get; }
        string Journal_Note_Hint { get; }
        string Journal_Note_Save { get; }
        string JournalAppBarButtonLabel { get; }
        string EvvezoForClassRooms { get; }
        string LicenseFailMessage { get; }
        string LicenseFailTitle { get; }
        string Link { get; }
        string Links { get; }
        /// <summary>
        /// LinkToPageFormat and LoadingPageFormat each expect caller-supplied values, in a layout
        /// not stated in this contract.
        /// </summary>
        string LinkToPageFormat { get; }
        string LoadingPageFormat { get; }
        /// <summary>
        /// The MainPage_ identifiers are long phrases, and the full phrase is the member name. They
        /// are independent members despite appearing together.
        /// </summary>
        string MainPage_Click_anywhere_to_get_started { get; }
        string MainPage_from_the_Evvezo_bookstore { get; }
        string MainPage_Get_started_ { get; }
        string MainPage_Get_your_book { get; }
        string MainPage_Evvezo_sample_books_for_free { get; }
        /// <summary>
        /// Digits and doubled underscores inside this identifier are part of the member name; they
        /// are not values the interface supplies.
        /// </summary>
        string MainPage_Over_150_000_textbooks__and_growing_ { get; }
        string MainPage_Right_click_to_continue { get; }
        string MainPage_Show_available_actions_by_right_clicking_anywhere { get; }
        string MainPage_Try_out { get; }
        string MainPage_Welcome_to { get; }
        string MainWindow_Title { get; }
        string Male { get; }
        string ManageClasses { get; }
        string ManageSharing_ManageSharingButtonText { get; }
        string ManageSharing_SelectUser { get; }
        /// <summary>
        /// MaxTabReached and CloseSomeTabs are separate members in different parts of the list.
        /// </summary>
        string MaxTabReached { get; }
        string MissingDeviceNameContent { get; }
        string MissingDeviceNameTitle { get; }
        /// <summary>
        /// MobilePhone, MobilePhone_None, MobilePhone_PleaseLogin, MobilePhoneNumber and
        /// MobilePhoneNumberFormat are five separate members. Only the last is named as a pattern.
        /// </summary>
        string MobilePhone { get; }
        string MobilePhone_None { get; }
        string MobilePhone_PleaseLogin { get; }
        string MobilePhoneNumber { get; }
        string MobilePhoneNumberFormat { get; }
        string Module { get; }
        /// <summary>
        /// My_Content and MyContent are two distinct members; the underscore is significant.
        /// </summary>
        string My_Content { get; }
        string MyAccount { get; }
        /// <summary>
        /// MyCollections_EmptyCollectionMessageFormat and MyCollectionsPage_EmptyCollectionMessage
        /// are different members, one named as a pattern and one not.
        /// </summary>
        string MyCollections_EmptyCollectionMessageFormat { get; }
        string MyCollectionsPage_AddContentButtonText { get; }
        string MyCollectionsPage_EmptyCollectionMessage { get; }
        string MyCollectionsPage_EmptyCollectionTitle { get; }
        string MyCollectionsPage_MoreButtonText { get; }
        string MyContent { get; }
        string MyCoursesHeader { get; }
        string MyLibrary { get; }
        /// <summary>
        /// MyLibrary_ action texts and MyLibraryOption_ filter and sort texts are separate groups.
        /// The sort options by date added, date opened and name are three independent strings.
        /// </summary>
        string MyLibrary_AddContent { get; }
        string MyLibrary_AddSelection { get; }
        string MyLibrary_AddToMyMaterials { get; }
        string MyLibrary_Find_PlaceholderText { get; }
        /// <summary>
        /// ItemsSelected takes no count, so any number shown with it is supplied by the caller.
        /// </summary>
        string MyLibrary_ItemsSelected { get; }
        string MyLibrary_RemoveContent { get; }
        string MyLibrary_SelectContentToAdd { get; }
        string MyLibrary_SelectContentToRemove { get; }
        string MyLibraryOption_AllContent { get; }
        string MyLibraryOption_ContentAddedByMe { get; }
        string MyLibraryOption_DistributedContent { get; }
        string MyLibraryOption_NotInCollection { get; }
        string MyLibraryOption_SortDateAdded { get; }
        string MyLibraryOption_SortDateOpened { get; }
        string MyLibraryOption_SortName { get; }
        string MyLibraryTile_Subtitle { get; }
        string MyMaterials { get; }
        string MyRole { get; }
        string MyStuffAppBarButtonLabel { get; }
        /// <summary>
        /// The MyStuffPage_ group pairs each NoConnectivity Content with a Title for the bookstore,
        /// the hub page and the help page.
        /// </summary>
        string MyStuffPage_BookStoreGroup { get; }
        string MyStuffPage_BookstoreItemDetails { get; }
        string MyStuffPage_BookStoreTitle { get; }
        string MyStuffPage_CheckingForBooksContent { get; }
        string MyStuffPage_CheckingForBooksTitle { get; }
        string MyStuffPage_GoToBookStore_NoConnectivityContent { get; }
        string MyStuffPage_GoToBookStore_NoConnectivityTitle { get; }
        string MyStuffPage_GoToEvvezoMePage_NoConnectivityContent { get; }
        string MyStuffPage_GoToEvvezoMePage_NoConnectivityTitle { get; }
        string MyStuffPage_EvvezoMeGroup { get; }
        string MyStuffPage_EvvezoMeItemDetails { get; }
        string MyStuffPage_MyStuffGroup { get; }
        /// <summary>
        /// Both the MyStuffGroup and SampleBooksGroup sets declare a OneItemStringFormat and a
        /// MultipleItemsStringFormat. The caller picks one by item count and fills in the pattern.
        /// </summary>
        string MyStuffPage_MyStuffGroup_MultipleItemsStringFormat { get; }
        string MyStuffPage_MyStuffGroup_OneItemStringFormat { get; }
        string MyStuffPage_NavigateToCustHelp_NoConnectivityContent { get; }
        string MyStuffPage_NavigateToCustHelp_NoConnectivityTitle { get; }
        string MyStuffPage_NoBooksItemSubtitle { get; }
        string MyStuffPage_NoBooksItemTitle { get; }
        string MyStuffPage_SampleBooksGroup { get; }
        string MyStuffPage_SampleBooksGroup_MultipleItemsStringFormat { get; }
        string MyStuffPage_SampleBooksGroup_OneItemStringFormat { get; }
        string MyStuffPage_SignInGroup { get; }
        string MyStuffPage_SignInSubtitle { get; }
        string MyStuffPage_SignIntitle { get; }
        /// <summary>
        /// A single member with no count argument, so any count shown with it is inserted by the
        /// caller.
        /// </summary>
        string NbResults { get; }
        string NoBookmarksAdded { get; }
        /// <summary>
        /// NoConnectivityContent and NoConnectivityTitle are the general pair, separate from the
        /// many page-specific NoConnectivity members.
        /// </summary>
        string NoConnectivityContent { get; }
        string NoConnectivityTitle { get; }
        string NorthAmerica { get; }
        string NorthAmericaNumber { get; }
        string Note { get; }
        string Notes { get; }
        string NotinCourse { get; }
        /// <summary>
        /// Ok is one member, separate from ConfirmationPopup_OK, EditPopup_OK, Settings_Redeem_OK
        /// and the dialog-specific _ok members.
        /// </summary>
        string Ok { get; }
        string OpenSystemClock { get; }
        string other { get; }
        /// <summary>
        /// The Overflow_ and OverflowReader_ prefixes differ, so OverflowReader_Reader is not part
        /// of the Overflow_ set.
        /// </summary>
        string Overflow_HideArchivedClasses { get; }
        string Overflow_Reader_ViewHighlightsAndNotes { get; }
        string Overflow_ShowArchivedClasses { get; }
        string OverflowReader_Reader { get; }
        string PageLabel { get; }
        string PageThumbnailPreview_GoToBook { get; }
        /// <summary>
        /// PDFViewerPage_ and PdfViewerPage_ are two casings of the same word and must be matched
        /// exactly.
        /// </summary>
        string PDFViewerPage_AddSmartLink_NoConnectivityContent { get; }
        string PDFViewerPage_AddSmartLink_NoConnectivityTitle { get; }
        string PdfViewerPage_BookmarkTItleBasedOnChapterAndPage { get; }
        string PdfViewerPage_GlossaryTitle { get; }
        /// <summary>
        /// Sync, Sync_Success and Syncing are three separate states of text; the interface holds no
        /// sync state.
        /// </summary>
        string PDFViewerPage_LoadTopBar_Sync { get; }
        string PDFViewerPage_LoadTopBar_Sync_Success { get; }
        string PDFViewerPage_LoadTopBar_Syncing { get; }
        string PDFViewerPage_OpenSmartLink_NoConnectivityContent { get; }
        string PDFViewerPage_OpenSmartLink_NoConnectivityTitle { get; }
        /// <summary>
        /// The three ShowPubSubPopup members provide a continue label, a message and a mode name.
        /// </summary>
        string PDFViewerPage_ShowPubSubPopup_Continue { get; }
        string PDFViewerPage_ShowPubSubPopup_PubSubReadonlyMsg { get; }
        string PDFViewerPage_ShowPubSubPopup_Read_only_mode { get; }
        /// <summary>
        /// The four Evsanor_ members form a message, timed message, ok and title set, listed after
        /// the PDF viewer group.
        /// </summary>
        string Evsanor_Message_Internet { get; }
        string Evsanor_Message_Internet_Time { get; }
        string Evsanor_Ok { get; }
        string Evsanor_Title { get; }
        string Pleasesigninorcreateanewaccount { get; }
        /// <summary>
        /// The PONR_ members have Message, No, Title and Yes, plus a separate PONR_Zero_ Message
        /// and Title pair. The prefix is kept exactly as written.
        /// </summary>
        string PONR_Message { get; }
        string PONR_No { get; }
        string PONR_Title { get; }
        string PONR_Yes { get; }
        string PONR_Zero_Message { get; }
        string PONR_Zero_Title { get; }
        /// <summary>
        /// The Popup_AddClass_ members cover the add-class dialog text, with CodeInvalid as the
        /// only error-like member in the group.
        /// </summary>
        string Popup_AddClass_AddANewClass { get; }
        string Popup_AddClass_BetaInvitationCode { get; }
        string Popup_AddClass_ClassName { get; }
        string Popup_AddClass_CodeInvalid { get; }
        string Popup_AddClass_EvvezoForClassroomsText { get; }
        string Popup_AddClass_PlaceholderText { get; }
        string Popup_AddClass_ShareThisWithStudents { get; }
        /// <summary>
        /// AffectedClassesXFormat and AffectedCoursesXFormat are patterns that expect caller
        /// values, kept apart from the plain Details and Title.
        /// </summary>
        string Popup_DeleteBook_AffectedClassesXFormat { get; }
        string Popup_DeleteBook_AffectedCoursesXFormat { get; }
        string Popup_DeleteBook_Details { get; }
        string Popup_DeleteBook_Title { get; }
        string Popup_RemoveFromClass_Details { get; }
        /// <summary>
        /// Popup_RemoveFromClass_DontShowAgain and Popup_RemoveFromCollectionClass_DontShowAgain
        /// are two members. No preference is stored through this interface.
        /// </summary>
        string Popup_RemoveFromClass_DontShowAgain { get; }
        string Popup_RemoveFromClass_Title { get; }
        string Popup_RemoveFromCollection_Details { get; }
        string Popup_RemoveFromCollection_Title { get; }
        string Popup_RemoveFromCollectionClass_DontShowAgain { get; }
        string PRC { get; }
        string PreparingFirstBook { get; }
        /// <summary>
        /// PrettyDate_DaysAgo, Today and Yesterday are separate members. Choosing among them from a
        /// date difference is the caller's job, so for a difference of 0, 1 or 3 days the caller
        /// decides which member fits.
        /// </summary>
        string PrettyDate_DaysAgo { get; }
        string PrettyDate_Today { get; }
        string PrettyDate_Yesterday { get; }
        string PrimaryRole { get; }
        string Print { get; }
        /// <summary>
        /// The Print_ group repeats the 50, 70, 90 and 95 threshold pairs of the CopyPaste_ group
        /// under its own names. Changing copy text does not change print text.
        /// </summary>
        string Print_50PercentUsed_NotificationMessageFormat { get; }
        string Print_50PercentUsed_NotificationTitle { get; }
        string Print_70PercentUsed_NotificationMessageFormat { get; }
        string Print_70PercentUsed_NotificationTitle { get; }
        string Print_90PercentUsed_NotificationMessageFormat { get; }
        string Print_90PercentUsed_NotificationTitle { get; }
        string Print_95PercentUsed_NotificationMessageFormat { get; }
        string Print_95PercentUsed_NotificationTitle { get; }
        /// <summary>
        /// Print_ layout and option labels such as ActualSize, Landscape and ScaleToFit are plain
        /// strings, not option values.
        /// </summary>
        string Print_ActualSize { get; }
        string Print_CollateCopies { get; }
        string Print_Color { get; }
        string Print_Copies { get; }
        string Print_CopyrightPrintFooter { get; }
        string Print_CouldNotAssessQuota { get; }
        string Print_FewerSettings { get; }
        string Print_FirstMessage_NotificationMessageFormat { get; }
        string Print_FirstMessage_NotificationTitle { get; }
        string Print_Grayscale { get; }
        /// <summary>
        /// Print_InvalidPageRange is returned as text only; the interface does no range checking.
        /// </summary>
        string Print_InvalidPageRange { get; }
        string Print_Landscape { get; }
        string Print_Layout { get; }
        /// <summary>
        /// Print_Limitation, Print_LimitExceeded and Print_LimitExceededNoPages are three separate
        /// texts, alongside the LimitReached pair and Print_TenPagesLimit.
        /// </summary>
        string Print_Limitation { get; }
        string Print_LimitExceeded { get; }
        string Print_LimitExceededNoPages { get; }
        string Print_LimitReached_NotificationMessageFormat { get; }
        string Print_LimitReached_NotificationTitle { get; }
        string Print_Monochrome { get; }
        string Print_MoreSettings { get; }
        string Print_OfflineQuotaReached_NotificationMessageFormat { get; }
        string Print_OfflineQuotaReached_NotificationTitle { get; }
        string Print_On { get; }
        string Print_OneSided { get; }
        string Print_Pages { get; }
        string Print_PaperSize { get; }
        /// <summary>
        /// PercentageOfPrintAllowedText and RemainingPrintingPagesText take no arguments, so any
        /// figures shown with them come from the caller.
        /// </summary>
        string Print_PercentageOfPrintAllowedText { get; }
        string Print_Portrait { get; }
        string Print_PreviewModePrintDisabled_NotificationMessageFormat { get; }
        string Print_PreviewModePrintDisabled_NotificationTitle { get; }
        string Print_Printer { get; }
        string Print_PrintQueued { get; }
        string Print_PrintSent { get; }
        string Print_ProgressText { get; }
        string Print_Properties { get; }
        string Print_PublisherDisallowed_NotificationMessageFormat { get; }
        string Print_PublisherDisallowed_NotificationTitle { get; }
        string Print_RemainingPrintingPagesText { get; }
        string Print_ReturnToPrint { get; }
        string Print_ScaleToFit { get; }
        string Print_Size { get; }
        string Print_TenPagesLimit { get; }
        /// <summary>
        /// Two-sided long-edge and short-edge are separate members from Print_OneSided.
        /// </summary>
        string Print_TwoSidedLongEdge { get; }
        string Print_TwoSidedShortEdge { get; }
        string PrivacyOptions { get; }
        string PrivacyPolicy { get; }
        string PrivateURL { get; }
        /// <summary>
        /// ProxyAuthentication_ members come in Required and Wrong sets, each with a title and a
        /// configuration text, plus two action labels.
        /// </summary>
        string ProxyAuthentication_GoToSettings { get; }
        string ProxyAuthentication_Required_Title { get; }
        string ProxyAuthentication_RequiredConfiguration { get; }
        string ProxyAuthentication_StayOffline { get; }
        string ProxyAuthentication_Wrong_Title { get; }
        string ProxyAuthentication_WrongConfiguration { get; }
        /// <summary>
        /// PubSubManageSharingText and the PubSubPopup_ members are separate from the
        /// ManageSharing_ members above.
        /// </summary>
        string PubSubManageSharingText { get; }
        string PubSubPopup_ManageSharing_NoConnectivityContent { get; }
        string PubSubPopup_ManageSharing_NoConnectivityTitle { get; }
        string QuizMe { get; }
        string ReadButtonAppBarLabel { get; }
        string Reader_CurrentlyViewing { get; }
        string Reader_HighlightMenu_Color { get; }
        string Reader_Overflow_ManageSharing_NoSharersTip { get; }
        string Reader_PreparingPage { get; }
        /// <summary>
        /// Reader_Scrubber_PageXFormat is a pattern; ScrubberFlyoutLabel and ScrubberPageLabel
        /// further down are separate, plain members.
        /// </summary>
        string Reader_Scrubber_PageXFormat { get; }
        string RecentlyDownloaded { get; }
        /// <summary>
        /// The RecoverPassword_ members cover failed, sent, empty and invalid email cases. Separate
        /// SignIn_Recover_ members later in the list cover a similar flow under another prefix.
        /// </summary>
        string RecoverPassword_EmailSendingFailedNotification { get; }
        string RecoverPassword_EmailSentNotification { get; }
        string RecoverPassword_EmptyEmailNotification { get; }
        string RecoverPassword_InvalidEmailNotification { get; }
        string RecoverPassword_NotificationTitle { get; }
        string RedeemAccessCode { get; }
        string RegisterUser_Successful { get; }
        /// <summary>
        /// Eleven Registration_GraduationYears_ members are declared. The interface gives no order
        /// or numeric value for them, so any ordering is defined by the caller.
        /// </summary>
        string Registration_GraduationYears_Educator { get; }
        string Registration_GraduationYears_ElementaryStudent { get; }
        string Registration_GraduationYears_Freshman { get; }
        string Registration_GraduationYears_Grad { get; }
        string Registration_GraduationYears_HighSchoolStudent { get; }
        string Registration_GraduationYears_Junior { get; }
        string Registration_GraduationYears_JuniorHighMiddleSchoolStudent { get; }
        string Registration_GraduationYears_NotInSchool { get; }
        string Registration_GraduationYears_PostGrad { get; }
        string Registration_GraduationYears_Senior { get; }
        string Registration_GraduationYears_Sophomore { get; }
        /// <summary>
        /// Registration_Ocupation_ members are named as written, and each sample text is its own
        /// member.
        /// </summary>
        string Registration_Ocupation_ElementarySchoolSampleText { get; }
        string Registration_Ocupation_HighSchoolSampleText { get; }
        string Registration_Ocupation_MiddleSchoolSampleText { get; }
        string Registration_Ocupation_NotInSchoolSampleText { get; }
        string Registration_Ocupation_OtherText { get; }
        string Registration_Ocupation_UniversitySampleText { get; }
        string Registration_Ocupation_UniversityText { get; }
        /// <summary>
        /// Success and failure messages for registration are two members; the interface does not
        /// report which outcome happened.
        /// </summary>
        string RegistrationManager_RegistrationCompletedWithFailure_Message { get; }
        string RegistrationManager_RegistrationCompletedWithSuccess_Message { get; }
        string RemoveHighlight { get; }
        string RemoveTermAppBarButtonLabel { get; }
        string Rename { get; }
        string RenameBookPopup_Information { get; }
        string RenameBookPopupTitle { get; }
        string RenameCourseAppBarButtonLabel { get; }
        string RenameCoursePopupTitle { get; }
        string RenamePopupButtonText { get; }
        string RenameTermAppBarButtonLabel { get; }
        string RenameTermPopupTitle { get; }
        /// <summary>
        /// The Rental_ group declares separate texts for expiring, expired, grace-period and PONR
        /// dialogs, with _last and _one_left variants for some. The caller chooses the variant from
        /// the rental state.
        /// </summary>
        string Rental_book_expiring_dialog_content { get; }
        string Rental_book_expiring_dialog_ok { get; }
        string Rental_book_expiring_dialog_title { get; }
        string Rental_book_expiring_dialog_title_one_left { get; }
        /// <summary>
        /// Rental_days_left and Rental_days_left_last are separate, and neither takes a number of
        /// days, so the caller supplies it.
        /// </summary>
        string Rental_days_left { get; }
        string Rental_days_left_last { get; }
        string Rental_expired_dialog_content { get; }
        string Rental_expired_dialog_ok { get; }
        string Rental_expired_dialog_title { get; }
        string Rental_expired_ponr_zero_content { get; }
        string Rental_expired_ponr_zero_ok { get; }
        string Rental_expired_ponr_zero_title { get; }
        string Rental_grace_period_dialog_content { get; }
        string Rental_grace_period_dialog_ok { get; }
        string Rental_grace_period_dialog_title { get; }
        string Rental_grace_period_dialog_title_last { get; }
        string Rental_ponr_dialog_content { get; }
        string Rental_ponr_dialog_ok { get; }
        string Rental_ponr_dialog_title { get; }
        string Rental_preview_only { get; }
        /// <summary>
        /// RentalExpiredJournalInfo and RentalExpiredJournalSubheading sit outside the Rental_
        /// prefix and are separate from it.
        /// </summary>
        string RentalExpiredJournalInfo { get; }
        string RentalExpiredJournalSubheading { get; }
        /// <summary>
        /// ResetDevice has a Content, Ok and Title set; ResetPassword is unrelated despite the
        /// shared word.
        /// </summary>
        string ResetDeviceContent { get; }
        string ResetDeviceOk { get; }
        string ResetDeviceTitle { get; }
        string ResetPassword { get; }
        string Results { get; }
        string RichTextBox_AddLink { get; }
        string SammpleBookPrefix { get; }
        string SampleBooksDownloadComplete { get; }
        string SampleMaterials { get; }
        string SampleTermText { get; }
        string SaveMobileNumber { get; }
        string ScrubberFlyoutLabel { get; }
        string ScrubberPageLabel { get; }
        /// <summary>
        /// The Search_InHighlights_ colour members overlap in meaning with the FS colour members,
        /// but each is a separate member with its own value.
        /// </summary>
        string Search_InHighlights_All { get; }
        string Search_InHighlights_Blue { get; }
        string Search_InHighlights_Green { get; }
        string Search_InHighlights_Mine { get; }
        string Search_InHighlights_None { get; }
        string Search_InHighlights_Pink { get; }
        string Search_InHighlights_PurpleNotes { get; }
        string Search_InHighlights_Red { get; }
        string Search_InHighlights_Yellow { get; }
        string Search_MediaType_Audio { get; }
        string Search_MediaType_Figure { get; }
        string Search_MediaType_Table { get; }
        string Search_MediaType_Text { get; }
        string Search_MediaType_Video { get; }
        /// <summary>
        /// Search_SearchIn_ lists seven scopes as plain strings; the interface does not define the
        /// scopes themselves.
        /// </summary>
        string Search_SearchIn_AllMyStuff { get; }
        string Search_SearchIn_Book { get; }
        string Search_SearchIn_Class { get; }
        string Search_SearchIn_Course { get; }
        string Search_SearchIn_Term { get; }
        string Search_SearchIn_Web { get; }
        string Search_SearchIn_Wikipedia { get; }
        string Search_term { get; }
        string SearchAppBarButtonLabel { get; }
        string SearchFewerOptions { get; }
        string SearchMoreOptions { get; }
        string SearchNoResults { get; }
        string SearchNoResultsFound { get; }
        string SearchNoResultsFoundTryExpandingYourSearch { get; }
        /// <summary>
        /// SearchResults_ declares Zero, One and Many result formats. The interface does not pick
        /// among them, so a caller with 0, 1 or 5 results must choose the member and fill in the
        /// count.
        /// </summary>
        string SearchResults_ManyResultsFormat { get; }
        string SearchResults_OneResultFormat { get; }
        string SearchResults_Searching { get; }
        string SearchResults_TitleFormat { get; }
        /// <summary>
        /// TitleFormat and TitleSeparator are separate, and joining titles with the separator is
        /// left to the caller.
        /// </summary>
        string SearchResults_TitleSeparator { get; }
        string SearchResults_ZeroResultsFormat { get; }
        string SearchResultsItemsFound { get; }
        string SearchResultsPage_SearchMetro_Searching { get; }
        string SelectionContextMenu_Copy { get; }
        string SelectionContextMenu_MakeHighlight { get; }
        string SelectSourceOfPicture { get; }
        string SelectSourceOfVideo { get; }
        string SelfSelection_None { get; }
        string SelfSelection_PleaseSelectRole { get; }
        string Settings_About_AboutEvvezo { get; }
        /// <summary>
        /// A pattern for version and build text; both values come from the caller.
        /// </summary>
        string Settings_About_VersionBuildFormat { get; }
        string Settings_Account_Join { get; }
        string Settings_Account_Join_Details { get; }
        string Settings_Account_SignIn { get; }
        string Settings_Account_Username { get; }
        string Settings_ClaimEbook { get; }
        string Settings_JoinGroup { get; }
        string Settings_JoinGroup_Details { get; }
        string Settings_Legal { get; }
        string Settings_OpenSourceLicenses { get; }
        /// <summary>
        /// The Settings_Proxy_ members are labels for the proxy settings view. The interface stores
        /// no proxy values.
        /// </summary>
        string Settings_Proxy_AuthenticationDetails { get; }
        string Settings_Proxy_Configuration { get; }
        string Settings_Proxy_GoToSystemProxy { get; }
        string Settings_Proxy_IsEnabled { get; }
        string Settings_Proxy_IsEnabled_Text { get; }
        string Settings_Proxy_NotSet { get; }
        string Settings_Proxy_Save { get; }
        string Settings_Proxy_Server { get; }
        string Settings_Proxy_Title { get; }
        string Settings_Redeem_Details { get; }
        string Settings_Redeem_OK { get; }
        /// <summary>
        /// Settings_Section_ members name four sections as plain strings; the sections themselves
        /// are not defined here.
        /// </summary>
        string Settings_Section_About { get; }
        string Settings_Section_MyAccount { get; }
        string Settings_Section_Proxy { get; }
        string Settings_Section_SyncContent { get; }
        string Settings_SyncWithPublishers { get; }
        string Settings_Title { get; }
        string SettingsAppBarButtonLabel { get; }
        /// <summary>
        /// Named as HTML content, but returned as a plain string; how it is shown or escaped is
        /// decided by the view that reads it.
        /// </summary>
        string SettingsPanel_HelpHtmlContent { get; }
        string SettingsPanel_MyAccount { get; }
        string SettingsPanel_MyAccount_SignedInAs { get; }
        string SettingsPanel_RedeemCodeCommandTitle { get; }
        string SettingsPanel_RedeemCodePanelTitle { get; }
        string SettingsPanel_SyncWithEvremexCommandText { get; }
        string SettingsPanel_SyncWithServerDetails { get; }
        string SettingsPanel_SyncWithServerTitle { get; }
        string SettingsPanel_Title { get; }
        /// <summary>
        /// Share_Login_Text and ShareLoginText, and Share_Login_Title and ShareLoginTitle, are four
        /// separate members. Supplying one does not supply its look-alike.
        /// </summary>
        string Share_Login_Text { get; }
        string Share_Login_Title { get; }
        string Share_ReadingChapterInBookUsingEvvezo { get; }
        string ShareAppBarButtonLabel { get; }
        string ShareLoginText { get; }
        string ShareLoginTitle { get; }
        string SignIn { get; }
        /// <summary>
        /// SignIn_Agreement1 to SignIn_Agreement5 are five pieces numbered in their names. The
        /// interface does not join them, so the caller must put them together in order.
        /// </summary>
        string SignIn_Agreement1_IAgreeToThe { get; }
        string SignIn_Agreement2_TermsOfUse { get; }
        string SignIn_Agreement3_And { get; }
        string SignIn_Agreement4_EULA { get; }
        string SignIn_Agreement5_Suffix { get; }
        /// <summary>
        /// The SignIn_Clever_ members cover toast titles, details and sign-in texts under a prefix
        /// kept exactly as written.
        /// </summary>
        string SignIn_Clever_InstantLoginApiErrorToastTitle { get; }
        string SignIn_Clever_InstantLoginStartingToastDetails { get; }
        string SignIn_Clever_InstantLoginStartingToastTitle { get; }
        string SignIn_Clever_SchoolCredentialsQuestionText { get; }
        string SignIn_Clever_SchoolCredentialsText { get; }
        string SignIn_Clever_SignInText { get; }
        string SignIn_Details { get; }
        string SignIn_DontHaveAnAccount { get; }
        string SignIn_Email { get; }
        /// <summary>
        /// The SignIn_Error_ members cover terms, invalid email, missing email, missing password,
        /// network and unexpected cases; the interface does no validation itself.
        /// </summary>
        string SignIn_Error_DidntAgreeToTerms { get; }
        string SignIn_Error_InvalidEmail { get; }
        string SignIn_Error_MissingEmail { get; }
        string SignIn_Error_MissingPassword { get; }
        string SignIn_Error_NetworkError { get; }
        string SignIn_Error_UnexpectedError { get; }
        string SignIn_Password { get; }
        string SignIn_Recover_NotificationBodyOnError { get; }
        string SignIn_Recover_NotificationBodyOnSuccess { get; }
        string SignIn_Recover_NotificationTitle { get; }
        string SignIn_Register { get; }
        string SigninButtonLabel { get; }
        string SignInFailure { get; }
        string SignInOrRegisterToAccessContent { get; }
        string SignInPageTitle { get; }
        string SignInRequired_Message { get; }
        string SignInRequired_Title { get; }
        string SignInSuccessful { get; }
        /// <summary>
        /// Named as a template, yet it takes no arguments, so any values it expects come from the
        /// caller.
        /// </summary>
        string SignInTemplate { get; }
        /// <summary>
        /// The Smartlinks prefix appears with several spellings and casings (Smarltinks_,
        /// SmartlinkBar_, Smartlinks_, SmartlinksBar_, SmartlinksGlossary, SmartlinksPopup). Each
        /// is matched exactly.
        /// </summary>
        string Smarltinks_GeometricLocationTitle { get; }
        string SmartlinkBar_Notifications_AddedSmartlinkContent { get; }
        string SmartlinkBar_Notifications_AddedSmartlinkHeader { get; }
        string SmartlinkBar_Notifications_DeletedSmartlinkContent { get; }
        string SmartlinkBar_Notifications_DeletedSmartlinkHeader { get; }
        string Smartlinks { get; }
        string Smartlinks_AdditionalChapterSmartlinks { get; }
        string Smartlinks_AtLocation { get; }
        string Smartlinks_CantConnectToTheInternet { get; }
        string Smartlinks_DidntFindAnyDefinitions { get; }
        string Smartlinks_ExternalLink { get; }
        string Smartlinks_FailedToLoadPronunciation { get; }
        string Smartlinks_InHighlight { get; }
        string Smartlinks_Loading { get; }
        string Smartlinks_LoadingSmartSearchResults { get; }
        string Smartlinks_LookingForDefinitions { get; }
        string Smartlinks_OnThisPage { get; }
        /// <summary>
        /// Three SmartlinksUnavailable members are declared: the base message and InChapter and
        /// OnPage variants.
        /// </summary>
        string Smartlinks_SmartlinksUnavailable { get; }
        string Smartlinks_SmartlinksUnavailable_InChapter { get; }
        string Smartlinks_SmartlinksUnavailable_OnPage { get; }
        string Smartlinks_Wordnik_Examples { get; }
        string SmartlinksBar_Show { get; }
        /// <summary>
        /// The count in this text is not passed in through the interface, so the caller supplies
        /// it.
        /// </summary>
        string SmartlinksBar_WordnickCountDefinitions { get; }
        string SmartlinksGlossaryDefinition { get; }
        string SmartlinksPopupNewSmartLink { get; }
        string SmartSearchResultsNotAvailable { get; }
        string SmartSearchResultsNotAvailableTitle { get; }
        /// <summary>
        /// SmartSearchResultsNotAvailableTitleFormat is the pattern version, separate from the
        /// plain title and message.
        /// </summary>
        string SmartSearchResultsNotAvailableTitleFormat { get; }
        string SplashScreen_Loading_PleaseWait { get; }
        string SplashWindow_Title { get; }
        /// <summary>
        /// The sticky-note delete confirmation has a Content and Title pair.
        /// </summary>
        string StickyNotePopup_DeleteStickyConfirmation_Content { get; }
        string StickyNotePopup_DeleteStickyConfirmation_Title { get; }
        string student { get; }
        string Sync { get; }
        string SyncSuccesful { get; }
        /// <summary>
        /// SyncWithEvremex_ NoConnectivity Content and Title form a pair separate from the general
        /// NoConnectivity members.
        /// </summary>
        string SyncWithEvremex_NoConnectivityContent { get; }
        string SyncWithEvremex_NoConnectivityTitle { get; }
        string TableOfContentsText { get; }
        string TapToDownload { get; }
        string TapToSignIn { get; }
        string TermName { get; }
        string TermsLoadedText { get; }
        string TermsofUse { get; }
        string TermsofUse_AfterIAgreeToThe { get; }
        /// <summary>
        /// Returned as a string and not as a Uri, so a caller that opens it must parse it and
        /// handle text that is not a valid address.
        /// </summary>
        string TermsUri { get; }
        /// <summary>
        /// TermType_ values (Custom, Quarter, Semester, Session) and TermValue_ values (Fall,
        /// Spring, Summer, Winter) are display texts. The interface ties them to no enumeration.
        /// </summary>
        string TermType_Custom { get; }
        string TermType_Quarter { get; }
        string TermType_Semester { get; }
        string TermType_Session { get; }
        string TermValue_Fall { get; }
        string TermValue_Spring { get; }
        string TermValue_Summer { get; }
        string TermValue_Winter { get; }
        string TextBooksTitle { get; }
        string ThreeDModel { get; }
        string ThreeDNotSupported { get; }
        /// <summary>
        /// Toast_ and ToastNotification_ are separate prefixes; only the first declares a title
        /// format.
        /// </summary>
        string Toast_BookDownloaded_TitleFormat { get; }
        string ToastNotification_Close_all { get; }
        string ToastNotification_InternetRequiredForFeatures { get; }
        /// <summary>
        /// TOC_ members and the Toc-prefixed members that follow use different casing and are
        /// separate groups. TocFormat and TocItemFormat are patterns.
        /// </summary>
        string TOC_JumpTo { get; }
        string TOC_JumpToPage { get; }
        string TOC_NoBookmarks_Content { get; }
        string TOC_NoBookmarks_Title { get; }
        string TocCover { get; }
        string TocCredits { get; }
        string TocEnd { get; }
        string TocFormat { get; }
        string TocIntro { get; }
        string TocItemFormat { get; }
        string TocSolutions { get; }
        string UnhideContents_Show { get; }
        /// <summary>
        /// The UniversalSearch_ members pair a ForXQueryFormat pattern with a NameWhenNotAvailable
        /// fallback for book, class and new-class search. The caller picks the fallback when no
        /// name is known.
        /// </summary>
        string UniversalSearch_BookSearch_NoResultsMatchQuery { get; }
        string UniversalSearch_BookSearchForXQueryFormat { get; }
        string UniversalSearch_BookSearchNameWhenNotAvailable { get; }
        string UniversalSearch_BookSearchPlaceholderFormat { get; }
        string UniversalSearch_ClassSearchForXQueryFormat { get; }
        string UniversalSearch_ClassSearchNameWhenNotAvailable { get; }
        string UniversalSearch_ClassSearchPlaceholderFormat { get; }
        string UniversalSearch_LibrarySearchForXQueryFormat { get; }
        string UniversalSearch_LibrarySearchName { get; }
        string UniversalSearch_LibrarySearchPlaceholder { get; }
        string UniversalSearch_NewClassSearchForXQueryFormat { get; }
        string UniversalSearch_NewClassSearchNameWhenNotAvailable { get; }
        string UniversalSearch_ScopeSelection_HighlightsAndNotes { get; }
        string UniversalSearch_ScopeSelection_MediaTypes { get; }
        /// <summary>
        /// UniversalSearch_SearchClassPlaceholderFormat and
        /// UniversalSearch_ClassSearchPlaceholderFormat are two separate patterns with similar
        /// names.
        /// </summary>
        string UniversalSearch_SearchClassPlaceholderFormat { get; }
        string UniversalSearch_WebSearchPlaceholder { get; }
        string UniversalSearch_WikipediaSearchPlaceholder { get; }
        string UniversalSearchBar_Search_PlaceholderText { get; }
        string Update { get; }
        string UpdateMobileNumber { get; }
        string UpdateNow { get; }
        string Username { get; }
        /// <summary>
        /// The name lists First and Last, so a caller filling this pattern must check the resource
        /// text for the order in which it expects the two values.
        /// </summary>
        string UserNameFormat_First_Last { get; }
        string UserPhone_CurrentNumber { get; }
        string UserPhone_SimplyText { get; }
        string WaitingToDownload { get; }
        string Web { get; }
        string WebSmartlink { get; }
        string WebView_OpenInBrowser { get; }
        /// <summary>
        /// The WebViewer_BottomAppBar_ members are button labels only; no navigation state is held
        /// here.
        /// </summary>
        string WebViewer_BottomAppBar_Back { get; }
        string WebViewer_BottomAppBar_Delete { get; }
        string WebViewer_BottomAppBar_Forward { get; }
        string WebViewer_BottomAppBar_Go { get; }
        string WebViewer_BottomAppBar_Refresh { get; }
        string WebViewer_BottomAppBar_Save { get; }
        /// <summary>
        /// Wrong_Time_Message and Wrong_Time_Title form a pair, separate from the Evsanor_ time
        /// message and OpenSystemClock.
        /// </summary>
        string Wrong_Time_Message { get; }
        string Wrong_Time_Title { get; }
        string WrongUrlFormat { get; }
        string YouCantUndo { get; }
        /// <summary>
        /// The Your…WaterMark members and YourGender, YourUniversity and YourYearInSchool are plain
        /// labels; the interface stores none of the values entered.
        /// </summary>
        string YourEmailAddressWaterMark { get; }
        string YourFirstNameWaterMark { get; }
        string YourGender { get; }
        string YourLastNameWaterMark { get; }
        string YourPasswordWaterMark { get; }
        string YourUniversity { get; }
        /// <summary>
        /// The last member of the region. New members can be added anywhere in the list, since C#
        /// does not depend on their order, but each one needs a matching implementation.
        /// </summary>
        string YourYearInSchool { get; }

        #endregion
    }
}
