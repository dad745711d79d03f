/*
 * Turns each piece of interface text into a read-only string property whose getter passes a fixed
 * resource key down one shared lookup path. Every property calls the instance GetString(name).
 * That method reads the instance's Culture and hands both values to the static GetString, which
 * queries one lazily created ResourceManager shared by all instances. The manager reads the
 * Strings resources from the assembly that holds this class, so the only shared state is that
 * static manager and the only per-instance state is Culture. Nothing is cached here, so reading
 * the same property before and after a Culture change can return text in two languages, and a key
 * found in no culture of the fallback chain yields null.
 */
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace Evvezo.AppResources.Localized
{
    /// <summary>
    /// Implements Evvezo.Core.ILocalizedStrings. Every string property is virtual, so a subclass
    /// can replace individual texts and still inherit all the other lookups. An instance holds no
    /// resources of its own, and all instances share the static manager below.
    /// </summary>
    public class LocalizedStrings : Evvezo.Core.ILocalizedStrings
    {
        /// <summary>
        /// Backing field for the lazily created manager. Being static, it is shared by every
        /// instance, and it stays null until the first access of ResourceManager finishes
        /// constructing the manager.
        /// </summary>
        private static ResourceManager _resourceMan;

        /// <summary>
        /// Builds the manager on first access and returns that same object on every later access.
        /// Resource sets the manager loads are therefore kept and reused across all lookups from
        /// all instances.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get
            {
                // ReferenceEquals tests for null directly, without going through any equality
                // operator overload.
                if (object.ReferenceEquals(_resourceMan, null))
                {
                    // If construction throws, the empty catch leaves the field null, so the next
                    // access tries again instead of remembering the failure.
                    try
                    {
                        // The base name plus the assembly found from typeof(LocalizedStrings)
                        // decide where the neutral resources and their culture satellites are
                        // searched. That assembly stays fixed even when the running object is a
                        // subclass declared in another assembly.
                        _resourceMan = new ResourceManager("Evvezo.AppResources.Localized.Strings", typeof(LocalizedStrings).GetTypeInfo().Assembly);
                    }
                    catch
                    {
                    }
                }
                // Returns null only when construction threw. Otherwise it returns the one manager
                // shared by every lookup.
                return _resourceMan;
            }
        }

        /// <summary>
        /// Culture applied to every lookup made through this instance. While it is null,
        /// ResourceManager uses the thread's CurrentUICulture at the moment of each call, so later
        /// UI-culture changes take effect without setting this property. Setting it to
        /// CultureInfo.InvariantCulture sends lookups straight to the neutral resources.
        /// </summary>
        public CultureInfo Culture { get; set; }

        /// <summary>
        /// Reads Culture at call time rather than at construction, so assigning Culture changes the
        /// result of every later property read on this instance.
        /// </summary>
        public string GetString(string name)
        {
            return GetString(name, this.Culture);
        }

        /// <summary>
        /// Static and takes the culture explicitly, so the instance overload above is the only path
        /// that ties a lookup to an instance's Culture.
        /// </summary>
        private static string GetString(string name, CultureInfo culture)
        {
            // ResourceManager walks the culture fallback chain and returns the first match. For
            // Culture fr-CA it tries fr-CA, then fr, then the neutral resources. If no set holds
            // the key it returns null, and if not even the neutral resources can be found it
            // throws MissingManifestResourceException. IgnoreCase is left false, so keys must
            // match with exact capitalization.
            return ResourceManager.GetString(name, culture);
        }


        /// <summary>
        /// The lookup uses the string literal, not the property name. Every property in this class
        /// passes its own name as the literal, so renaming a key means keeping the literal and the
        /// resource entry in step.
        /// </summary>
        public virtual string About
        {
            get
            {
                return this.GetString("About");
            }
        }

        /// <summary>
        /// About, About_Body, About_Title and About_Version are four independent keys, so one of
        /// them can come back null while the others return text.
        /// </summary>
        public virtual string About_Body
        {
            get
            {
                return this.GetString("About_Body");
            }
        }

        public virtual string About_Title
        {
            get
            {
                return this.GetString("About_Title");
            }
        }

        /// <summary>
        /// Returned exactly as stored. Nothing here inserts a version number, so any such value
        /// must already be in the resource text or be added by the caller.
        /// </summary>
        public virtual string About_Version
        {
            get
            {
                return this.GetString("About_Version");
            }
        }

        /// <summary>
        /// A separate key from AddClass, AddSelection and the other Add keys, so each label can be
        /// given its own translation.
        /// </summary>
        public virtual string AddButtonLabel
        {
            get
            {
                return this.GetString("AddButtonLabel");
            }
        }

        public virtual string AddClass
        {
            get
            {
                return this.GetString("AddClass");
            }
        }

        /// <summary>
        /// Read fresh on every access; with Culture null, a change of the thread's UI culture shows
        /// up on the next read.
        /// </summary>
        public virtual string AddCourseTapTitle
        {
            get
            {
                return this.GetString("AddCourseTapTitle");
            }
        }

        /// <summary>
        /// The three AddedEngageGroup keys are read one at a time. Nothing here joins them, so any
        /// combined message is built by the caller.
        /// </summary>
        public virtual string AddedEngageGroup_InstructionsEmailed
        {
            get
            {
                return this.GetString("AddedEngageGroup_InstructionsEmailed");
            }
        }

        public virtual string AddedEngageGroup_MembersCanShare
        {
            get
            {
                return this.GetString("AddedEngageGroup_MembersCanShare");
            }
        }

        public virtual string AddedEngageGroup_SharedContent
        {
            get
            {
                return this.GetString("AddedEngageGroup_SharedContent");
            }
        }

        /// <summary>
        /// A virtual getter: a subclass override replaces only this text, and the sibling
        /// AddEngageGroup keys still come from the resources.
        /// </summary>
        public virtual string AddEngageGroup_CreateGroup
        {
            get
            {
                return this.GetString("AddEngageGroup_CreateGroup");
            }
        }

        /// <summary>
        /// Title and details come from two separate lookups. If one key is missing in the current
        /// culture and falls back further than the other, the two texts can end up in different
        /// languages.
        /// </summary>
        public virtual string AddEngageGroup_FailedDetails
        {
            get
            {
                return this.GetString("AddEngageGroup_FailedDetails");
            }
        }

        public virtual string AddEngageGroup_FailedTitle
        {
            get
            {
                return this.GetString("AddEngageGroup_FailedTitle");
            }
        }

        /// <summary>
        /// Returns the label text only; nothing here checks or stores a group name.
        /// </summary>
        public virtual string AddEngageGroup_GroupName
        {
            get
            {
                return this.GetString("AddEngageGroup_GroupName");
            }
        }

        public virtual string AddEngageGroup_UnableToCreate
        {
            get
            {
                return this.GetString("AddEngageGroup_UnableToCreate");
            }
        }

        /// <summary>
        /// AddNoteAppBarButtonLabel, AddTermAppBarButtonLabel and the other AppBarButtonLabel keys
        /// are each looked up on their own; none of them is derived from another.
        /// </summary>
        public virtual string AddNoteAppBarButtonLabel
        {
            get
            {
                return this.GetString("AddNoteAppBarButtonLabel");
            }
        }

        public virtual string AddSelection
        {
            get
            {
                return this.GetString("AddSelection");
            }
        }

        public virtual string AddTermAppBarButtonLabel
        {
            get
            {
                return this.GetString("AddTermAppBarButtonLabel");
            }
        }

        /// <summary>
        /// AllMaterials and AllOfMyStuff are distinct keys, even where a translation gives them the
        /// same wording.
        /// </summary>
        public virtual string AllMaterials
        {
            get
            {
                return this.GetString("AllMaterials");
            }
        }

        public virtual string AllOfMyStuff
        {
            get
            {
                return this.GetString("AllOfMyStuff");
            }
        }

        /// <summary>
        /// The key is matched character for character and with exact case, so it must stay spelled
        /// exactly as the resource entry is spelled, even if the property is renamed.
        /// </summary>
        public virtual string App_HandleNoMoreLincences_Customer_Support
        {
            get
            {
                return this.GetString("App_HandleNoMoreLincences_Customer_Support");
            }
        }

        /// <summary>
        /// Each App_HandleNoMoreLincences key is looked up on its own, so the short and long
        /// variants can differ per culture.
        /// </summary>
        public virtual string App_HandleNoMoreLincences_No_licences_available_for_this_book
        {
            get
            {
                return this.GetString("App_HandleNoMoreLincences_No_licences_available_for_this_book");
            }
        }

        /// <summary>
        /// The doubled and trailing underscores belong to the resource name; dropping any of them
        /// makes this lookup return null.
        /// </summary>
        public virtual string App_HandleNoMoreLincences_No_more_licences_available_for_this_book__Please_contact_customer_support_
        {
            get
            {
                return this.GetString("App_HandleNoMoreLincences_No_more_licences_available_for_this_book__Please_contact_customer_support_");
            }
        }

        /// <summary>
        /// Appendix, Chapter, Index, Introduction and Module are unrelated lookups; nothing here
        /// orders or numbers them.
        /// </summary>
        public virtual string Appendix
        {
            get
            {
                return this.GetString("Appendix");
            }
        }

        public virtual string ArchivedText
        {
            get
            {
                return this.GetString("ArchivedText");
            }
        }

        /// <summary>
        /// A separate key from Areyousureyouwant and from the other confirmation keys, so each
        /// prompt is translated on its own.
        /// </summary>
        public virtual string AreYouSureDeleteNote
        {
            get
            {
                return this.GetString("AreYouSureDeleteNote");
            }
        }

        /// <summary>
        /// Mostly lowercase letters follow the first, and because matching is case-sensitive a
        /// resource entry with different capitalization would not be found.
        /// </summary>
        public virtual string Areyousureyouwant
        {
            get
            {
                return this.GetString("Areyousureyouwant");
            }
        }

        /// <summary>
        /// Returned unformatted. Any placeholders in the resource text are left for the caller to
        /// fill.
        /// </summary>
        public virtual string Book_OobeBook_TitleFormat
        {
            get
            {
                return this.GetString("Book_OobeBook_TitleFormat");
            }
        }

        /// <summary>
        /// BookCoverDownloadComplete, BookDownloadComplete and BookDownloadFailure are separate
        /// lookups; which one is read depends on the caller, not on this class.
        /// </summary>
        public virtual string BookCoverDownloadComplete
        {
            get
            {
                return this.GetString("BookCoverDownloadComplete");
            }
        }

        public virtual string BookDownloadComplete
        {
            get
            {
                return this.GetString("BookDownloadComplete");
            }
        }

        public virtual string BookDownloadFailure
        {
            get
            {
                return this.GetString("BookDownloadFailure");
            }
        }

        /// <summary>
        /// BookmarksAppBarButtonLabel and BookmarksText are distinct keys, so a button label and a
        /// heading can differ.
        /// </summary>
        public virtual string BookmarksAppBarButtonLabel
        {
            get
            {
                return this.GetString("BookmarksAppBarButtonLabel");
            }
        }

        public virtual string BookmarksText
        {
            get
            {
                return this.GetString("BookmarksText");
            }
        }

        /// <summary>
        /// BookOpenFailure_Message and BookOpenFailure_Title are two lookups; a missing title
        /// yields null without affecting the message.
        /// </summary>
        public virtual string BookOpenFailure_Message
        {
            get
            {
                return this.GetString("BookOpenFailure_Message");
            }
        }

        public virtual string BookOpenFailure_Title
        {
            get
            {
                return this.GetString("BookOpenFailure_Title");
            }
        }

        /// <summary>
        /// Supplies text only; no book state is read or tracked here.
        /// </summary>
        public virtual string BookState_Paused
        {
            get
            {
                return this.GetString("BookState_Paused");
            }
        }

        /// <summary>
        /// With Culture null, this follows CurrentUICulture at the moment of the call.
        /// </summary>
        public virtual string BookstoreHeader
        {
            get
            {
                return this.GetString("BookstoreHeader");
            }
        }

        /// <summary>
        /// Each of the six CameraCapture keys is a separate lookup on every read, all served by the
        /// one shared manager and its loaded resource sets.
        /// </summary>
        public virtual string CameraCapture_AudioDevice
        {
            get
            {
                return this.GetString("CameraCapture_AudioDevice");
            }
        }

        public virtual string CameraCapture_StartRecording
        {
            get
            {
                return this.GetString("CameraCapture_StartRecording");
            }
        }

        public virtual string CameraCapture_StopRecording
        {
            get
            {
                return this.GetString("CameraCapture_StopRecording");
            }
        }

        public virtual string CameraCapture_TakeSnapshot
        {
            get
            {
                return this.GetString("CameraCapture_TakeSnapshot");
            }
        }

        /// <summary>
        /// CameraCapture_Title is independent of the device and recording labels around it.
        /// </summary>
        public virtual string CameraCapture_Title
        {
            get
            {
                return this.GetString("CameraCapture_Title");
            }
        }

        public virtual string CameraCapture_VideoDevice
        {
            get
            {
                return this.GetString("CameraCapture_VideoDevice");
            }
        }

        /// <summary>
        /// Cancel, CancelButtonLabel, ConfirmationPopup_Cancel, EditPopup_Cancel,
        /// Journal_Note_Cancel and ImportUserPdfCancel are all distinct keys, so changing one
        /// resource value leaves the others as they are.
        /// </summary>
        public virtual string Cancel
        {
            get
            {
                return this.GetString("Cancel");
            }
        }

        /// <summary>
        /// Kept apart from Cancel, so a button label can be translated differently from the plain
        /// word.
        /// </summary>
        public virtual string CancelButtonLabel
        {
            get
            {
                return this.GetString("CancelButtonLabel");
            }
        }

        /// <summary>
        /// Separate from YouCantUndo further down. The two return the same text only if the
        /// resource file stores the same value under both keys.
        /// </summary>
        public virtual string CantUndo
        {
            get
            {
                return this.GetString("CantUndo");
            }
        }

        /// <summary>
        /// CantValidateAgainstServer, its Content variant and its Title variant are three lookups;
        /// any pairing of title and body is done by the caller.
        /// </summary>
        public virtual string CantValidateAgainstServer
        {
            get
            {
                return this.GetString("CantValidateAgainstServer");
            }
        }

        public virtual string CantValidateAgainstServerContent
        {
            get
            {
                return this.GetString("CantValidateAgainstServerContent");
            }
        }

        public virtual string CantValidateAgainstServerTitle
        {
            get
            {
                return this.GetString("CantValidateAgainstServerTitle");
            }
        }

        public virtual string Chapter
        {
            get
            {
                return this.GetString("Chapter");
            }
        }

        /// <summary>
        /// The NoClassMaterials content and title are read independently, so each can fall back to
        /// a different culture.
        /// </summary>
        public virtual string ClassDetails_NoClassMaterialsContent
        {
            get
            {
                return this.GetString("ClassDetails_NoClassMaterialsContent");
            }
        }

        public virtual string ClassDetails_NoClassMaterialsTitle
        {
            get
            {
                return this.GetString("ClassDetails_NoClassMaterialsTitle");
            }
        }

        /// <summary>
        /// ClassedDropdown_Archived and ArchivedText are different keys, so the dropdown entry and
        /// the other archived label can differ.
        /// </summary>
        public virtual string ClassedDropdown_Archived
        {
            get
            {
                return this.GetString("ClassedDropdown_Archived");
            }
        }

        public virtual string ClassMaterials
        {
            get
            {
                return this.GetString("ClassMaterials");
            }
        }

        /// <summary>
        /// Returned as stored; nothing here searches members.
        /// </summary>
        public virtual string ClassMembers_FindAMember
        {
            get
            {
                return this.GetString("ClassMembers_FindAMember");
            }
        }

        /// <summary>
        /// The plural and singular subtitles are two keys. Choosing between them by count happens
        /// outside this class, and whichever is chosen comes back unformatted.
        /// </summary>
        public virtual string ClassMembersPage_SubtitleFormatPlural
        {
            get
            {
                return this.GetString("ClassMembersPage_SubtitleFormatPlural");
            }
        }

        /// <summary>
        /// The singular counterpart of the plural key above; it resolves independently, so one may
        /// be null while the other is present.
        /// </summary>
        public virtual string ClassMembersPage_SubtitleFormatSingular
        {
            get
            {
                return this.GetString("ClassMembersPage_SubtitleFormatSingular");
            }
        }

        public virtual string ClassMembersPage_Title
        {
            get
            {
                return this.GetString("ClassMembersPage_Title");
            }
        }

        /// <summary>
        /// Supplies the label only; nothing is cleared here.
        /// </summary>
        public virtual string ClearAppBarButtonLabel
        {
            get
            {
                return this.GetString("ClearAppBarButtonLabel");
            }
        }

        /// <summary>
        /// Text only; no tab count is checked here (see also MaxTabReached).
        /// </summary>
        public virtual string CloseSomeTabs
        {
            get
            {
                return this.GetString("CloseSomeTabs");
            }
        }

        public virtual string CollectionTile_Subtitle
        {
            get
            {
                return this.GetString("CollectionTile_Subtitle");
            }
        }

        /// <summary>
        /// A virtual getter that a subclass can override on its own.
        /// </summary>
        public virtual string CompleteActionUsing
        {
            get
            {
                return this.GetString("CompleteActionUsing");
            }
        }

        /// <summary>
        /// Completed and Failed are plain status words kept under separate keys.
        /// </summary>
        public virtual string Completed
        {
            get
            {
                return this.GetString("Completed");
            }
        }

        /// <summary>
        /// The four ConfirmationPopup keys form a set of button labels, but each is fetched
        /// independently and may fall back to a different culture.
        /// </summary>
        public virtual string ConfirmationPopup_Cancel
        {
            get
            {
                return this.GetString("ConfirmationPopup_Cancel");
            }
        }

        public virtual string ConfirmationPopup_No
        {
            get
            {
                return this.GetString("ConfirmationPopup_No");
            }
        }

        public virtual string ConfirmationPopup_OK
        {
            get
            {
                return this.GetString("ConfirmationPopup_OK");
            }
        }

        /// <summary>
        /// ConfirmationPopup_Yes is independent of PONR_Yes further down, even if the two translate
        /// alike.
        /// </summary>
        public virtual string ConfirmationPopup_Yes
        {
            get
            {
                return this.GetString("ConfirmationPopup_Yes");
            }
        }

        /// <summary>
        /// ConfirmEmailAddressWaterMark uses "WaterMark" in its key while the CopyPaste keys use
        /// "Watermark"; because matching is case-sensitive, each must be written exactly as stored.
        /// </summary>
        public virtual string ConfirmEmailAddressWaterMark
        {
            get
            {
                return this.GetString("ConfirmEmailAddressWaterMark");
            }
        }

        /// <summary>
        /// The ContentManager keys cover several screens but share the same lookup and culture
        /// rules as every other property.
        /// </summary>
        public virtual string ContentManager_AddCollection
        {
            get
            {
                return this.GetString("ContentManager_AddCollection");
            }
        }

        /// <summary>
        /// The AddContent and Title texts of the NoBooksInCourse empty state are two lookups, with
        /// no shared fallback.
        /// </summary>
        public virtual string ContentManager_EmptyState_NoBooksInCourse_AddContent
        {
            get
            {
                return this.GetString("ContentManager_EmptyState_NoBooksInCourse_AddContent");
            }
        }

        public virtual string ContentManager_EmptyState_NoBooksInCourse_Title
        {
            get
            {
                return this.GetString("ContentManager_EmptyState_NoBooksInCourse_Title");
            }
        }

        /// <summary>
        /// Line1, Line2 and Line2More are fetched separately and never joined here; any line layout
        /// is up to the caller.
        /// </summary>
        public virtual string ContentManager_EmptyState_NoCourses_Details_Line1
        {
            get
            {
                return this.GetString("ContentManager_EmptyState_NoCourses_Details_Line1");
            }
        }

        public virtual string ContentManager_EmptyState_NoCourses_Details_Line2
        {
            get
            {
                return this.GetString("ContentManager_EmptyState_NoCourses_Details_Line2");
            }
        }

        /// <summary>
        /// Line2More is its own key, not Line2 with a suffix added in code.
        /// </summary>
        public virtual string ContentManager_EmptyState_NoCourses_Details_Line2More
        {
            get
            {
                return this.GetString("ContentManager_EmptyState_NoCourses_Details_Line2More");
            }
        }

        public virtual string ContentManager_EmptyState_NoCourses_Title
        {
            get
            {
                return this.GetString("ContentManager_EmptyState_NoCourses_Title");
            }
        }

        /// <summary>
        /// Supplies the label only; nothing here imports a PDF.
        /// </summary>
        public virtual string ContentManager_Library_AddPDF
        {
            get
            {
                return this.GetString("ContentManager_Library_AddPDF");
            }
        }

        public virtual string ContentManager_MyCollections
        {
            get
            {
                return this.GetString("ContentManager_MyCollections");
            }
        }

        /// <summary>
        /// Returned as stored; no collection is renamed here.
        /// </summary>
        public virtual string ContentManager_OldSampleCollectionRenamed
        {
            get
            {
                return this.GetString("ContentManager_OldSampleCollectionRenamed");
            }
        }

        /// <summary>
        /// ContentManager_SampleCollection and SampleMaterials are distinct keys.
        /// </summary>
        public virtual string ContentManager_SampleCollection
        {
            get
            {
                return this.GetString("ContentManager_SampleCollection");
            }
        }

        public virtual string ContentMenu_AddToClass
        {
            get
            {
                return this.GetString("ContentMenu_AddToClass");
            }
        }

        /// <summary>
        /// Returned unformatted. Placeholders such as a class name in the resource text must be
        /// filled by the caller.
        /// </summary>
        public virtual string ContentMenu_AddToClassCompleted_NotificationContentFormat
        {
            get
            {
                return this.GetString("ContentMenu_AddToClassCompleted_NotificationContentFormat");
            }
        }

        /// <summary>
        /// The notification title and content format are separate keys, so a culture can supply one
        /// without the other.
        /// </summary>
        public virtual string ContentMenu_AddToClassCompleted_NotificationTitle
        {
            get
            {
                return this.GetString("ContentMenu_AddToClassCompleted_NotificationTitle");
            }
        }

        public virtual string ContentMenu_AddToCollection
        {
            get
            {
                return this.GetString("ContentMenu_AddToCollection");
            }
        }

        /// <summary>
        /// Same shape as the AddToClass notification keys, but under its own name, so the two can
        /// word things differently.
        /// </summary>
        public virtual string ContentMenu_AddToCollectionCompleted_NotificationContentFormat
        {
            get
            {
                return this.GetString("ContentMenu_AddToCollectionCompleted_NotificationContentFormat");
            }
        }

        public virtual string ContentMenu_AddToCollectionCompleted_NotificationTitle
        {
            get
            {
                return this.GetString("ContentMenu_AddToCollectionCompleted_NotificationTitle");
            }
        }

        /// <summary>
        /// The ContentMenu keys are menu labels read one at a time; none is built from another.
        /// </summary>
        public virtual string ContentMenu_DeleteCollection
        {
            get
            {
                return this.GetString("ContentMenu_DeleteCollection");
            }
        }

        public virtual string ContentMenu_Information
        {
            get
            {
                return this.GetString("ContentMenu_Information");
            }
        }

        public virtual string ContentMenu_MoveToClass
        {
            get
            {
                return this.GetString("ContentMenu_MoveToClass");
            }
        }

        public virtual string ContentMenu_MoveToCollection
        {
            get
            {
                return this.GetString("ContentMenu_MoveToCollection");
            }
        }

        /// <summary>
        /// ContentMenu_RemoveContent and MyLibrary_RemoveContent are separate keys.
        /// </summary>
        public virtual string ContentMenu_RemoveContent
        {
            get
            {
                return this.GetString("ContentMenu_RemoveContent");
            }
        }

        /// <summary>
        /// ContentMenu_Rename, ContentMenu_RenameCollection and Rename are three separate entries.
        /// </summary>
        public virtual string ContentMenu_Rename
        {
            get
            {
                return this.GetString("ContentMenu_Rename");
            }
        }

        public virtual string ContentMenu_RenameCollection
        {
            get
            {
                return this.GetString("ContentMenu_RenameCollection");
            }
        }

        public virtual string Contents
        {
            get
            {
                return this.GetString("Contents");
            }
        }

        /// <summary>
        /// The three ContextMenu keys for deleting or removing a book resolve independently.
        /// </summary>
        public virtual string ContextMenu_DeleteBookPermanently
        {
            get
            {
                return this.GetString("ContextMenu_DeleteBookPermanently");
            }
        }

        public virtual string ContextMenu_RemoveBookFromCollection
        {
            get
            {
                return this.GetString("ContextMenu_RemoveBookFromCollection");
            }
        }

        public virtual string ContextMenu_RemoveBookFromMyMaterials
        {
            get
            {
                return this.GetString("ContextMenu_RemoveBookFromMyMaterials");
            }
        }

        /// <summary>
        /// ContinueButton and ContinueUsingCurrentContent are unrelated lookups.
        /// </summary>
        public virtual string ContinueButton
        {
            get
            {
                return this.GetString("ContinueButton");
            }
        }

        public virtual string ContinueUsingCurrentContent
        {
            get
            {
                return this.GetString("ContinueUsingCurrentContent");
            }
        }

        /// <summary>
        /// The digits are part of the key text only; no percentage is computed or compared anywhere
        /// in this class.
        /// </summary>
        public virtual string CopyPaste_50PercentUsed_NotificationMessageFormat
        {
            get
            {
                return this.GetString("CopyPaste_50PercentUsed_NotificationMessageFormat");
            }
        }

        /// <summary>
        /// The title and message format for each threshold are paired only by name; each is a
        /// separate lookup.
        /// </summary>
        public virtual string CopyPaste_50PercentUsed_NotificationTitle
        {
            get
            {
                return this.GetString("CopyPaste_50PercentUsed_NotificationTitle");
            }
        }

        /// <summary>
        /// A different key from the 50 percent one, so each threshold can carry its own wording.
        /// </summary>
        public virtual string CopyPaste_70PercentUsed_NotificationMessageFormat
        {
            get
            {
                return this.GetString("CopyPaste_70PercentUsed_NotificationMessageFormat");
            }
        }

        public virtual string CopyPaste_70PercentUsed_NotificationTitle
        {
            get
            {
                return this.GetString("CopyPaste_70PercentUsed_NotificationTitle");
            }
        }

        /// <summary>
        /// Follows the same pattern as the other percentage keys; the caller decides which one to
        /// read.
        /// </summary>
        public virtual string CopyPaste_90PercentUsed_NotificationMessageFormat
        {
            get
            {
                return this.GetString("CopyPaste_90PercentUsed_NotificationMessageFormat");
            }
        }

        public virtual string CopyPaste_90PercentUsed_NotificationTitle
        {
            get
            {
                return this.GetString("CopyPaste_90PercentUsed_NotificationTitle");
            }
        }

        /// <summary>
        /// The highest of the CopyPaste percentage keys, looked up like the rest.
        /// </summary>
        public virtual string CopyPaste_95PercentUsed_NotificationMessageFormat
        {
            get
            {
                return this.GetString("CopyPaste_95PercentUsed_NotificationMessageFormat");
            }
        }

        public virtual string CopyPaste_95PercentUsed_NotificationTitle
        {
            get
            {
                return this.GetString("CopyPaste_95PercentUsed_NotificationTitle");
            }
        }

        /// <summary>
        /// Returned unformatted; the caller supplies any values the text expects.
        /// </summary>
        public virtual string CopyPaste_FirstMessageNotificationContentFormat
        {
            get
            {
                return this.GetString("CopyPaste_FirstMessageNotificationContentFormat");
            }
        }

        public virtual string CopyPaste_FirstMessageNotificationTitle
        {
            get
            {
                return this.GetString("CopyPaste_FirstMessageNotificationTitle");
            }
        }

        /// <summary>
        /// The LimitReached title and message are kept separate from the percentage keys, so none
        /// of them depends on another.
        /// </summary>
        public virtual string CopyPaste_LimitReached_NotificationMessageFormat
        {
            get
            {
                return this.GetString("CopyPaste_LimitReached_NotificationMessageFormat");
            }
        }

        public virtual string CopyPaste_LimitReached_NotificationTitle
        {
            get
            {
                return this.GetString("CopyPaste_LimitReached_NotificationTitle");
            }
        }

        /// <summary>
        /// Offline variants are distinct keys from the online ones above, so they can be reworded
        /// independently.
        /// </summary>
        public virtual string CopyPaste_OfflineCopyFirstMessageFormat
        {
            get
            {
                return this.GetString("CopyPaste_OfflineCopyFirstMessageFormat");
            }
        }

        public virtual string CopyPaste_OfflineCopyFirstTitle
        {
            get
            {
                return this.GetString("CopyPaste_OfflineCopyFirstTitle");
            }
        }

        /// <summary>
        /// Returned raw, with any placeholders left unfilled.
        /// </summary>
        public virtual string CopyPaste_OfflineQuotaReachedMessageFormat
        {
            get
            {
                return this.GetString("CopyPaste_OfflineQuotaReachedMessageFormat");
            }
        }

        public virtual string CopyPaste_OfflineQuotaReachedTitle
        {
            get
            {
                return this.GetString("CopyPaste_OfflineQuotaReachedTitle");
            }
        }

        /// <summary>
        /// PreviewModeCopyDisabled has its own title and message, separate from the Print
        /// equivalents further down.
        /// </summary>
        public virtual string CopyPaste_PreviewModeCopyDisabled_NotificationMessageFormat
        {
            get
            {
                return this.GetString("CopyPaste_PreviewModeCopyDisabled_NotificationMessageFormat");
            }
        }

        public virtual string CopyPaste_PreviewModeCopyDisabled_NotificationTitle
        {
            get
            {
                return this.GetString("CopyPaste_PreviewModeCopyDisabled_NotificationTitle");
            }
        }

        /// <summary>
        /// Separate from Print_PublisherDisallowed_*, so copy and print refusals can word things
        /// differently.
        /// </summary>
        public virtual string CopyPaste_PublisherDisallowedCopyContentFormat
        {
            get
            {
                return this.GetString("CopyPaste_PublisherDisallowedCopyContentFormat");
            }
        }

        public virtual string CopyPaste_PublisherDisallowedCopyTitle
        {
            get
            {
                return this.GetString("CopyPaste_PublisherDisallowedCopyTitle");
            }
        }

        /// <summary>
        /// Supplies only the fallback name text; whether a user is signed in is not checked here.
        /// </summary>
        public virtual string CopyPaste_UsernameToDisplayInWatermarkWhenNotSignedIn
        {
            get
            {
                return this.GetString("CopyPaste_UsernameToDisplayInWatermarkWhenNotSignedIn");
            }
        }

        /// <summary>
        /// CopyPaste_WatermarkFormat and CopyPaste_WatermarkUsernameFormat are two format strings,
        /// and neither is applied in this class.
        /// </summary>
        public virtual string CopyPaste_WatermarkFormat
        {
            get
            {
                return this.GetString("CopyPaste_WatermarkFormat");
            }
        }

        /// <summary>
        /// The value is handed back untouched; the username substitution it may expect happens
        /// elsewhere.
        /// </summary>
        public virtual string CopyPaste_WatermarkUsernameFormat
        {
            get
            {
                return this.GetString("CopyPaste_WatermarkUsernameFormat");
            }
        }

        /// <summary>
        /// CourseNameTitle and TermName are parallel labels under separate keys.
        /// </summary>
        public virtual string CourseNameTitle
        {
            get
            {
                return this.GetString("CourseNameTitle");
            }
        }

        /// <summary>
        /// CreateAnAccount, CreateAnAccountButtonLabel and CreateaNewAccountLabel are three
        /// separate keys.
        /// </summary>
        public virtual string CreateAnAccount
        {
            get
            {
                return this.GetString("CreateAnAccount");
            }
        }

        public virtual string CreateAnAccountButtonLabel
        {
            get
            {
                return this.GetString("CreateAnAccountButtonLabel");
            }
        }

        /// <summary>
        /// The lowercase "a" after "Create" is part of the key, and because matching is
        /// case-sensitive it must stay exactly as written.
        /// </summary>
        public virtual string CreateaNewAccountLabel
        {
            get
            {
                return this.GetString("CreateaNewAccountLabel");
            }
        }

        /// <summary>
        /// CreateANewSmartLink and SmartlinksPopupNewSmartLink are distinct keys.
        /// </summary>
        public virtual string CreateANewSmartLink
        {
            get
            {
                return this.GetString("CreateANewSmartLink");
            }
        }

        /// <summary>
        /// DefaultCourse and DefaultTerm only return text; no course or term is created here.
        /// </summary>
        public virtual string DefaultCourse
        {
            get
            {
                return this.GetString("DefaultCourse");
            }
        }

        public virtual string DefaultTerm
        {
            get
            {
                return this.GetString("DefaultTerm");
            }
        }

        /// <summary>
        /// Delete, DeleteButtonLabel and the other Delete keys are separate entries, so a button
        /// and a menu item can use different words.
        /// </summary>
        public virtual string Delete
        {
            get
            {
                return this.GetString("Delete");
            }
        }

        public virtual string DeleteButtonLabel
        {
            get
            {
                return this.GetString("DeleteButtonLabel");
            }
        }

        public virtual string DeleteCourseAppBarButtonLabel
        {
            get
            {
                return this.GetString("DeleteCourseAppBarButtonLabel");
            }
        }

        /// <summary>
        /// Each confirmation body and title pair (course, highlight, journal note, term) uses two
        /// lookups, and each half can fall back on its own.
        /// </summary>
        public virtual string DeleteCourseConfirmationBody
        {
            get
            {
                return this.GetString("DeleteCourseConfirmationBody");
            }
        }

        public virtual string DeleteCourseConfirmationTitle
        {
            get
            {
                return this.GetString("DeleteCourseConfirmationTitle");
            }
        }

        /// <summary>
        /// DeleteHighlight and RemoveHighlight are separate keys.
        /// </summary>
        public virtual string DeleteHighlight
        {
            get
            {
                return this.GetString("DeleteHighlight");
            }
        }

        public virtual string DeleteHighlightConfirmationBody
        {
            get
            {
                return this.GetString("DeleteHighlightConfirmationBody");
            }
        }

        public virtual string DeleteHighlightConfirmationTitle
        {
            get
            {
                return this.GetString("DeleteHighlightConfirmationTitle");
            }
        }

        /// <summary>
        /// DeleteJournalNote uses _Message and _Title suffixes while the course and term pairs use
        /// ConfirmationBody and ConfirmationTitle; each key must be used exactly as named.
        /// </summary>
        public virtual string DeleteJournalNote_Message
        {
            get
            {
                return this.GetString("DeleteJournalNote_Message");
            }
        }

        public virtual string DeleteJournalNote_Title
        {
            get
            {
                return this.GetString("DeleteJournalNote_Title");
            }
        }

        public virtual string DeleteTermConfirmationBody
        {
            get
            {
                return this.GetString("DeleteTermConfirmationBody");
            }
        }

        public virtual string DeleteTermConfirmationTitle
        {
            get
            {
                return this.GetString("DeleteTermConfirmationTitle");
            }
        }

        /// <summary>
        /// Done is a single word kept under its own key, independent of Ok and the Yes keys.
        /// </summary>
        public virtual string Done
        {
            get
            {
                return this.GetString("Done");
            }
        }

        /// <summary>
        /// The key is passed to the lookup exactly as written, odd letters included.
        /// </summary>
        public virtual string DontHaveAknoAccountLabel
        {
            get
            {
                return this.GetString("DontHaveAknoAccountLabel");
            }
        }

        /// <summary>
        /// DownloadBlocked, Downloading and WaitingToDownload are status texts read separately.
        /// </summary>
        public virtual string DownloadBlocked
        {
            get
            {
                return this.GetString("DownloadBlocked");
            }
        }

        public virtual string Downloading
        {
            get
            {
                return this.GetString("Downloading");
            }
        }

        /// <summary>
        /// DragAndDropBooks and DragbookToCreateCourseTitle differ in capitalization style; each
        /// literal must match its resource exactly.
        /// </summary>
        public virtual string DragAndDropBooks
        {
            get
            {
                return this.GetString("DragAndDropBooks");
            }
        }

        public virtual string DragbookToCreateCourseTitle
        {
            get
            {
                return this.GetString("DragbookToCreateCourseTitle");
            }
        }

        /// <summary>
        /// The Dropbox keys mix underscore and run-together styles; each is matched exactly as
        /// written.
        /// </summary>
        public virtual string Dropbox_Download_Message
        {
            get
            {
                return this.GetString("Dropbox_Download_Message");
            }
        }

        public virtual string Dropbox_Download_Title
        {
            get
            {
                return this.GetString("Dropbox_Download_Title");
            }
        }

        /// <summary>
        /// DropboxFailToDownload, DropboxFileDownloaded and DropboxFileExists are separate outcomes
        /// with separate texts.
        /// </summary>
        public virtual string DropboxFailToDownload
        {
            get
            {
                return this.GetString("DropboxFailToDownload");
            }
        }

        public virtual string DropboxFileDownloaded
        {
            get
            {
                return this.GetString("DropboxFileDownloaded");
            }
        }

        public virtual string DropboxFileExists
        {
            get
            {
                return this.GetString("DropboxFileExists");
            }
        }

        public virtual string DropboxTitle
        {
            get
            {
                return this.GetString("DropboxTitle");
            }
        }

        /// <summary>
        /// The key text, digits included, is passed unchanged to the lookup.
        /// </summary>
        public virtual string DT2ZDisabledMessage_Ok_Label
        {
            get
            {
                return this.GetString("DT2ZDisabledMessage_Ok_Label");
            }
        }

        /// <summary>
        /// The three DT2ZDisabledMessage keys are read independently, so a missing _Text does not
        /// affect _Title or _Ok_Label.
        /// </summary>
        public virtual string DT2ZDisabledMessage_Text
        {
            get
            {
                return this.GetString("DT2ZDisabledMessage_Text");
            }
        }

        public virtual string DT2ZDisabledMessage_Title
        {
            get
            {
                return this.GetString("DT2ZDisabledMessage_Title");
            }
        }

        /// <summary>
        /// Returned unformatted; no duration is computed or formatted here.
        /// </summary>
        public virtual string DurationFormat
        {
            get
            {
                return this.GetString("DurationFormat");
            }
        }

        /// <summary>
        /// EditPopup_Cancel and EditPopup_OK are separate from the ConfirmationPopup buttons.
        /// </summary>
        public virtual string EditPopup_Cancel
        {
            get
            {
                return this.GetString("EditPopup_Cancel");
            }
        }

        public virtual string EditPopup_OK
        {
            get
            {
                return this.GetString("EditPopup_OK");
            }
        }

        /// <summary>
        /// EmailHasBeenSent and Engage_EmailSentFormat are different keys; only the latter name
        /// suggests a format string, and neither is formatted here.
        /// </summary>
        public virtual string EmailHasBeenSent
        {
            get
            {
                return this.GetString("EmailHasBeenSent");
            }
        }

        /// <summary>
        /// Text only; no account lookup happens here.
        /// </summary>
        public virtual string EmailNotAssociatedToEvvezoAccount
        {
            get
            {
                return this.GetString("EmailNotAssociatedToEvvezoAccount");
            }
        }

        /// <summary>
        /// The four EmptyJournal keys are read independently and may fall back to different
        /// cultures.
        /// </summary>
        public virtual string EmptyJournalInfo
        {
            get
            {
                return this.GetString("EmptyJournalInfo");
            }
        }

        public virtual string EmptyJournalReturnToBookButtonText
        {
            get
            {
                return this.GetString("EmptyJournalReturnToBookButtonText");
            }
        }

        public virtual string EmptyJournalSubheading
        {
            get
            {
                return this.GetString("EmptyJournalSubheading");
            }
        }

        public virtual string EmptyJournalTryIt
        {
            get
            {
                return this.GetString("EmptyJournalTryIt");
            }
        }

        /// <summary>
        /// Engage and the Engage_* keys share no lookup logic beyond the common path; each reads
        /// its own entry.
        /// </summary>
        public virtual string Engage
        {
            get
            {
                return this.GetString("Engage");
            }
        }

        public virtual string Engage_AssignmentManager
        {
            get
            {
                return this.GetString("Engage_AssignmentManager");
            }
        }

        public virtual string Engage_AssignmentManagerDescription
        {
            get
            {
                return this.GetString("Engage_AssignmentManagerDescription");
            }
        }

        public virtual string Engage_Classwork
        {
            get
            {
                return this.GetString("Engage_Classwork");
            }
        }

        /// <summary>
        /// Returned raw; any address or name placeholder is filled by the caller.
        /// </summary>
        public virtual string Engage_EmailSentFormat
        {
            get
            {
                return this.GetString("Engage_EmailSentFormat");
            }
        }

        /// <summary>
        /// Engage_GroupCreated and Engage_GroupCreatedMessage are a title-and-body pair by naming
        /// only.
        /// </summary>
        public virtual string Engage_GroupCreated
        {
            get
            {
                return this.GetString("Engage_GroupCreated");
            }
        }

        public virtual string Engage_GroupCreatedMessage
        {
            get
            {
                return this.GetString("Engage_GroupCreatedMessage");
            }
        }

        /// <summary>
        /// Engage_GroupJoined and Engage_GroupJoinedMessage resolve separately, like the Created
        /// pair.
        /// </summary>
        public virtual string Engage_GroupJoined
        {
            get
            {
                return this.GetString("Engage_GroupJoined");
            }
        }

        public virtual string Engage_GroupJoinedMessage
        {
            get
            {
                return this.GetString("Engage_GroupJoinedMessage");
            }
        }

        public virtual string Engage_Homework
        {
            get
            {
                return this.GetString("Engage_Homework");
            }
        }

        public virtual string Engage_InstructorTools
        {
            get
            {
                return this.GetString("Engage_InstructorTools");
            }
        }

        public virtual string Engage_LiveClass
        {
            get
            {
                return this.GetString("Engage_LiveClass");
            }
        }

        public virtual string Engage_LiveClassSession
        {
            get
            {
                return this.GetString("Engage_LiveClassSession");
            }
        }

        /// <summary>
        /// Description keys sit beside their short labels but are separate entries.
        /// </summary>
        public virtual string Engage_LiveClassSessionDescription
        {
            get
            {
                return this.GetString("Engage_LiveClassSessionDescription");
            }
        }

        public virtual string Engage_MyAssignments
        {
            get
            {
                return this.GetString("Engage_MyAssignments");
            }
        }

        public virtual string Engage_ResponseDescription
        {
            get
            {
                return this.GetString("Engage_ResponseDescription");
            }
        }

        public virtual string Engage_StudentAssignments
        {
            get
            {
                return this.GetString("Engage_StudentAssignments");
            }
        }

        public virtual string Engage_StudentAssignmentsDescription
        {
            get
            {
                return this.GetString("Engage_StudentAssignmentsDescription");
            }
        }

        /// <summary>
        /// EngageJoinGroup_AlreadyJoined message and title are two lookups.
        /// </summary>
        public virtual string EngageJoinGroup_AlreadyJoinedMessage
        {
            get
            {
                return this.GetString("EngageJoinGroup_AlreadyJoinedMessage");
            }
        }

        public virtual string EngageJoinGroup_AlreadyJoinedTitle
        {
            get
            {
                return this.GetString("EngageJoinGroup_AlreadyJoinedTitle");
            }
        }

        /// <summary>
        /// A single error text with no title counterpart in this class.
        /// </summary>
        public virtual string EngagePhoneSave_Error
        {
            get
            {
                return this.GetString("EngagePhoneSave_Error");
            }
        }

        /// <summary>
        /// EnterpriseExpiredContent, EnterpriseExpiredOk, EnterpriseExpiredTitle and
        /// EnterpriseLicenseExpired are four distinct keys.
        /// </summary>
        public virtual string EnterpriseExpiredContent
        {
            get
            {
                return this.GetString("EnterpriseExpiredContent");
            }
        }

        public virtual string EnterpriseExpiredOk
        {
            get
            {
                return this.GetString("EnterpriseExpiredOk");
            }
        }

        public virtual string EnterpriseExpiredTitle
        {
            get
            {
                return this.GetString("EnterpriseExpiredTitle");
            }
        }

        public virtual string EnterpriseLicenseExpired
        {
            get
            {
                return this.GetString("EnterpriseLicenseExpired");
            }
        }

        /// <summary>
        /// Text only; no email validation happens here.
        /// </summary>
        public virtual string EnterValidEmail
        {
            get
            {
                return this.GetString("EnterValidEmail");
            }
        }

        /// <summary>
        /// The EPUB and Epub prefixes in these keys differ in case, and because matching is
        /// case-sensitive each must stay exactly as written.
        /// </summary>
        public virtual string EPUBFontSettingsTextSize
        {
            get
            {
                return this.GetString("EPUBFontSettingsTextSize");
            }
        }

        public virtual string EPUBJumpToPlaceholderText
        {
            get
            {
                return this.GetString("EPUBJumpToPlaceholderText");
            }
        }

        /// <summary>
        /// EPUBLocationFormat, EPUBSliderLocationFormat and EPUBSliderPercentageFormat are returned
        /// unformatted.
        /// </summary>
        public virtual string EPUBLocationFormat
        {
            get
            {
                return this.GetString("EPUBLocationFormat");
            }
        }

        public virtual string EPUBSliderLocationFormat
        {
            get
            {
                return this.GetString("EPUBSliderLocationFormat");
            }
        }

        public virtual string EPUBSliderPercentageFormat
        {
            get
            {
                return this.GetString("EPUBSliderPercentageFormat");
            }
        }

        /// <summary>
        /// Uses "Epub" rather than "EPUB", unlike its neighbours; the literal has to match the
        /// stored key exactly.
        /// </summary>
        public virtual string EpubStartReadAloud
        {
            get
            {
                return this.GetString("EpubStartReadAloud");
            }
        }

        public virtual string EpubStopReadAloud
        {
            get
            {
                return this.GetString("EpubStopReadAloud");
            }
        }

        /// <summary>
        /// The double and single spread texts are a pair only by naming; each is a separate lookup.
        /// </summary>
        public virtual string EPUBSyntheticSpreadDoubleText
        {
            get
            {
                return this.GetString("EPUBSyntheticSpreadDoubleText");
            }
        }

        public virtual string EPUBSyntheticSpreadSingleText
        {
            get
            {
                return this.GetString("EPUBSyntheticSpreadSingleText");
            }
        }

        /// <summary>
        /// Returned raw, with placeholders left for the caller.
        /// </summary>
        public virtual string EPUBTocLocationInformationFormat
        {
            get
            {
                return this.GetString("EPUBTocLocationInformationFormat");
            }
        }

        /// <summary>
        /// Error is a single generic word, separate from the more specific ErrorMessage_ and
        /// ErrorTitle_ keys.
        /// </summary>
        public virtual string Error
        {
            get
            {
                return this.GetString("Error");
            }
        }

        /// <summary>
        /// The header and message for RoleAlreadySelected are read independently.
        /// </summary>
        public virtual string Error_RoleAlreadySelected_Header
        {
            get
            {
                return this.GetString("Error_RoleAlreadySelected_Header");
            }
        }

        public virtual string Error_RoleAlreadySelected_Message
        {
            get
            {
                return this.GetString("Error_RoleAlreadySelected_Message");
            }
        }

        /// <summary>
        /// ErrorMessage_* and ErrorTitle_* keys are paired by suffix only; for example
        /// ErrorTitle_DownloadError and ErrorMessage_DownloadError are two lookups.
        /// </summary>
        public virtual string ErrorMessage_DownloadError
        {
            get
            {
                return this.GetString("ErrorMessage_DownloadError");
            }
        }

        public virtual string ErrorMessage_InternetRequired
        {
            get
            {
                return this.GetString("ErrorMessage_InternetRequired");
            }
        }

        public virtual string ErrorMessage_SomethingIsUp
        {
            get
            {
                return this.GetString("ErrorMessage_SomethingIsUp");
            }
        }

        public virtual string ErrorMessage_TrySignInAgain
        {
            get
            {
                return this.GetString("ErrorMessage_TrySignInAgain");
            }
        }

        public virtual string ErrorTitle_DownloadError
        {
            get
            {
                return this.GetString("ErrorTitle_DownloadError");
            }
        }

        /// <summary>
        /// The key is matched exactly as written.
        /// </summary>
        public virtual string ErrorTitle_Huston
        {
            get
            {
                return this.GetString("ErrorTitle_Huston");
            }
        }

        public virtual string ErrorTitle_InternetRequired
        {
            get
            {
                return this.GetString("ErrorTitle_InternetRequired");
            }
        }

        public virtual string ErrorTitle_RegisterUser
        {
            get
            {
                return this.GetString("ErrorTitle_RegisterUser");
            }
        }

        public virtual string ErrorTitle_SignInFailed
        {
            get
            {
                return this.GetString("ErrorTitle_SignInFailed");
            }
        }

        /// <summary>
        /// ErrorWhilePlayingMedia, its _Title variant and ErrorWhilePlayingMediaFromCdn are three
        /// separate keys.
        /// </summary>
        public virtual string ErrorWhilePlayingMedia
        {
            get
            {
                return this.GetString("ErrorWhilePlayingMedia");
            }
        }

        public virtual string ErrorWhilePlayingMedia_Title
        {
            get
            {
                return this.GetString("ErrorWhilePlayingMedia_Title");
            }
        }

        public virtual string ErrorWhilePlayingMediaFromCdn
        {
            get
            {
                return this.GetString("ErrorWhilePlayingMediaFromCdn");
            }
        }

        /// <summary>
        /// Eula and SignIn_Agreement4_EULA differ in case, so they are two different keys under
        /// case-sensitive matching.
        /// </summary>
        public virtual string Eula
        {
            get
            {
                return this.GetString("Eula");
            }
        }

        public virtual string ExploreSmartSearchResults
        {
            get
            {
                return this.GetString("ExploreSmartSearchResults");
            }
        }

        /// <summary>
        /// External_Link and Smartlinks_ExternalLink are separate keys, as are Internal_Link and
        /// Link.
        /// </summary>
        public virtual string External_Link
        {
            get
            {
                return this.GetString("External_Link");
            }
        }

        public virtual string Failed
        {
            get
            {
                return this.GetString("Failed");
            }
        }

        /// <summary>
        /// Female and Male are separate lookups, independent of YourGender.
        /// </summary>
        public virtual string Female
        {
            get
            {
                return this.GetString("Female");
            }
        }

        /// <summary>
        /// The Flashcards_ prefix differs in case from FlashCardsPage_ and
        /// FlashCardsAppBarButtonLabel; each literal has to match its resource exactly.
        /// </summary>
        public virtual string Flashcards_Customize_HiddenCount
        {
            get
            {
                return this.GetString("Flashcards_Customize_HiddenCount");
            }
        }

        public virtual string Flashcards_Customize_InformationText
        {
            get
            {
                return this.GetString("Flashcards_Customize_InformationText");
            }
        }

        public virtual string Flashcards_Customize_PageTitle
        {
            get
            {
                return this.GetString("Flashcards_Customize_PageTitle");
            }
        }

        public virtual string Flashcards_Customize_RemainingCount
        {
            get
            {
                return this.GetString("Flashcards_Customize_RemainingCount");
            }
        }

        /// <summary>
        /// The key is passed exactly as written, odd letters included.
        /// </summary>
        public virtual string Flashcards_Customize_ToogleDeckVisibility
        {
            get
            {
                return this.GetString("Flashcards_Customize_ToogleDeckVisibility");
            }
        }

        /// <summary>
        /// Uses "FlashCards" with a capital C, unlike the Flashcards_Customize keys above.
        /// </summary>
        public virtual string FlashCardsAppBarButtonLabel
        {
            get
            {
                return this.GetString("FlashCardsAppBarButtonLabel");
            }
        }

        public virtual string FlashCardsPage_Actions_HideCard
        {
            get
            {
                return this.GetString("FlashCardsPage_Actions_HideCard");
            }
        }

        /// <summary>
        /// The ResetDeck command, confirm text, message and title are four lookups; a dialog built
        /// from them may mix cultures if some keys fall back.
        /// </summary>
        public virtual string FlashCardsPage_Actions_ResetDeckCommand
        {
            get
            {
                return this.GetString("FlashCardsPage_Actions_ResetDeckCommand");
            }
        }

        public virtual string FlashCardsPage_Actions_ResetDeckConfirmText
        {
            get
            {
                return this.GetString("FlashCardsPage_Actions_ResetDeckConfirmText");
            }
        }

        public virtual string FlashCardsPage_Actions_ResetDeckMessage
        {
            get
            {
                return this.GetString("FlashCardsPage_Actions_ResetDeckMessage");
            }
        }

        public virtual string FlashCardsPage_Actions_ResetDeckTitle
        {
            get
            {
                return this.GetString("FlashCardsPage_Actions_ResetDeckTitle");
            }
        }

        /// <summary>
        /// The ShufleDeck keys are matched exactly as written.
        /// </summary>
        public virtual string FlashCardsPage_Actions_ShufleDeckConfirmText
        {
            get
            {
                return this.GetString("FlashCardsPage_Actions_ShufleDeckConfirmText");
            }
        }

        public virtual string FlashCardsPage_Actions_ShufleDeckMessage
        {
            get
            {
                return this.GetString("FlashCardsPage_Actions_ShufleDeckMessage");
            }
        }

        public virtual string FlashCardsPage_Actions_ShufleDeckTitle
        {
            get
            {
                return this.GetString("FlashCardsPage_Actions_ShufleDeckTitle");
            }
        }

        public virtual string FlashCardsPage_Actions_Undo
        {
            get
            {
                return this.GetString("FlashCardsPage_Actions_Undo");
            }
        }

        /// <summary>
        /// FlashCardsPage_ChapterCompleted and FlashCardsPage_Chapters_AllCompleted are separate
        /// keys despite their similar names.
        /// </summary>
        public virtual string FlashCardsPage_ChapterCompleted
        {
            get
            {
                return this.GetString("FlashCardsPage_ChapterCompleted");
            }
        }

        public virtual string FlashCardsPage_Chapters_AllCompleted
        {
            get
            {
                return this.GetString("FlashCardsPage_Chapters_AllCompleted");
            }
        }

        public virtual string FlashCardsPage_Chapters_AllCompletedCongrats
        {
            get
            {
                return this.GetString("FlashCardsPage_Chapters_AllCompletedCongrats");
            }
        }

        public virtual string FlashCardsPage_Chapters_AllCompletedInfo
        {
            get
            {
                return this.GetString("FlashCardsPage_Chapters_AllCompletedInfo");
            }
        }

        public virtual string FlashCardsPage_Chapters_NoKnown
        {
            get
            {
                return this.GetString("FlashCardsPage_Chapters_NoKnown");
            }
        }

        public virtual string FlashCardsPage_Chapters_None
        {
            get
            {
                return this.GetString("FlashCardsPage_Chapters_None");
            }
        }

        public virtual string FlashCardsPage_Chapters_NoRemaining
        {
            get
            {
                return this.GetString("FlashCardsPage_Chapters_NoRemaining");
            }
        }

        /// <summary>
        /// Returned unformatted; nothing here counts cards or chapters.
        /// </summary>
        public virtual string FlashCardsPage_Chapters_ProgressStatus
        {
            get
            {
                return this.GetString("FlashCardsPage_Chapters_ProgressStatus");
            }
        }

        public virtual string FlashCardsPage_Chapters_Remaining
        {
            get
            {
                return this.GetString("FlashCardsPage_Chapters_Remaining");
            }
        }

        public virtual string FlashCardsPage_Chapters_Title
        {
            get
            {
                return this.GetString("FlashCardsPage_Chapters_Title");
            }
        }

        public virtual string FlashCardsPage_DefinitionButton
        {
            get
            {
                return this.GetString("FlashCardsPage_DefinitionButton");
            }
        }

        public virtual string FlashCardsPage_EmptyStateChapter
        {
            get
            {
                return this.GetString("FlashCardsPage_EmptyStateChapter");
            }
        }

        public virtual string FlashCardsPage_EmptyStateKnownCards
        {
            get
            {
                return this.GetString("FlashCardsPage_EmptyStateKnownCards");
            }
        }

        public virtual string FlashCardsPage_GoToNextChapter
        {
            get
            {
                return this.GetString("FlashCardsPage_GoToNextChapter");
            }
        }

        public virtual string FlashCardsPage_HideKnownCardsButton
        {
            get
            {
                return this.GetString("FlashCardsPage_HideKnownCardsButton");
            }
        }

        /// <summary>
        /// Text only; no card count is computed here.
        /// </summary>
        public virtual string FlashCardsPage_KnownCardsCount
        {
            get
            {
                return this.GetString("FlashCardsPage_KnownCardsCount");
            }
        }

        /// <summary>
        /// The three Rate keys are fixed labels; nothing here maps them to scores.
        /// </summary>
        public virtual string FlashCardsPage_RateNotWell
        {
            get
            {
                return this.GetString("FlashCardsPage_RateNotWell");
            }
        }

        public virtual string FlashCardsPage_RateSomewhat
        {
            get
            {
                return this.GetString("FlashCardsPage_RateSomewhat");
            }
        }

        public virtual string FlashCardsPage_RateVeryWell
        {
            get
            {
                return this.GetString("FlashCardsPage_RateVeryWell");
            }
        }

        public virtual string FlashCardsPage_RatingQuestion
        {
            get
            {
                return this.GetString("FlashCardsPage_RatingQuestion");
            }
        }

        public virtual string FlashCardsPage_RemainingCardsCompleted
        {
            get
            {
                return this.GetString("FlashCardsPage_RemainingCardsCompleted");
            }
        }

        public virtual string FlashCardsPage_ShowKnownCardsButton
        {
            get
            {
                return this.GetString("FlashCardsPage_ShowKnownCardsButton");
            }
        }

        public virtual string FlashCardsPage_SkipCard
        {
            get
            {
                return this.GetString("FlashCardsPage_SkipCard");
            }
        }

        public virtual string FlashCardsPage_StartOver
        {
            get
            {
                return this.GetString("FlashCardsPage_StartOver");
            }
        }

        public virtual string FlashCardsPage_TermButton
        {
            get
            {
                return this.GetString("FlashCardsPage_TermButton");
            }
        }

        /// <summary>
        /// Force_Upgrade and Force_Upgrade_More are separate from ForceUpdateContent and
        /// ForceUpdateTitle.
        /// </summary>
        public virtual string Force_Upgrade
        {
            get
            {
                return this.GetString("Force_Upgrade");
            }
        }

        public virtual string Force_Upgrade_More
        {
            get
            {
                return this.GetString("Force_Upgrade_More");
            }
        }

        public virtual string ForceUpdateContent
        {
            get
            {
                return this.GetString("ForceUpdateContent");
            }
        }

        public virtual string ForceUpdateTitle
        {
            get
            {
                return this.GetString("ForceUpdateTitle");
            }
        }

        public virtual string ForgotYourPasswordLabel
        {
            get
            {
                return this.GetString("ForgotYourPasswordLabel");
            }
        }

        /// <summary>
        /// Returned as a plain string; nothing here builds or validates a URL.
        /// </summary>
        public virtual string FormatUrlWithHTTP
        {
            get
            {
                return this.GetString("FormatUrlWithHTTP");
            }
        }

        /// <summary>
        /// The FS keys are separate from the Search_InHighlights_ and Search_MediaType_ keys, so
        /// similar filter labels can be worded differently in the two places.
        /// </summary>
        public virtual string FSAll
        {
            get
            {
                return this.GetString("FSAll");
            }
        }

        public virtual string FSAllHighlightsAndNotes
        {
            get
            {
                return this.GetString("FSAllHighlightsAndNotes");
            }
        }

        public virtual string FSAllMyStuff
        {
            get
            {
                return this.GetString("FSAllMyStuff");
            }
        }

        public virtual string FSApply
        {
            get
            {
                return this.GetString("FSApply");
            }
        }

        public virtual string FSAudio
        {
            get
            {
                return this.GetString("FSAudio");
            }
        }

        public virtual string FSBlueHighlightsAndNotes
        {
            get
            {
                return this.GetString("FSBlueHighlightsAndNotes");
            }
        }

        public virtual string FSBook
        {
            get
            {
                return this.GetString("FSBook");
            }
        }

        public virtual string FSCourse
        {
            get
            {
                return this.GetString("FSCourse");
            }
        }

        public virtual string FSDocumentType
        {
            get
            {
                return this.GetString("FSDocumentType");
            }
        }

        /// <summary>
        /// FSDocumentType and FSDocumentTypeAll are two entries, as are FSMediaType and
        /// FSMediaTypeAll.
        /// </summary>
        public virtual string FSDocumentTypeAll
        {
            get
            {
                return this.GetString("FSDocumentTypeAll");
            }
        }

        public virtual string FSFigure
        {
            get
            {
                return this.GetString("FSFigure");
            }
        }

        public virtual string FSGreenHighlightsAndNotes
        {
            get
            {
                return this.GetString("FSGreenHighlightsAndNotes");
            }
        }

        public virtual string FSHighlightsAndNotes
        {
            get
            {
                return this.GetString("FSHighlightsAndNotes");
            }
        }

        /// <summary>
        /// A separate key from FSHighlightsAndNotes; the trailing digit only makes the name
        /// different.
        /// </summary>
        public virtual string FSHighlightsAndNotes2
        {
            get
            {
                return this.GetString("FSHighlightsAndNotes2");
            }
        }

        public virtual string FSImported
        {
            get
            {
                return this.GetString("FSImported");
            }
        }

        public virtual string FSJournal
        {
            get
            {
                return this.GetString("FSJournal");
            }
        }

        public virtual string FSMediaType
        {
            get
            {
                return this.GetString("FSMediaType");
            }
        }

        public virtual string FSMediaTypeAll
        {
            get
            {
                return this.GetString("FSMediaTypeAll");
            }
        }

        public virtual string FSMine
        {
            get
            {
                return this.GetString("FSMine");
            }
        }

        public virtual string FSNone
        {
            get
            {
                return this.GetString("FSNone");
            }
        }

        public virtual string FSPinkHighlightsAndNotes
        {
            get
            {
                return this.GetString("FSPinkHighlightsAndNotes");
            }
        }

        /// <summary>
        /// FSPurpleNotes has no "Highlights" in its name, unlike the other colour keys, and is
        /// looked up exactly as written.
        /// </summary>
        public virtual string FSPurpleNotes
        {
            get
            {
                return this.GetString("FSPurpleNotes");
            }
        }

        public virtual string FSRedHighlightsAndNotes
        {
            get
            {
                return this.GetString("FSRedHighlightsAndNotes");
            }
        }

        public virtual string FSReference
        {
            get
            {
                return this.GetString("FSReference");
            }
        }

        public virtual string FSSearchWithin
        {
            get
            {
                return this.GetString("FSSearchWithin");
            }
        }

        /// <summary>
        /// Like FSHighlightsAndNotes2, the digit only distinguishes this key from FSSearchWithin.
        /// </summary>
        public virtual string FSSearchWithin2
        {
            get
            {
                return this.GetString("FSSearchWithin2");
            }
        }

        public virtual string FSSelectBookCourseTermAsAppropriate
        {
            get
            {
                return this.GetString("FSSelectBookCourseTermAsAppropriate");
            }
        }

        public virtual string FSSynonymSearch
        {
            get
            {
                return this.GetString("FSSynonymSearch");
            }
        }

        public virtual string FSTable
        {
            get
            {
                return this.GetString("FSTable");
            }
        }

        public virtual string FSTerm
        {
            get
            {
                return this.GetString("FSTerm");
            }
        }

        public virtual string FSText
        {
            get
            {
                return this.GetString("FSText");
            }
        }

        public virtual string FSTextbook
        {
            get
            {
                return this.GetString("FSTextbook");
            }
        }

        public virtual string FSVideo
        {
            get
            {
                return this.GetString("FSVideo");
            }
        }

        public virtual string FSYellowHighlightsAndNotes
        {
            get
            {
                return this.GetString("FSYellowHighlightsAndNotes");
            }
        }

        /// <summary>
        /// A single label with no related keys in this class.
        /// </summary>
        public virtual string Fullscreen
        {
            get
            {
                return this.GetString("Fullscreen");
            }
        }

        /// <summary>
        /// Generic_Close and Generic_Remove are separate from ToastNotification_Close_all and
        /// ContentMenu_RemoveContent.
        /// </summary>
        public virtual string Generic_Close
        {
            get
            {
                return this.GetString("Generic_Close");
            }
        }

        public virtual string Generic_Remove
        {
            get
            {
                return this.GetString("Generic_Remove");
            }
        }

        /// <summary>
        /// Passed to the lookup exactly as written.
        /// </summary>
        public virtual string Glss
        {
            get
            {
                return this.GetString("Glss");
            }
        }

        public virtual string GoToPageButton
        {
            get
            {
                return this.GetString("GoToPageButton");
            }
        }

        /// <summary>
        /// Text only; no group code is checked here.
        /// </summary>
        public virtual string GroupCode
        {
            get
            {
                return this.GetString("GroupCode");
            }
        }

        public virtual string Help
        {
            get
            {
                return this.GetString("Help");
            }
        }

        public virtual string Highlight
        {
            get
            {
                return this.GetString("Highlight");
            }
        }

        /// <summary>
        /// HighlightColor and Reader_HighlightMenu_Color are distinct keys.
        /// </summary>
        public virtual string HighlightColor
        {
            get
            {
                return this.GetString("HighlightColor");
            }
        }

        /// <summary>
        /// The HighlightContextMenu keys mix an underscore form and run-together forms; each must
        /// match its stored name exactly.
        /// </summary>
        public virtual string HighlightContextMenu_CopyHighlight
        {
            get
            {
                return this.GetString("HighlightContextMenu_CopyHighlight");
            }
        }

        public virtual string HighlightContextMenuAddStickyNoteButton
        {
            get
            {
                return this.GetString("HighlightContextMenuAddStickyNoteButton");
            }
        }

        public virtual string HighlightContextMenuDefineTermButton
        {
            get
            {
                return this.GetString("HighlightContextMenuDefineTermButton");
            }
        }

        public virtual string HighlightContextMenuSearchBookButton
        {
            get
            {
                return this.GetString("HighlightContextMenuSearchBookButton");
            }
        }

        public virtual string HighlightContextMenuSearchButton
        {
            get
            {
                return this.GetString("HighlightContextMenuSearchButton");
            }
        }

        public virtual string HighlightContextMenuShowStickyNoteButton
        {
            get
            {
                return this.GetString("HighlightContextMenuShowStickyNoteButton");
            }
        }

        public virtual string HighlightImage
        {
            get
            {
                return this.GetString("HighlightImage");
            }
        }

        public virtual string Highlights
        {
            get
            {
                return this.GetString("Highlights");
            }
        }

        /// <summary>
        /// Differs in case from FSHighlightsAndNotes, which makes it a different key under
        /// case-sensitive matching.
        /// </summary>
        public virtual string Highlightsandnotes
        {
            get
            {
                return this.GetString("Highlightsandnotes");
            }
        }

        /// <summary>
        /// The five HighlightType keys are independent labels; nothing here maps them to highlight
        /// values.
        /// </summary>
        public virtual string HighlightTypeDefinition
        {
            get
            {
                return this.GetString("HighlightTypeDefinition");
            }
        }

        public virtual string HighlightTypeForAssignment
        {
            get
            {
                return this.GetString("HighlightTypeForAssignment");
            }
        }

        public virtual string HighlightTypeImportant
        {
            get
            {
                return this.GetString("HighlightTypeImportant");
            }
        }

        public virtual string HighlightTypeKeyReference
        {
            get
            {
                return this.GetString("HighlightTypeKeyReference");
            }
        }

        public virtual string HighlightTypeNeedsClarification
        {
            get
            {
                return this.GetString("HighlightTypeNeedsClarification");
            }
        }

        /// <summary>
        /// HomePage_ keys and HomePageAllClasses or HomePageRecentClasses differ in whether an
        /// underscore follows "HomePage"; each literal is used as written.
        /// </summary>
        public virtual string HomePage_Connecting
        {
            get
            {
                return this.GetString("HomePage_Connecting");
            }
        }

        public virtual string HomePage_MyClasses
        {
            get
            {
                return this.GetString("HomePage_MyClasses");
            }
        }

        /// <summary>
        /// HomePage_MyClasses_NoCount is its own key, not HomePage_MyClasses with a count removed
        /// in code.
        /// </summary>
        public virtual string HomePage_MyClasses_NoCount
        {
            get
            {
                return this.GetString("HomePage_MyClasses_NoCount");
            }
        }

        public virtual string HomePage_MyCollections
        {
            get
            {
                return this.GetString("HomePage_MyCollections");
            }
        }

        public virtual string HomePage_NoClassesAvailableBody
        {
            get
            {
                return this.GetString("HomePage_NoClassesAvailableBody");
            }
        }

        public virtual string HomePage_NoClassesAvailableTitle
        {
            get
            {
                return this.GetString("HomePage_NoClassesAvailableTitle");
            }
        }

        /// <summary>
        /// ShowAll and ShowLess are two lookups; toggling between them is the caller's job.
        /// </summary>
        public virtual string HomePage_ShowAll
        {
            get
            {
                return this.GetString("HomePage_ShowAll");
            }
        }

        public virtual string HomePage_ShowLess
        {
            get
            {
                return this.GetString("HomePage_ShowLess");
            }
        }

        public virtual string HomePageAllClasses
        {
            get
            {
                return this.GetString("HomePageAllClasses");
            }
        }

        public virtual string HomePageRecentClasses
        {
            get
            {
                return this.GetString("HomePageRecentClasses");
            }
        }

        /// <summary>
        /// The lowercase suffix is part of the key and has to match exactly.
        /// </summary>
        public virtual string Houston_msg
        {
            get
            {
                return this.GetString("Houston_msg");
            }
        }

        public virtual string HtmlLinksWindow_GoBack
        {
            get
            {
                return this.GetString("HtmlLinksWindow_GoBack");
            }
        }

        /// <summary>
        /// The header and subheader are separate keys.
        /// </summary>
        public virtual string HubPage_EvvezoMe_Header
        {
            get
            {
                return this.GetString("HubPage_EvvezoMe_Header");
            }
        }

        public virtual string HubPage_EvvezoMe_Subheader
        {
            get
            {
                return this.GetString("HubPage_EvvezoMe_Subheader");
            }
        }

        /// <summary>
        /// Iagreetothe, SignIn_Agreement1_IAgreeToThe and TermsofUse_AfterIAgreeToThe are three
        /// different keys with different capitalization.
        /// </summary>
        public virtual string Iagreetothe
        {
            get
            {
                return this.GetString("Iagreetothe");
            }
        }

        /// <summary>
        /// The ImportPdf message keys are fetched separately, so a title and a body shown together
        /// may come from different cultures.
        /// </summary>
        public virtual string ImportPdfAlreadyImportedMessageBody
        {
            get
            {
                return this.GetString("ImportPdfAlreadyImportedMessageBody");
            }
        }

        public virtual string ImportPdfAppBarButtonLabel
        {
            get
            {
                return this.GetString("ImportPdfAppBarButtonLabel");
            }
        }

        /// <summary>
        /// The key is matched exactly as written.
        /// </summary>
        public virtual string ImportPdfBookTitelCannotBeEmptyMessageBody
        {
            get
            {
                return this.GetString("ImportPdfBookTitelCannotBeEmptyMessageBody");
            }
        }

        public virtual string ImportPdfCannotUnsnapApp
        {
            get
            {
                return this.GetString("ImportPdfCannotUnsnapApp");
            }
        }

        public virtual string ImportPdfImportCompletedMessageBody
        {
            get
            {
                return this.GetString("ImportPdfImportCompletedMessageBody");
            }
        }

        public virtual string ImportPdfImportFailedMessageBody
        {
            get
            {
                return this.GetString("ImportPdfImportFailedMessageBody");
            }
        }

        public virtual string ImportPdfImportFailedMessageTitle
        {
            get
            {
                return this.GetString("ImportPdfImportFailedMessageTitle");
            }
        }

        public virtual string ImportPdfImportMessageTitle
        {
            get
            {
                return this.GetString("ImportPdfImportMessageTitle");
            }
        }

        public virtual string ImportUserPdfCancel
        {
            get
            {
                return this.GetString("ImportUserPdfCancel");
            }
        }

        /// <summary>
        /// Returned raw; whatever filter syntax a file dialog expects must already be in the
        /// resource text.
        /// </summary>
        public virtual string ImportUserPdfFileDialogFilter
        {
            get
            {
                return this.GetString("ImportUserPdfFileDialogFilter");
            }
        }

        public virtual string ImportUserPdfOk
        {
            get
            {
                return this.GetString("ImportUserPdfOk");
            }
        }

        public virtual string Index
        {
            get
            {
                return this.GetString("Index");
            }
        }

        /// <summary>
        /// The four InformationContextMenu keys are labels only; no book metadata is read here.
        /// </summary>
        public virtual string InformationContextMenu_Authors
        {
            get
            {
                return this.GetString("InformationContextMenu_Authors");
            }
        }

        public virtual string InformationContextMenu_ISBN
        {
            get
            {
                return this.GetString("InformationContextMenu_ISBN");
            }
        }

        public virtual string InformationContextMenu_Publisher
        {
            get
            {
                return this.GetString("InformationContextMenu_Publisher");
            }
        }

        public virtual string InformationContextMenu_Title
        {
            get
            {
                return this.GetString("InformationContextMenu_Title");
            }
        }

        /// <summary>
        /// The key is all lowercase, and because matching is case-sensitive a resource named with a
        /// capital first letter would not be found; student and other follow the same pattern.
        /// </summary>
        public virtual string instructor
        {
            get
            {
                return this.GetString("instructor");
            }
        }

        public virtual string Internal_Link
        {
            get
            {
                return this.GetString("Internal_Link");
            }
        }

        public virtual string Introduction
        {
            get
            {
                return this.GetString("Introduction");
            }
        }

        /// <summary>
        /// JapanChou, JapanKaku and JapanYou are looked up exactly as written, each on its own.
        /// </summary>
        public virtual string JapanChou
        {
            get
            {
                return this.GetString("JapanChou");
            }
        }

        public virtual string JapanKaku
        {
            get
            {
                return this.GetString("JapanKaku");
            }
        }

        public virtual string JapanYou
        {
            get
            {
                return this.GetString("JapanYou");
            }
        }

        /// <summary>
        /// Passed to the lookup exactly as written.
        /// </summary>
        public virtual string JIT
        {
            get
            {
                return this.GetString("JIT");
            }
        }

        /// <summary>
        /// JoinEngageGroup_* and JoinGroup_* are separate key families, so similar failures can
        /// carry different texts.
        /// </summary>
        public virtual string JoinEngageGroup_GroupNotFound
        {
            get
            {
                return this.GetString("JoinEngageGroup_GroupNotFound");
            }
        }

        public virtual string JoinEngageGroup_UnableToJoin
        {
            get
            {
                return this.GetString("JoinEngageGroup_UnableToJoin");
            }
        }

        public virtual string JoinGroup
        {
            get
            {
                return this.GetString("JoinGroup");
            }
        }

        public virtual string JoinGroup_GroupInvalid
        {
            get
            {
                return this.GetString("JoinGroup_GroupInvalid");
            }
        }

        public virtual string JoinGroup_NewContentWillBeAdded
        {
            get
            {
                return this.GetString("JoinGroup_NewContentWillBeAdded");
            }
        }

        public virtual string JoinGroup_PleaseEnterGroupName
        {
            get
            {
                return this.GetString("JoinGroup_PleaseEnterGroupName");
            }
        }

        /// <summary>
        /// JoinGroup_PleaseLogin and its _Title variant are two lookups.
        /// </summary>
        public virtual string JoinGroup_PleaseLogin
        {
            get
            {
                return this.GetString("JoinGroup_PleaseLogin");
            }
        }

        public virtual string JoinGroup_PleaseLogin_Title
        {
            get
            {
                return this.GetString("JoinGroup_PleaseLogin_Title");
            }
        }

        public virtual string JoinGroup_ServersDown
        {
            get
            {
                return this.GetString("JoinGroup_ServersDown");
            }
        }

        public virtual string JoinEvvezo
        {
            get
            {
                return this.GetString("JoinEvvezo");
            }
        }

        /// <summary>
        /// The Journal_ keys and JournalAppBarButtonLabel each resolve independently.
        /// </summary>
        public virtual string Journal_NoPageContentHint
        {
            get
            {
                return this.GetString("Journal_NoPageContentHint");
            }
        }

        public virtual string Journal_Note_AddJournalNote
        {
            get
            {
                return this.GetString("Journal_Note_AddJournalNote");
            }
        }

        public virtual string Journal_Note_Cancel
        {
            get
            {
                return this.GetString("Journal_Note_Cancel");
            }
        }

        public virtual string Journal_Note_Hint
        {
            get
            {
                return this.GetString("Journal_Note_Hint");
            }
        }

        public virtual string Journal_Note_Save
        {
            get
            {
                return this.GetString("Journal_Note_Save");
            }
        }

        public virtual string JournalAppBarButtonLabel
        {
            get
            {
                return this.GetString("JournalAppBarButtonLabel");
            }
        }

        public virtual string EvvezoForClassRooms
        {
            get
            {
                return this.GetString("EvvezoForClassRooms");
            }
        }

        /// <summary>
        /// LicenseFailMessage and LicenseFailTitle form a pair by name only.
        /// </summary>
        public virtual string LicenseFailMessage
        {
            get
            {
                return this.GetString("LicenseFailMessage");
            }
        }

        public virtual string LicenseFailTitle
        {
            get
            {
                return this.GetString("LicenseFailTitle");
            }
        }

        public virtual string Link
        {
            get
            {
                return this.GetString("Link");
            }
        }

        public virtual string Links
        {
            get
            {
                return this.GetString("Links");
            }
        }

        /// <summary>
        /// Returned unformatted; the caller inserts any page value.
        /// </summary>
        public virtual string LinkToPageFormat
        {
            get
            {
                return this.GetString("LinkToPageFormat");
            }
        }

        /// <summary>
        /// Also returned raw, with any page placeholder left unfilled.
        /// </summary>
        public virtual string LoadingPageFormat
        {
            get
            {
                return this.GetString("LoadingPageFormat");
            }
        }

        /// <summary>
        /// The underscores between words belong to the resource name, so the literal must keep
        /// them.
        /// </summary>
        public virtual string MainPage_Click_anywhere_to_get_started
        {
            get
            {
                return this.GetString("MainPage_Click_anywhere_to_get_started");
            }
        }

        public virtual string MainPage_from_the_Evvezo_bookstore
        {
            get
            {
                return this.GetString("MainPage_from_the_Evvezo_bookstore");
            }
        }

        /// <summary>
        /// The trailing underscore is part of the key; without it the lookup returns null.
        /// </summary>
        public virtual string MainPage_Get_started_
        {
            get
            {
                return this.GetString("MainPage_Get_started_");
            }
        }

        public virtual string MainPage_Get_your_book
        {
            get
            {
                return this.GetString("MainPage_Get_your_book");
            }
        }

        public virtual string MainPage_Evvezo_sample_books_for_free
        {
            get
            {
                return this.GetString("MainPage_Evvezo_sample_books_for_free");
            }
        }

        /// <summary>
        /// The digits and the doubled and trailing underscores are key text only; no number is
        /// produced or checked here.
        /// </summary>
        public virtual string MainPage_Over_150_000_textbooks__and_growing_
        {
            get
            {
                return this.GetString("MainPage_Over_150_000_textbooks__and_growing_");
            }
        }

        public virtual string MainPage_Right_click_to_continue
        {
            get
            {
                return this.GetString("MainPage_Right_click_to_continue");
            }
        }

        /// <summary>
        /// A long key is matched exactly like a short one, so it must be kept as written.
        /// </summary>
        public virtual string MainPage_Show_available_actions_by_right_clicking_anywhere
        {
            get
            {
                return this.GetString("MainPage_Show_available_actions_by_right_clicking_anywhere");
            }
        }

        public virtual string MainPage_Try_out
        {
            get
            {
                return this.GetString("MainPage_Try_out");
            }
        }

        public virtual string MainPage_Welcome_to
        {
            get
            {
                return this.GetString("MainPage_Welcome_to");
            }
        }

        /// <summary>
        /// MainWindow_Title and SplashWindow_Title are separate keys.
        /// </summary>
        public virtual string MainWindow_Title
        {
            get
            {
                return this.GetString("MainWindow_Title");
            }
        }

        public virtual string Male
        {
            get
            {
                return this.GetString("Male");
            }
        }

        /// <summary>
        /// Text only; no classes are managed here.
        /// </summary>
        public virtual string ManageClasses
        {
            get
            {
                return this.GetString("ManageClasses");
            }
        }

        /// <summary>
        /// ManageSharing_ManageSharingButtonText and PubSubManageSharingText are distinct keys.
        /// </summary>
        public virtual string ManageSharing_ManageSharingButtonText
        {
            get
            {
                return this.GetString("ManageSharing_ManageSharingButtonText");
            }
        }

        public virtual string ManageSharing_SelectUser
        {
            get
            {
                return this.GetString("ManageSharing_SelectUser");
            }
        }

        /// <summary>
        /// Text only; no tab limit is enforced in this class.
        /// </summary>
        public virtual string MaxTabReached
        {
            get
            {
                return this.GetString("MaxTabReached");
            }
        }

        /// <summary>
        /// The content and title for MissingDeviceName are read independently.
        /// </summary>
        public virtual string MissingDeviceNameContent
        {
            get
            {
                return this.GetString("MissingDeviceNameContent");
            }
        }

        public virtual string MissingDeviceNameTitle
        {
            get
            {
                return this.GetString("MissingDeviceNameTitle");
            }
        }

        /// <summary>
        /// MobilePhone, MobilePhoneNumber and MobilePhoneNumberFormat are three separate entries.
        /// </summary>
        public virtual string MobilePhone
        {
            get
            {
                return this.GetString("MobilePhone");
            }
        }

        public virtual string MobilePhone_None
        {
            get
            {
                return this.GetString("MobilePhone_None");
            }
        }

        public virtual string MobilePhone_PleaseLogin
        {
            get
            {
                return this.GetString("MobilePhone_PleaseLogin");
            }
        }

        public virtual string MobilePhoneNumber
        {
            get
            {
                return this.GetString("MobilePhoneNumber");
            }
        }

        /// <summary>
        /// Returned raw; no phone number is formatted here.
        /// </summary>
        public virtual string MobilePhoneNumberFormat
        {
            get
            {
                return this.GetString("MobilePhoneNumberFormat");
            }
        }

        public virtual string Module
        {
            get
            {
                return this.GetString("Module");
            }
        }

        /// <summary>
        /// My_Content and MyContent differ by one underscore and are therefore two different keys.
        /// </summary>
        public virtual string My_Content
        {
            get
            {
                return this.GetString("My_Content");
            }
        }

        public virtual string MyAccount
        {
            get
            {
                return this.GetString("MyAccount");
            }
        }

        /// <summary>
        /// MyCollections_EmptyCollectionMessageFormat and MyCollectionsPage_EmptyCollectionMessage
        /// are separate keys; only the first name suggests placeholders, and neither is formatted
        /// here.
        /// </summary>
        public virtual string MyCollections_EmptyCollectionMessageFormat
        {
            get
            {
                return this.GetString("MyCollections_EmptyCollectionMessageFormat");
            }
        }

        public virtual string MyCollectionsPage_AddContentButtonText
        {
            get
            {
                return this.GetString("MyCollectionsPage_AddContentButtonText");
            }
        }

        public virtual string MyCollectionsPage_EmptyCollectionMessage
        {
            get
            {
                return this.GetString("MyCollectionsPage_EmptyCollectionMessage");
            }
        }

        public virtual string MyCollectionsPage_EmptyCollectionTitle
        {
            get
            {
                return this.GetString("MyCollectionsPage_EmptyCollectionTitle");
            }
        }

        public virtual string MyCollectionsPage_MoreButtonText
        {
            get
            {
                return this.GetString("MyCollectionsPage_MoreButtonText");
            }
        }

        public virtual string MyContent
        {
            get
            {
                return this.GetString("MyContent");
            }
        }

        public virtual string MyCoursesHeader
        {
            get
            {
                return this.GetString("MyCoursesHeader");
            }
        }

        /// <summary>
        /// MyLibrary and the MyLibrary_ keys each resolve on their own; a missing parent key does
        /// not affect the others.
        /// </summary>
        public virtual string MyLibrary
        {
            get
            {
                return this.GetString("MyLibrary");
            }
        }

        public virtual string MyLibrary_AddContent
        {
            get
            {
                return this.GetString("MyLibrary_AddContent");
            }
        }

        public virtual string MyLibrary_AddSelection
        {
            get
            {
                return this.GetString("MyLibrary_AddSelection");
            }
        }

        public virtual string MyLibrary_AddToMyMaterials
        {
            get
            {
                return this.GetString("MyLibrary_AddToMyMaterials");
            }
        }

        public virtual string MyLibrary_Find_PlaceholderText
        {
            get
            {
                return this.GetString("MyLibrary_Find_PlaceholderText");
            }
        }

        /// <summary>
        /// Returned as stored; no selection count is inserted here.
        /// </summary>
        public virtual string MyLibrary_ItemsSelected
        {
            get
            {
                return this.GetString("MyLibrary_ItemsSelected");
            }
        }

        public virtual string MyLibrary_RemoveContent
        {
            get
            {
                return this.GetString("MyLibrary_RemoveContent");
            }
        }

        public virtual string MyLibrary_SelectContentToAdd
        {
            get
            {
                return this.GetString("MyLibrary_SelectContentToAdd");
            }
        }

        public virtual string MyLibrary_SelectContentToRemove
        {
            get
            {
                return this.GetString("MyLibrary_SelectContentToRemove");
            }
        }

        /// <summary>
        /// The MyLibraryOption keys are fixed labels for filter and sort choices; no sorting is
        /// done here.
        /// </summary>
        public virtual string MyLibraryOption_AllContent
        {
            get
            {
                return this.GetString("MyLibraryOption_AllContent");
            }
        }

        public virtual string MyLibraryOption_ContentAddedByMe
        {
            get
            {
                return this.GetString("MyLibraryOption_ContentAddedByMe");
            }
        }

        public virtual string MyLibraryOption_DistributedContent
        {
            get
            {
                return this.GetString("MyLibraryOption_DistributedContent");
            }
        }

        public virtual string MyLibraryOption_NotInCollection
        {
            get
            {
                return this.GetString("MyLibraryOption_NotInCollection");
            }
        }

        public virtual string MyLibraryOption_SortDateAdded
        {
            get
            {
                return this.GetString("MyLibraryOption_SortDateAdded");
            }
        }

        public virtual string MyLibraryOption_SortDateOpened
        {
            get
            {
                return this.GetString("MyLibraryOption_SortDateOpened");
            }
        }

        public virtual string MyLibraryOption_SortName
        {
            get
            {
                return this.GetString("MyLibraryOption_SortName");
            }
        }

        public virtual string MyLibraryTile_Subtitle
        {
            get
            {
                return this.GetString("MyLibraryTile_Subtitle");
            }
        }

        /// <summary>
        /// MyMaterials and AllMaterials are separate keys.
        /// </summary>
        public virtual string MyMaterials
        {
            get
            {
                return this.GetString("MyMaterials");
            }
        }

        public virtual string MyRole
        {
            get
            {
                return this.GetString("MyRole");
            }
        }

        public virtual string MyStuffAppBarButtonLabel
        {
            get
            {
                return this.GetString("MyStuffAppBarButtonLabel");
            }
        }

        public virtual string MyStuffPage_BookStoreGroup
        {
            get
            {
                return this.GetString("MyStuffPage_BookStoreGroup");
            }
        }

        public virtual string MyStuffPage_BookstoreItemDetails
        {
            get
            {
                return this.GetString("MyStuffPage_BookstoreItemDetails");
            }
        }

        public virtual string MyStuffPage_BookStoreTitle
        {
            get
            {
                return this.GetString("MyStuffPage_BookStoreTitle");
            }
        }

        /// <summary>
        /// The CheckingForBooks content and title are two lookups.
        /// </summary>
        public virtual string MyStuffPage_CheckingForBooksContent
        {
            get
            {
                return this.GetString("MyStuffPage_CheckingForBooksContent");
            }
        }

        public virtual string MyStuffPage_CheckingForBooksTitle
        {
            get
            {
                return this.GetString("MyStuffPage_CheckingForBooksTitle");
            }
        }

        /// <summary>
        /// Each NoConnectivity content and title pair under MyStuffPage_ is separate from the
        /// general NoConnectivityContent and NoConnectivityTitle keys.
        /// </summary>
        public virtual string MyStuffPage_GoToBookStore_NoConnectivityContent
        {
            get
            {
                return this.GetString("MyStuffPage_GoToBookStore_NoConnectivityContent");
            }
        }

        public virtual string MyStuffPage_GoToBookStore_NoConnectivityTitle
        {
            get
            {
                return this.GetString("MyStuffPage_GoToBookStore_NoConnectivityTitle");
            }
        }

        public virtual string MyStuffPage_GoToEvvezoMePage_NoConnectivityContent
        {
            get
            {
                return this.GetString("MyStuffPage_GoToEvvezoMePage_NoConnectivityContent");
            }
        }

        public virtual string MyStuffPage_GoToEvvezoMePage_NoConnectivityTitle
        {
            get
            {
                return this.GetString("MyStuffPage_GoToEvvezoMePage_NoConnectivityTitle");
            }
        }

        public virtual string MyStuffPage_EvvezoMeGroup
        {
            get
            {
                return this.GetString("MyStuffPage_EvvezoMeGroup");
            }
        }

        public virtual string MyStuffPage_EvvezoMeItemDetails
        {
            get
            {
                return this.GetString("MyStuffPage_EvvezoMeItemDetails");
            }
        }

        public virtual string MyStuffPage_MyStuffGroup
        {
            get
            {
                return this.GetString("MyStuffPage_MyStuffGroup");
            }
        }

        /// <summary>
        /// The multiple-item and one-item formats are separate keys; choosing one by count is left
        /// to the caller.
        /// </summary>
        public virtual string MyStuffPage_MyStuffGroup_MultipleItemsStringFormat
        {
            get
            {
                return this.GetString("MyStuffPage_MyStuffGroup_MultipleItemsStringFormat");
            }
        }

        public virtual string MyStuffPage_MyStuffGroup_OneItemStringFormat
        {
            get
            {
                return this.GetString("MyStuffPage_MyStuffGroup_OneItemStringFormat");
            }
        }

        public virtual string MyStuffPage_NavigateToCustHelp_NoConnectivityContent
        {
            get
            {
                return this.GetString("MyStuffPage_NavigateToCustHelp_NoConnectivityContent");
            }
        }

        public virtual string MyStuffPage_NavigateToCustHelp_NoConnectivityTitle
        {
            get
            {
                return this.GetString("MyStuffPage_NavigateToCustHelp_NoConnectivityTitle");
            }
        }

        public virtual string MyStuffPage_NoBooksItemSubtitle
        {
            get
            {
                return this.GetString("MyStuffPage_NoBooksItemSubtitle");
            }
        }

        public virtual string MyStuffPage_NoBooksItemTitle
        {
            get
            {
                return this.GetString("MyStuffPage_NoBooksItemTitle");
            }
        }

        public virtual string MyStuffPage_SampleBooksGroup
        {
            get
            {
                return this.GetString("MyStuffPage_SampleBooksGroup");
            }
        }

        /// <summary>
        /// The same plural and singular split as the MyStuffGroup keys, under its own names.
        /// </summary>
        public virtual string MyStuffPage_SampleBooksGroup_MultipleItemsStringFormat
        {
            get
            {
                return this.GetString("MyStuffPage_SampleBooksGroup_MultipleItemsStringFormat");
            }
        }

        public virtual string MyStuffPage_SampleBooksGroup_OneItemStringFormat
        {
            get
            {
                return this.GetString("MyStuffPage_SampleBooksGroup_OneItemStringFormat");
            }
        }

        public virtual string MyStuffPage_SignInGroup
        {
            get
            {
                return this.GetString("MyStuffPage_SignInGroup");
            }
        }

        public virtual string MyStuffPage_SignInSubtitle
        {
            get
            {
                return this.GetString("MyStuffPage_SignInSubtitle");
            }
        }

        /// <summary>
        /// The lowercase "t" in "SignIntitle" is part of the key and has to match exactly.
        /// </summary>
        public virtual string MyStuffPage_SignIntitle
        {
            get
            {
                return this.GetString("MyStuffPage_SignIntitle");
            }
        }

        /// <summary>
        /// Returned as stored; no result count is inserted here.
        /// </summary>
        public virtual string NbResults
        {
            get
            {
                return this.GetString("NbResults");
            }
        }

        public virtual string NoBookmarksAdded
        {
            get
            {
                return this.GetString("NoBookmarksAdded");
            }
        }

        /// <summary>
        /// The general connectivity texts, separate from every screen-specific NoConnectivity key.
        /// </summary>
        public virtual string NoConnectivityContent
        {
            get
            {
                return this.GetString("NoConnectivityContent");
            }
        }

        public virtual string NoConnectivityTitle
        {
            get
            {
                return this.GetString("NoConnectivityTitle");
            }
        }

        /// <summary>
        /// NorthAmerica and NorthAmericaNumber are two independent entries.
        /// </summary>
        public virtual string NorthAmerica
        {
            get
            {
                return this.GetString("NorthAmerica");
            }
        }

        public virtual string NorthAmericaNumber
        {
            get
            {
                return this.GetString("NorthAmericaNumber");
            }
        }

        /// <summary>
        /// Note and Notes are separate singular and plural keys; nothing here picks between them.
        /// </summary>
        public virtual string Note
        {
            get
            {
                return this.GetString("Note");
            }
        }

        public virtual string Notes
        {
            get
            {
                return this.GetString("Notes");
            }
        }

        public virtual string NotinCourse
        {
            get
            {
                return this.GetString("NotinCourse");
            }
        }

        /// <summary>
        /// Ok is separate from ConfirmationPopup_OK, EditPopup_OK and Settings_Redeem_OK, which
        /// also differ in case.
        /// </summary>
        public virtual string Ok
        {
            get
            {
                return this.GetString("Ok");
            }
        }

        public virtual string OpenSystemClock
        {
            get
            {
                return this.GetString("OpenSystemClock");
            }
        }

        /// <summary>
        /// An all-lowercase key, matched exactly as written.
        /// </summary>
        public virtual string other
        {
            get
            {
                return this.GetString("other");
            }
        }

        /// <summary>
        /// The Hide and Show archived-class labels are two lookups; switching between them is the
        /// caller's job.
        /// </summary>
        public virtual string Overflow_HideArchivedClasses
        {
            get
            {
                return this.GetString("Overflow_HideArchivedClasses");
            }
        }

        public virtual string Overflow_Reader_ViewHighlightsAndNotes
        {
            get
            {
                return this.GetString("Overflow_Reader_ViewHighlightsAndNotes");
            }
        }

        public virtual string Overflow_ShowArchivedClasses
        {
            get
            {
                return this.GetString("Overflow_ShowArchivedClasses");
            }
        }

        public virtual string OverflowReader_Reader
        {
            get
            {
                return this.GetString("OverflowReader_Reader");
            }
        }

        /// <summary>
        /// PageLabel, ScrubberPageLabel and ScrubberFlyoutLabel are distinct keys.
        /// </summary>
        public virtual string PageLabel
        {
            get
            {
                return this.GetString("PageLabel");
            }
        }

        public virtual string PageThumbnailPreview_GoToBook
        {
            get
            {
                return this.GetString("PageThumbnailPreview_GoToBook");
            }
        }

        /// <summary>
        /// PDFViewerPage_ keys use an uppercase "PDF" while PdfViewerPage_ keys do not; both forms
        /// are kept because lookups are case-sensitive.
        /// </summary>
        public virtual string PDFViewerPage_AddSmartLink_NoConnectivityContent
        {
            get
            {
                return this.GetString("PDFViewerPage_AddSmartLink_NoConnectivityContent");
            }
        }

        public virtual string PDFViewerPage_AddSmartLink_NoConnectivityTitle
        {
            get
            {
                return this.GetString("PDFViewerPage_AddSmartLink_NoConnectivityTitle");
            }
        }

        /// <summary>
        /// Mixed capitals inside the key are matched exactly, so the literal must be copied as it
        /// stands.
        /// </summary>
        public virtual string PdfViewerPage_BookmarkTItleBasedOnChapterAndPage
        {
            get
            {
                return this.GetString("PdfViewerPage_BookmarkTItleBasedOnChapterAndPage");
            }
        }

        public virtual string PdfViewerPage_GlossaryTitle
        {
            get
            {
                return this.GetString("PdfViewerPage_GlossaryTitle");
            }
        }

        /// <summary>
        /// The Sync, Sync_Success and Syncing texts are separate lookups.
        /// </summary>
        public virtual string PDFViewerPage_LoadTopBar_Sync
        {
            get
            {
                return this.GetString("PDFViewerPage_LoadTopBar_Sync");
            }
        }

        public virtual string PDFViewerPage_LoadTopBar_Sync_Success
        {
            get
            {
                return this.GetString("PDFViewerPage_LoadTopBar_Sync_Success");
            }
        }

        public virtual string PDFViewerPage_LoadTopBar_Syncing
        {
            get
            {
                return this.GetString("PDFViewerPage_LoadTopBar_Syncing");
            }
        }

        public virtual string PDFViewerPage_OpenSmartLink_NoConnectivityContent
        {
            get
            {
                return this.GetString("PDFViewerPage_OpenSmartLink_NoConnectivityContent");
            }
        }

        public virtual string PDFViewerPage_OpenSmartLink_NoConnectivityTitle
        {
            get
            {
                return this.GetString("PDFViewerPage_OpenSmartLink_NoConnectivityTitle");
            }
        }

        /// <summary>
        /// The three ShowPubSubPopup keys are read independently and may fall back to different
        /// cultures.
        /// </summary>
        public virtual string PDFViewerPage_ShowPubSubPopup_Continue
        {
            get
            {
                return this.GetString("PDFViewerPage_ShowPubSubPopup_Continue");
            }
        }

        public virtual string PDFViewerPage_ShowPubSubPopup_PubSubReadonlyMsg
        {
            get
            {
                return this.GetString("PDFViewerPage_ShowPubSubPopup_PubSubReadonlyMsg");
            }
        }

        public virtual string PDFViewerPage_ShowPubSubPopup_Read_only_mode
        {
            get
            {
                return this.GetString("PDFViewerPage_ShowPubSubPopup_Read_only_mode");
            }
        }

        /// <summary>
        /// The four Evsanor_ keys are read one at a time, each exactly as written.
        /// </summary>
        public virtual string Evsanor_Message_Internet
        {
            get
            {
                return this.GetString("Evsanor_Message_Internet");
            }
        }

        public virtual string Evsanor_Message_Internet_Time
        {
            get
            {
                return this.GetString("Evsanor_Message_Internet_Time");
            }
        }

        public virtual string Evsanor_Ok
        {
            get
            {
                return this.GetString("Evsanor_Ok");
            }
        }

        public virtual string Evsanor_Title
        {
            get
            {
                return this.GetString("Evsanor_Title");
            }
        }

        /// <summary>
        /// A single run-together key, matched exactly.
        /// </summary>
        public virtual string Pleasesigninorcreateanewaccount
        {
            get
            {
                return this.GetString("Pleasesigninorcreateanewaccount");
            }
        }

        /// <summary>
        /// The uppercase prefix is part of these keys, distinct from the lowercase Rental_ponr_
        /// keys further down.
        /// </summary>
        public virtual string PONR_Message
        {
            get
            {
                return this.GetString("PONR_Message");
            }
        }

        public virtual string PONR_No
        {
            get
            {
                return this.GetString("PONR_No");
            }
        }

        public virtual string PONR_Title
        {
            get
            {
                return this.GetString("PONR_Title");
            }
        }

        public virtual string PONR_Yes
        {
            get
            {
                return this.GetString("PONR_Yes");
            }
        }

        /// <summary>
        /// PONR_Zero_Message and PONR_Zero_Title are separate from PONR_Message and PONR_Title.
        /// </summary>
        public virtual string PONR_Zero_Message
        {
            get
            {
                return this.GetString("PONR_Zero_Message");
            }
        }

        public virtual string PONR_Zero_Title
        {
            get
            {
                return this.GetString("PONR_Zero_Title");
            }
        }

        /// <summary>
        /// The Popup_AddClass keys resolve one by one; nothing here validates a class name or code.
        /// </summary>
        public virtual string Popup_AddClass_AddANewClass
        {
            get
            {
                return this.GetString("Popup_AddClass_AddANewClass");
            }
        }

        public virtual string Popup_AddClass_BetaInvitationCode
        {
            get
            {
                return this.GetString("Popup_AddClass_BetaInvitationCode");
            }
        }

        public virtual string Popup_AddClass_ClassName
        {
            get
            {
                return this.GetString("Popup_AddClass_ClassName");
            }
        }

        public virtual string Popup_AddClass_CodeInvalid
        {
            get
            {
                return this.GetString("Popup_AddClass_CodeInvalid");
            }
        }

        public virtual string Popup_AddClass_EvvezoForClassroomsText
        {
            get
            {
                return this.GetString("Popup_AddClass_EvvezoForClassroomsText");
            }
        }

        public virtual string Popup_AddClass_PlaceholderText
        {
            get
            {
                return this.GetString("Popup_AddClass_PlaceholderText");
            }
        }

        public virtual string Popup_AddClass_ShareThisWithStudents
        {
            get
            {
                return this.GetString("Popup_AddClass_ShareThisWithStudents");
            }
        }

        /// <summary>
        /// The Classes and Courses XFormat keys are returned unformatted; placeholders are filled
        /// by the caller.
        /// </summary>
        public virtual string Popup_DeleteBook_AffectedClassesXFormat
        {
            get
            {
                return this.GetString("Popup_DeleteBook_AffectedClassesXFormat");
            }
        }

        public virtual string Popup_DeleteBook_AffectedCoursesXFormat
        {
            get
            {
                return this.GetString("Popup_DeleteBook_AffectedCoursesXFormat");
            }
        }

        /// <summary>
        /// Popup_DeleteBook_Details and Popup_DeleteBook_Title are independent lookups.
        /// </summary>
        public virtual string Popup_DeleteBook_Details
        {
            get
            {
                return this.GetString("Popup_DeleteBook_Details");
            }
        }

        public virtual string Popup_DeleteBook_Title
        {
            get
            {
                return this.GetString("Popup_DeleteBook_Title");
            }
        }

        /// <summary>
        /// The RemoveFromClass and RemoveFromCollection popups each have their own details, title
        /// and don't-show-again keys.
        /// </summary>
        public virtual string Popup_RemoveFromClass_Details
        {
            get
            {
                return this.GetString("Popup_RemoveFromClass_Details");
            }
        }

        public virtual string Popup_RemoveFromClass_DontShowAgain
        {
            get
            {
                return this.GetString("Popup_RemoveFromClass_DontShowAgain");
            }
        }

        public virtual string Popup_RemoveFromClass_Title
        {
            get
            {
                return this.GetString("Popup_RemoveFromClass_Title");
            }
        }

        public virtual string Popup_RemoveFromCollection_Details
        {
            get
            {
                return this.GetString("Popup_RemoveFromCollection_Details");
            }
        }

        public virtual string Popup_RemoveFromCollection_Title
        {
            get
            {
                return this.GetString("Popup_RemoveFromCollection_Title");
            }
        }

        /// <summary>
        /// A separate key from Popup_RemoveFromClass_DontShowAgain, even though the two names look
        /// alike.
        /// </summary>
        public virtual string Popup_RemoveFromCollectionClass_DontShowAgain
        {
            get
            {
                return this.GetString("Popup_RemoveFromCollectionClass_DontShowAgain");
            }
        }

        /// <summary>
        /// Passed to the lookup exactly as written.
        /// </summary>
        public virtual string PRC
        {
            get
            {
                return this.GetString("PRC");
            }
        }

        public virtual string PreparingFirstBook
        {
            get
            {
                return this.GetString("PreparingFirstBook");
            }
        }

        /// <summary>
        /// Text only; no date arithmetic happens here, and the caller decides which PrettyDate key
        /// applies.
        /// </summary>
        public virtual string PrettyDate_DaysAgo
        {
            get
            {
                return this.GetString("PrettyDate_DaysAgo");
            }
        }

        public virtual string PrettyDate_Today
        {
            get
            {
                return this.GetString("PrettyDate_Today");
            }
        }

        public virtual string PrettyDate_Yesterday
        {
            get
            {
                return this.GetString("PrettyDate_Yesterday");
            }
        }

        /// <summary>
        /// PrimaryRole and MyRole are separate keys.
        /// </summary>
        public virtual string PrimaryRole
        {
            get
            {
                return this.GetString("PrimaryRole");
            }
        }

        public virtual string Print
        {
            get
            {
                return this.GetString("Print");
            }
        }

        /// <summary>
        /// Parallel to the CopyPaste percentage keys but under its own names, so print and copy
        /// texts can differ.
        /// </summary>
        public virtual string Print_50PercentUsed_NotificationMessageFormat
        {
            get
            {
                return this.GetString("Print_50PercentUsed_NotificationMessageFormat");
            }
        }

        public virtual string Print_50PercentUsed_NotificationTitle
        {
            get
            {
                return this.GetString("Print_50PercentUsed_NotificationTitle");
            }
        }

        public virtual string Print_70PercentUsed_NotificationMessageFormat
        {
            get
            {
                return this.GetString("Print_70PercentUsed_NotificationMessageFormat");
            }
        }

        public virtual string Print_70PercentUsed_NotificationTitle
        {
            get
            {
                return this.GetString("Print_70PercentUsed_NotificationTitle");
            }
        }

        /// <summary>
        /// Like the other thresholds, the digits are only part of the key.
        /// </summary>
        public virtual string Print_90PercentUsed_NotificationMessageFormat
        {
            get
            {
                return this.GetString("Print_90PercentUsed_NotificationMessageFormat");
            }
        }

        public virtual string Print_90PercentUsed_NotificationTitle
        {
            get
            {
                return this.GetString("Print_90PercentUsed_NotificationTitle");
            }
        }

        public virtual string Print_95PercentUsed_NotificationMessageFormat
        {
            get
            {
                return this.GetString("Print_95PercentUsed_NotificationMessageFormat");
            }
        }

        public virtual string Print_95PercentUsed_NotificationTitle
        {
            get
            {
                return this.GetString("Print_95PercentUsed_NotificationTitle");
            }
        }

        /// <summary>
        /// The Print_ layout and size options are fixed labels; no printing setting is applied
        /// here.
        /// </summary>
        public virtual string Print_ActualSize
        {
            get
            {
                return this.GetString("Print_ActualSize");
            }
        }

        public virtual string Print_CollateCopies
        {
            get
            {
                return this.GetString("Print_CollateCopies");
            }
        }

        public virtual string Print_Color
        {
            get
            {
                return this.GetString("Print_Color");
            }
        }

        public virtual string Print_Copies
        {
            get
            {
                return this.GetString("Print_Copies");
            }
        }

        public virtual string Print_CopyrightPrintFooter
        {
            get
            {
                return this.GetString("Print_CopyrightPrintFooter");
            }
        }

        /// <summary>
        /// Text only; no quota is read or assessed here.
        /// </summary>
        public virtual string Print_CouldNotAssessQuota
        {
            get
            {
                return this.GetString("Print_CouldNotAssessQuota");
            }
        }

        public virtual string Print_FewerSettings
        {
            get
            {
                return this.GetString("Print_FewerSettings");
            }
        }

        /// <summary>
        /// Returned unformatted, like the other NotificationMessageFormat keys.
        /// </summary>
        public virtual string Print_FirstMessage_NotificationMessageFormat
        {
            get
            {
                return this.GetString("Print_FirstMessage_NotificationMessageFormat");
            }
        }

        public virtual string Print_FirstMessage_NotificationTitle
        {
            get
            {
                return this.GetString("Print_FirstMessage_NotificationTitle");
            }
        }

        public virtual string Print_Grayscale
        {
            get
            {
                return this.GetString("Print_Grayscale");
            }
        }

        /// <summary>
        /// Text only; no page range is parsed or checked here.
        /// </summary>
        public virtual string Print_InvalidPageRange
        {
            get
            {
                return this.GetString("Print_InvalidPageRange");
            }
        }

        public virtual string Print_Landscape
        {
            get
            {
                return this.GetString("Print_Landscape");
            }
        }

        public virtual string Print_Layout
        {
            get
            {
                return this.GetString("Print_Layout");
            }
        }

        public virtual string Print_Limitation
        {
            get
            {
                return this.GetString("Print_Limitation");
            }
        }

        /// <summary>
        /// Print_LimitExceeded and Print_LimitExceededNoPages are two keys, and the caller picks
        /// which one to read.
        /// </summary>
        public virtual string Print_LimitExceeded
        {
            get
            {
                return this.GetString("Print_LimitExceeded");
            }
        }

        public virtual string Print_LimitExceededNoPages
        {
            get
            {
                return this.GetString("Print_LimitExceededNoPages");
            }
        }

        public virtual string Print_LimitReached_NotificationMessageFormat
        {
            get
            {
                return this.GetString("Print_LimitReached_NotificationMessageFormat");
            }
        }

        public virtual string Print_LimitReached_NotificationTitle
        {
            get
            {
                return this.GetString("Print_LimitReached_NotificationTitle");
            }
        }

        public virtual string Print_Monochrome
        {
            get
            {
                return this.GetString("Print_Monochrome");
            }
        }

        public virtual string Print_MoreSettings
        {
            get
            {
                return this.GetString("Print_MoreSettings");
            }
        }

        /// <summary>
        /// Unlike the CopyPaste offline keys, these carry a _Notification infix; each name must be
        /// used exactly as written.
        /// </summary>
        public virtual string Print_OfflineQuotaReached_NotificationMessageFormat
        {
            get
            {
                return this.GetString("Print_OfflineQuotaReached_NotificationMessageFormat");
            }
        }

        public virtual string Print_OfflineQuotaReached_NotificationTitle
        {
            get
            {
                return this.GetString("Print_OfflineQuotaReached_NotificationTitle");
            }
        }

        public virtual string Print_On
        {
            get
            {
                return this.GetString("Print_On");
            }
        }

        public virtual string Print_OneSided
        {
            get
            {
                return this.GetString("Print_OneSided");
            }
        }

        public virtual string Print_Pages
        {
            get
            {
                return this.GetString("Print_Pages");
            }
        }

        public virtual string Print_PaperSize
        {
            get
            {
                return this.GetString("Print_PaperSize");
            }
        }

        /// <summary>
        /// Returned as stored; no percentage is computed here.
        /// </summary>
        public virtual string Print_PercentageOfPrintAllowedText
        {
            get
            {
                return this.GetString("Print_PercentageOfPrintAllowedText");
            }
        }

        public virtual string Print_Portrait
        {
            get
            {
                return this.GetString("Print_Portrait");
            }
        }

        /// <summary>
        /// Separate from the CopyPaste preview-mode keys above.
        /// </summary>
        public virtual string Print_PreviewModePrintDisabled_NotificationMessageFormat
        {
            get
            {
                return this.GetString("Print_PreviewModePrintDisabled_NotificationMessageFormat");
            }
        }

        public virtual string Print_PreviewModePrintDisabled_NotificationTitle
        {
            get
            {
                return this.GetString("Print_PreviewModePrintDisabled_NotificationTitle");
            }
        }

        public virtual string Print_Printer
        {
            get
            {
                return this.GetString("Print_Printer");
            }
        }

        /// <summary>
        /// Print_PrintQueued and Print_PrintSent are independent status texts.
        /// </summary>
        public virtual string Print_PrintQueued
        {
            get
            {
                return this.GetString("Print_PrintQueued");
            }
        }

        public virtual string Print_PrintSent
        {
            get
            {
                return this.GetString("Print_PrintSent");
            }
        }

        public virtual string Print_ProgressText
        {
            get
            {
                return this.GetString("Print_ProgressText");
            }
        }

        public virtual string Print_Properties
        {
            get
            {
                return this.GetString("Print_Properties");
            }
        }

        /// <summary>
        /// The print-specific counterpart of CopyPaste_PublisherDisallowed_*, under its own keys.
        /// </summary>
        public virtual string Print_PublisherDisallowed_NotificationMessageFormat
        {
            get
            {
                return this.GetString("Print_PublisherDisallowed_NotificationMessageFormat");
            }
        }

        public virtual string Print_PublisherDisallowed_NotificationTitle
        {
            get
            {
                return this.GetString("Print_PublisherDisallowed_NotificationTitle");
            }
        }

        /// <summary>
        /// Returned raw; no page count is inserted here.
        /// </summary>
        public virtual string Print_RemainingPrintingPagesText
        {
            get
            {
                return this.GetString("Print_RemainingPrintingPagesText");
            }
        }

        public virtual string Print_ReturnToPrint
        {
            get
            {
                return this.GetString("Print_ReturnToPrint");
            }
        }

        public virtual string Print_ScaleToFit
        {
            get
            {
                return this.GetString("Print_ScaleToFit");
            }
        }

        public virtual string Print_Size
        {
            get
            {
                return this.GetString("Print_Size");
            }
        }

        /// <summary>
        /// The word "Ten" is key text only; no page limit is enforced in this class.
        /// </summary>
        public virtual string Print_TenPagesLimit
        {
            get
            {
                return this.GetString("Print_TenPagesLimit");
            }
        }

        public virtual string Print_TwoSidedLongEdge
        {
            get
            {
                return this.GetString("Print_TwoSidedLongEdge");
            }
        }

        public virtual string Print_TwoSidedShortEdge
        {
            get
            {
                return this.GetString("Print_TwoSidedShortEdge");
            }
        }

        public virtual string PrivacyOptions
        {
            get
            {
                return this.GetString("PrivacyOptions");
            }
        }

        public virtual string PrivacyPolicy
        {
            get
            {
                return this.GetString("PrivacyPolicy");
            }
        }

        /// <summary>
        /// Returned as a plain string; nothing here parses it as a URL.
        /// </summary>
        public virtual string PrivateURL
        {
            get
            {
                return this.GetString("PrivateURL");
            }
        }

        /// <summary>
        /// The ProxyAuthentication keys are read one at a time; none of them changes proxy
        /// settings.
        /// </summary>
        public virtual string ProxyAuthentication_GoToSettings
        {
            get
            {
                return this.GetString("ProxyAuthentication_GoToSettings");
            }
        }

        public virtual string ProxyAuthentication_Required_Title
        {
            get
            {
                return this.GetString("ProxyAuthentication_Required_Title");
            }
        }

        public virtual string ProxyAuthentication_RequiredConfiguration
        {
            get
            {
                return this.GetString("ProxyAuthentication_RequiredConfiguration");
            }
        }

        public virtual string ProxyAuthentication_StayOffline
        {
            get
            {
                return this.GetString("ProxyAuthentication_StayOffline");
            }
        }

        /// <summary>
        /// The Wrong title and configuration texts are separate from the Required pair above.
        /// </summary>
        public virtual string ProxyAuthentication_Wrong_Title
        {
            get
            {
                return this.GetString("ProxyAuthentication_Wrong_Title");
            }
        }

        public virtual string ProxyAuthentication_WrongConfiguration
        {
            get
            {
                return this.GetString("ProxyAuthentication_WrongConfiguration");
            }
        }

        public virtual string PubSubManageSharingText
        {
            get
            {
                return this.GetString("PubSubManageSharingText");
            }
        }

        /// <summary>
        /// PubSubPopup_ManageSharing connectivity texts are separate from the other NoConnectivity
        /// pairs.
        /// </summary>
        public virtual string PubSubPopup_ManageSharing_NoConnectivityContent
        {
            get
            {
                return this.GetString("PubSubPopup_ManageSharing_NoConnectivityContent");
            }
        }

        public virtual string PubSubPopup_ManageSharing_NoConnectivityTitle
        {
            get
            {
                return this.GetString("PubSubPopup_ManageSharing_NoConnectivityTitle");
            }
        }

        /// <summary>
        /// A single label with no related keys in this class.
        /// </summary>
        public virtual string QuizMe
        {
            get
            {
                return this.GetString("QuizMe");
            }
        }

        public virtual string ReadButtonAppBarLabel
        {
            get
            {
                return this.GetString("ReadButtonAppBarLabel");
            }
        }

        public virtual string Reader_CurrentlyViewing
        {
            get
            {
                return this.GetString("Reader_CurrentlyViewing");
            }
        }

        public virtual string Reader_HighlightMenu_Color
        {
            get
            {
                return this.GetString("Reader_HighlightMenu_Color");
            }
        }

        /// <summary>
        /// Returned as stored; no sharers are counted here.
        /// </summary>
        public virtual string Reader_Overflow_ManageSharing_NoSharersTip
        {
            get
            {
                return this.GetString("Reader_Overflow_ManageSharing_NoSharersTip");
            }
        }

        public virtual string Reader_PreparingPage
        {
            get
            {
                return this.GetString("Reader_PreparingPage");
            }
        }

        /// <summary>
        /// Returned unformatted; the caller inserts the page value.
        /// </summary>
        public virtual string Reader_Scrubber_PageXFormat
        {
            get
            {
                return this.GetString("Reader_Scrubber_PageXFormat");
            }
        }

        public virtual string RecentlyDownloaded
        {
            get
            {
                return this.GetString("RecentlyDownloaded");
            }
        }

        /// <summary>
        /// The RecoverPassword_ keys are separate from SignIn_Recover_*, so the two flows can word
        /// their notifications differently.
        /// </summary>
        public virtual string RecoverPassword_EmailSendingFailedNotification
        {
            get
            {
                return this.GetString("RecoverPassword_EmailSendingFailedNotification");
            }
        }

        public virtual string RecoverPassword_EmailSentNotification
        {
            get
            {
                return this.GetString("RecoverPassword_EmailSentNotification");
            }
        }

        public virtual string RecoverPassword_EmptyEmailNotification
        {
            get
            {
                return this.GetString("RecoverPassword_EmptyEmailNotification");
            }
        }

        public virtual string RecoverPassword_InvalidEmailNotification
        {
            get
            {
                return this.GetString("RecoverPassword_InvalidEmailNotification");
            }
        }

        public virtual string RecoverPassword_NotificationTitle
        {
            get
            {
                return this.GetString("RecoverPassword_NotificationTitle");
            }
        }

        /// <summary>
        /// RedeemAccessCode and the Settings_Redeem keys are distinct entries.
        /// </summary>
        public virtual string RedeemAccessCode
        {
            get
            {
                return this.GetString("RedeemAccessCode");
            }
        }

        public virtual string RegisterUser_Successful
        {
            get
            {
                return this.GetString("RegisterUser_Successful");
            }
        }

        /// <summary>
        /// The Registration_GraduationYears keys are independent labels; nothing here maps them to
        /// years or orders them.
        /// </summary>
        public virtual string Registration_GraduationYears_Educator
        {
            get
            {
                return this.GetString("Registration_GraduationYears_Educator");
            }
        }

        public virtual string Registration_GraduationYears_ElementaryStudent
        {
            get
            {
                return this.GetString("Registration_GraduationYears_ElementaryStudent");
            }
        }

        public virtual string Registration_GraduationYears_Freshman
        {
            get
            {
                return this.GetString("Registration_GraduationYears_Freshman");
            }
        }

        public virtual string Registration_GraduationYears_Grad
        {
            get
            {
                return this.GetString("Registration_GraduationYears_Grad");
            }
        }

        public virtual string Registration_GraduationYears_HighSchoolStudent
        {
            get
            {
                return this.GetString("Registration_GraduationYears_HighSchoolStudent");
            }
        }

        public virtual string Registration_GraduationYears_Junior
        {
            get
            {
                return this.GetString("Registration_GraduationYears_Junior");
            }
        }

        public virtual string Registration_GraduationYears_JuniorHighMiddleSchoolStudent
        {
            get
            {
                return this.GetString("Registration_GraduationYears_JuniorHighMiddleSchoolStudent");
            }
        }

        public virtual string Registration_GraduationYears_NotInSchool
        {
            get
            {
                return this.GetString("Registration_GraduationYears_NotInSchool");
            }
        }

        public virtual string Registration_GraduationYears_PostGrad
        {
            get
            {
                return this.GetString("Registration_GraduationYears_PostGrad");
            }
        }

        public virtual string Registration_GraduationYears_Senior
        {
            get
            {
                return this.GetString("Registration_GraduationYears_Senior");
            }
        }

        public virtual string Registration_GraduationYears_Sophomore
        {
            get
            {
                return this.GetString("Registration_GraduationYears_Sophomore");
            }
        }

        /// <summary>
        /// The Registration_Ocupation keys are matched exactly as written.
        /// </summary>
        public virtual string Registration_Ocupation_ElementarySchoolSampleText
        {
            get
            {
                return this.GetString("Registration_Ocupation_ElementarySchoolSampleText");
            }
        }

        public virtual string Registration_Ocupation_HighSchoolSampleText
        {
            get
            {
                return this.GetString("Registration_Ocupation_HighSchoolSampleText");
            }
        }

        public virtual string Registration_Ocupation_MiddleSchoolSampleText
        {
            get
            {
                return this.GetString("Registration_Ocupation_MiddleSchoolSampleText");
            }
        }

        public virtual string Registration_Ocupation_NotInSchoolSampleText
        {
            get
            {
                return this.GetString("Registration_Ocupation_NotInSchoolSampleText");
            }
        }

        /// <summary>
        /// OtherText and UniversityText sit beside the SampleText keys but are separate entries.
        /// </summary>
        public virtual string Registration_Ocupation_OtherText
        {
            get
            {
                return this.GetString("Registration_Ocupation_OtherText");
            }
        }

        public virtual string Registration_Ocupation_UniversitySampleText
        {
            get
            {
                return this.GetString("Registration_Ocupation_UniversitySampleText");
            }
        }

        public virtual string Registration_Ocupation_UniversityText
        {
            get
            {
                return this.GetString("Registration_Ocupation_UniversityText");
            }
        }

        /// <summary>
        /// The failure and success messages are two keys; which one is read is decided by the
        /// caller.
        /// </summary>
        public virtual string RegistrationManager_RegistrationCompletedWithFailure_Message
        {
            get
            {
                return this.GetString("RegistrationManager_RegistrationCompletedWithFailure_Message");
            }
        }

        public virtual string RegistrationManager_RegistrationCompletedWithSuccess_Message
        {
            get
            {
                return this.GetString("RegistrationManager_RegistrationCompletedWithSuccess_Message");
            }
        }

        public virtual string RemoveHighlight
        {
            get
            {
                return this.GetString("RemoveHighlight");
            }
        }

        public virtual string RemoveTermAppBarButtonLabel
        {
            get
            {
                return this.GetString("RemoveTermAppBarButtonLabel");
            }
        }

        public virtual string Rename
        {
            get
            {
                return this.GetString("Rename");
            }
        }

        /// <summary>
        /// RenameBookPopup_Information and RenameBookPopupTitle differ in whether an underscore
        /// follows "Popup", and each must be written as stored.
        /// </summary>
        public virtual string RenameBookPopup_Information
        {
            get
            {
                return this.GetString("RenameBookPopup_Information");
            }
        }

        public virtual string RenameBookPopupTitle
        {
            get
            {
                return this.GetString("RenameBookPopupTitle");
            }
        }

        public virtual string RenameCourseAppBarButtonLabel
        {
            get
            {
                return this.GetString("RenameCourseAppBarButtonLabel");
            }
        }

        public virtual string RenameCoursePopupTitle
        {
            get
            {
                return this.GetString("RenameCoursePopupTitle");
            }
        }

        /// <summary>
        /// RenamePopupButtonText is shared by name only; each Rename popup title has its own key.
        /// </summary>
        public virtual string RenamePopupButtonText
        {
            get
            {
                return this.GetString("RenamePopupButtonText");
            }
        }

        public virtual string RenameTermAppBarButtonLabel
        {
            get
            {
                return this.GetString("RenameTermAppBarButtonLabel");
            }
        }

        public virtual string RenameTermPopupTitle
        {
            get
            {
                return this.GetString("RenameTermPopupTitle");
            }
        }

        /// <summary>
        /// The Rental_ keys are mostly lowercase after the prefix, and case-sensitive matching
        /// requires them to stay that way.
        /// </summary>
        public virtual string Rental_book_expiring_dialog_content
        {
            get
            {
                return this.GetString("Rental_book_expiring_dialog_content");
            }
        }

        public virtual string Rental_book_expiring_dialog_ok
        {
            get
            {
                return this.GetString("Rental_book_expiring_dialog_ok");
            }
        }

        public virtual string Rental_book_expiring_dialog_title
        {
            get
            {
                return this.GetString("Rental_book_expiring_dialog_title");
            }
        }

        /// <summary>
        /// Rental_book_expiring_dialog_title_one_left is its own key, not the plain title key with
        /// a suffix added in code.
        /// </summary>
        public virtual string Rental_book_expiring_dialog_title_one_left
        {
            get
            {
                return this.GetString("Rental_book_expiring_dialog_title_one_left");
            }
        }

        /// <summary>
        /// Rental_days_left and Rental_days_left_last are two keys, and the caller picks between
        /// them.
        /// </summary>
        public virtual string Rental_days_left
        {
            get
            {
                return this.GetString("Rental_days_left");
            }
        }

        public virtual string Rental_days_left_last
        {
            get
            {
                return this.GetString("Rental_days_left_last");
            }
        }

        public virtual string Rental_expired_dialog_content
        {
            get
            {
                return this.GetString("Rental_expired_dialog_content");
            }
        }

        public virtual string Rental_expired_dialog_ok
        {
            get
            {
                return this.GetString("Rental_expired_dialog_ok");
            }
        }

        public virtual string Rental_expired_dialog_title
        {
            get
            {
                return this.GetString("Rental_expired_dialog_title");
            }
        }

        /// <summary>
        /// The ponr_zero content, ok and title keys are separate from PONR_Zero_Message and
        /// PONR_Zero_Title.
        /// </summary>
        public virtual string Rental_expired_ponr_zero_content
        {
            get
            {
                return this.GetString("Rental_expired_ponr_zero_content");
            }
        }

        public virtual string Rental_expired_ponr_zero_ok
        {
            get
            {
                return this.GetString("Rental_expired_ponr_zero_ok");
            }
        }

        public virtual string Rental_expired_ponr_zero_title
        {
            get
            {
                return this.GetString("Rental_expired_ponr_zero_title");
            }
        }

        public virtual string Rental_grace_period_dialog_content
        {
            get
            {
                return this.GetString("Rental_grace_period_dialog_content");
            }
        }

        public virtual string Rental_grace_period_dialog_ok
        {
            get
            {
                return this.GetString("Rental_grace_period_dialog_ok");
            }
        }

        public virtual string Rental_grace_period_dialog_title
        {
            get
            {
                return this.GetString("Rental_grace_period_dialog_title");
            }
        }

        /// <summary>
        /// Rental_grace_period_dialog_title_last and the plain title key are chosen between outside
        /// this class.
        /// </summary>
        public virtual string Rental_grace_period_dialog_title_last
        {
            get
            {
                return this.GetString("Rental_grace_period_dialog_title_last");
            }
        }

        public virtual string Rental_ponr_dialog_content
        {
            get
            {
                return this.GetString("Rental_ponr_dialog_content");
            }
        }

        public virtual string Rental_ponr_dialog_ok
        {
            get
            {
                return this.GetString("Rental_ponr_dialog_ok");
            }
        }

        public virtual string Rental_ponr_dialog_title
        {
            get
            {
                return this.GetString("Rental_ponr_dialog_title");
            }
        }

        public virtual string Rental_preview_only
        {
            get
            {
                return this.GetString("Rental_preview_only");
            }
        }

        /// <summary>
        /// RentalExpiredJournalInfo and RentalExpiredJournalSubheading parallel EmptyJournalInfo
        /// and EmptyJournalSubheading but are separate keys.
        /// </summary>
        public virtual string RentalExpiredJournalInfo
        {
            get
            {
                return this.GetString("RentalExpiredJournalInfo");
            }
        }

        public virtual string RentalExpiredJournalSubheading
        {
            get
            {
                return this.GetString("RentalExpiredJournalSubheading");
            }
        }

        /// <summary>
        /// The three ResetDevice keys are read independently.
        /// </summary>
        public virtual string ResetDeviceContent
        {
            get
            {
                return this.GetString("ResetDeviceContent");
            }
        }

        public virtual string ResetDeviceOk
        {
            get
            {
                return this.GetString("ResetDeviceOk");
            }
        }

        public virtual string ResetDeviceTitle
        {
            get
            {
                return this.GetString("ResetDeviceTitle");
            }
        }

        public virtual string ResetPassword
        {
            get
            {
                return this.GetString("ResetPassword");
            }
        }

        /// <summary>
        /// Results, NbResults and SearchResultsItemsFound are distinct keys.
        /// </summary>
        public virtual string Results
        {
            get
            {
                return this.GetString("Results");
            }
        }

        public virtual string RichTextBox_AddLink
        {
            get
            {
                return this.GetString("RichTextBox_AddLink");
            }
        }

        /// <summary>
        /// The key is matched exactly as written.
        /// </summary>
        public virtual string SammpleBookPrefix
        {
            get
            {
                return this.GetString("SammpleBookPrefix");
            }
        }

        public virtual string SampleBooksDownloadComplete
        {
            get
            {
                return this.GetString("SampleBooksDownloadComplete");
            }
        }

        public virtual string SampleMaterials
        {
            get
            {
                return this.GetString("SampleMaterials");
            }
        }

        public virtual string SampleTermText
        {
            get
            {
                return this.GetString("SampleTermText");
            }
        }

        /// <summary>
        /// SaveMobileNumber and UpdateMobileNumber are two labels under separate keys.
        /// </summary>
        public virtual string SaveMobileNumber
        {
            get
            {
                return this.GetString("SaveMobileNumber");
            }
        }

        public virtual string ScrubberFlyoutLabel
        {
            get
            {
                return this.GetString("ScrubberFlyoutLabel");
            }
        }

        public virtual string ScrubberPageLabel
        {
            get
            {
                return this.GetString("ScrubberPageLabel");
            }
        }

        /// <summary>
        /// The Search_InHighlights keys are separate from the FS colour keys, so the two filter
        /// lists can carry different wording.
        /// </summary>
        public virtual string Search_InHighlights_All
        {
            get
            {
                return this.GetString("Search_InHighlights_All");
            }
        }

        public virtual string Search_InHighlights_Blue
        {
            get
            {
                return this.GetString("Search_InHighlights_Blue");
            }
        }

        public virtual string Search_InHighlights_Green
        {
            get
            {
                return this.GetString("Search_InHighlights_Green");
            }
        }

        public virtual string Search_InHighlights_Mine
        {
            get
            {
                return this.GetString("Search_InHighlights_Mine");
            }
        }

        public virtual string Search_InHighlights_None
        {
            get
            {
                return this.GetString("Search_InHighlights_None");
            }
        }

        public virtual string Search_InHighlights_Pink
        {
            get
            {
                return this.GetString("Search_InHighlights_Pink");
            }
        }

        public virtual string Search_InHighlights_PurpleNotes
        {
            get
            {
                return this.GetString("Search_InHighlights_PurpleNotes");
            }
        }

        public virtual string Search_InHighlights_Red
        {
            get
            {
                return this.GetString("Search_InHighlights_Red");
            }
        }

        public virtual string Search_InHighlights_Yellow
        {
            get
            {
                return this.GetString("Search_InHighlights_Yellow");
            }
        }

        /// <summary>
        /// Search_MediaType_* labels are separate from FSAudio, FSFigure, FSTable, FSText and
        /// FSVideo.
        /// </summary>
        public virtual string Search_MediaType_Audio
        {
            get
            {
                return this.GetString("Search_MediaType_Audio");
            }
        }

        public virtual string Search_MediaType_Figure
        {
            get
            {
                return this.GetString("Search_MediaType_Figure");
            }
        }

        public virtual string Search_MediaType_Table
        {
            get
            {
                return this.GetString("Search_MediaType_Table");
            }
        }

        public virtual string Search_MediaType_Text
        {
            get
            {
                return this.GetString("Search_MediaType_Text");
            }
        }

        public virtual string Search_MediaType_Video
        {
            get
            {
                return this.GetString("Search_MediaType_Video");
            }
        }

        /// <summary>
        /// The Search_SearchIn keys name scopes as text only; no search is run here.
        /// </summary>
        public virtual string Search_SearchIn_AllMyStuff
        {
            get
            {
                return this.GetString("Search_SearchIn_AllMyStuff");
            }
        }

        public virtual string Search_SearchIn_Book
        {
            get
            {
                return this.GetString("Search_SearchIn_Book");
            }
        }

        public virtual string Search_SearchIn_Class
        {
            get
            {
                return this.GetString("Search_SearchIn_Class");
            }
        }

        public virtual string Search_SearchIn_Course
        {
            get
            {
                return this.GetString("Search_SearchIn_Course");
            }
        }

        public virtual string Search_SearchIn_Term
        {
            get
            {
                return this.GetString("Search_SearchIn_Term");
            }
        }

        public virtual string Search_SearchIn_Web
        {
            get
            {
                return this.GetString("Search_SearchIn_Web");
            }
        }

        public virtual string Search_SearchIn_Wikipedia
        {
            get
            {
                return this.GetString("Search_SearchIn_Wikipedia");
            }
        }

        public virtual string Search_term
        {
            get
            {
                return this.GetString("Search_term");
            }
        }

        public virtual string SearchAppBarButtonLabel
        {
            get
            {
                return this.GetString("SearchAppBarButtonLabel");
            }
        }

        /// <summary>
        /// SearchFewerOptions and SearchMoreOptions are a pair by naming only.
        /// </summary>
        public virtual string SearchFewerOptions
        {
            get
            {
                return this.GetString("SearchFewerOptions");
            }
        }

        public virtual string SearchMoreOptions
        {
            get
            {
                return this.GetString("SearchMoreOptions");
            }
        }

        /// <summary>
        /// SearchNoResults, SearchNoResultsFound and SearchNoResultsFoundTryExpandingYourSearch are
        /// three separate entries.
        /// </summary>
        public virtual string SearchNoResults
        {
            get
            {
                return this.GetString("SearchNoResults");
            }
        }

        public virtual string SearchNoResultsFound
        {
            get
            {
                return this.GetString("SearchNoResultsFound");
            }
        }

        public virtual string SearchNoResultsFoundTryExpandingYourSearch
        {
            get
            {
                return this.GetString("SearchNoResultsFoundTryExpandingYourSearch");
            }
        }

        /// <summary>
        /// The Many, One and Zero results formats are three keys, and choosing one by count is left
        /// to the caller.
        /// </summary>
        public virtual string SearchResults_ManyResultsFormat
        {
            get
            {
                return this.GetString("SearchResults_ManyResultsFormat");
            }
        }

        public virtual string SearchResults_OneResultFormat
        {
            get
            {
                return this.GetString("SearchResults_OneResultFormat");
            }
        }

        public virtual string SearchResults_Searching
        {
            get
            {
                return this.GetString("SearchResults_Searching");
            }
        }

        public virtual string SearchResults_TitleFormat
        {
            get
            {
                return this.GetString("SearchResults_TitleFormat");
            }
        }

        /// <summary>
        /// Returned exactly as stored, including any leading or trailing spaces in the resource
        /// value.
        /// </summary>
        public virtual string SearchResults_TitleSeparator
        {
            get
            {
                return this.GetString("SearchResults_TitleSeparator");
            }
        }

        public virtual string SearchResults_ZeroResultsFormat
        {
            get
            {
                return this.GetString("SearchResults_ZeroResultsFormat");
            }
        }

        public virtual string SearchResultsItemsFound
        {
            get
            {
                return this.GetString("SearchResultsItemsFound");
            }
        }

        /// <summary>
        /// Separate from SearchResults_Searching despite the similar text it may hold.
        /// </summary>
        public virtual string SearchResultsPage_SearchMetro_Searching
        {
            get
            {
                return this.GetString("SearchResultsPage_SearchMetro_Searching");
            }
        }

        /// <summary>
        /// The SelectionContextMenu keys are separate from the HighlightContextMenu ones.
        /// </summary>
        public virtual string SelectionContextMenu_Copy
        {
            get
            {
                return this.GetString("SelectionContextMenu_Copy");
            }
        }

        public virtual string SelectionContextMenu_MakeHighlight
        {
            get
            {
                return this.GetString("SelectionContextMenu_MakeHighlight");
            }
        }

        /// <summary>
        /// SelectSourceOfPicture and SelectSourceOfVideo are read independently.
        /// </summary>
        public virtual string SelectSourceOfPicture
        {
            get
            {
                return this.GetString("SelectSourceOfPicture");
            }
        }

        public virtual string SelectSourceOfVideo
        {
            get
            {
                return this.GetString("SelectSourceOfVideo");
            }
        }

        /// <summary>
        /// SelfSelection_None is separate from FSNone, MobilePhone_None and
        /// Search_InHighlights_None.
        /// </summary>
        public virtual string SelfSelection_None
        {
            get
            {
                return this.GetString("SelfSelection_None");
            }
        }

        public virtual string SelfSelection_PleaseSelectRole
        {
            get
            {
                return this.GetString("SelfSelection_PleaseSelectRole");
            }
        }

        public virtual string Settings_About_AboutEvvezo
        {
            get
            {
                return this.GetString("Settings_About_AboutEvvezo");
            }
        }

        /// <summary>
        /// Returned unformatted; version and build values are inserted by the caller.
        /// </summary>
        public virtual string Settings_About_VersionBuildFormat
        {
            get
            {
                return this.GetString("Settings_About_VersionBuildFormat");
            }
        }

        /// <summary>
        /// The Settings_ keys cover several sections, and each one is looked up on its own.
        /// </summary>
        public virtual string Settings_Account_Join
        {
            get
            {
                return this.GetString("Settings_Account_Join");
            }
        }

        public virtual string Settings_Account_Join_Details
        {
            get
            {
                return this.GetString("Settings_Account_Join_Details");
            }
        }

        public virtual string Settings_Account_SignIn
        {
            get
            {
                return this.GetString("Settings_Account_SignIn");
            }
        }

        public virtual string Settings_Account_Username
        {
            get
            {
                return this.GetString("Settings_Account_Username");
            }
        }

        public virtual string Settings_ClaimEbook
        {
            get
            {
                return this.GetString("Settings_ClaimEbook");
            }
        }

        public virtual string Settings_JoinGroup
        {
            get
            {
                return this.GetString("Settings_JoinGroup");
            }
        }

        public virtual string Settings_JoinGroup_Details
        {
            get
            {
                return this.GetString("Settings_JoinGroup_Details");
            }
        }

        public virtual string Settings_Legal
        {
            get
            {
                return this.GetString("Settings_Legal");
            }
        }

        public virtual string Settings_OpenSourceLicenses
        {
            get
            {
                return this.GetString("Settings_OpenSourceLicenses");
            }
        }

        /// <summary>
        /// The Settings_Proxy keys only supply labels; none of them reads or writes proxy
        /// configuration.
        /// </summary>
        public virtual string Settings_Proxy_AuthenticationDetails
        {
            get
            {
                return this.GetString("Settings_Proxy_AuthenticationDetails");
            }
        }

        public virtual string Settings_Proxy_Configuration
        {
            get
            {
                return this.GetString("Settings_Proxy_Configuration");
            }
        }

        public virtual string Settings_Proxy_GoToSystemProxy
        {
            get
            {
                return this.GetString("Settings_Proxy_GoToSystemProxy");
            }
        }

        public virtual string Settings_Proxy_IsEnabled
        {
            get
            {
                return this.GetString("Settings_Proxy_IsEnabled");
            }
        }

        public virtual string Settings_Proxy_IsEnabled_Text
        {
            get
            {
                return this.GetString("Settings_Proxy_IsEnabled_Text");
            }
        }

        public virtual string Settings_Proxy_NotSet
        {
            get
            {
                return this.GetString("Settings_Proxy_NotSet");
            }
        }

        public virtual string Settings_Proxy_Save
        {
            get
            {
                return this.GetString("Settings_Proxy_Save");
            }
        }

        public virtual string Settings_Proxy_Server
        {
            get
            {
                return this.GetString("Settings_Proxy_Server");
            }
        }

        public virtual string Settings_Proxy_Title
        {
            get
            {
                return this.GetString("Settings_Proxy_Title");
            }
        }

        public virtual string Settings_Redeem_Details
        {
            get
            {
                return this.GetString("Settings_Redeem_Details");
            }
        }

        public virtual string Settings_Redeem_OK
        {
            get
            {
                return this.GetString("Settings_Redeem_OK");
            }
        }

        /// <summary>
        /// The four Settings_Section keys are headers read independently.
        /// </summary>
        public virtual string Settings_Section_About
        {
            get
            {
                return this.GetString("Settings_Section_About");
            }
        }

        public virtual string Settings_Section_MyAccount
        {
            get
            {
                return this.GetString("Settings_Section_MyAccount");
            }
        }

        public virtual string Settings_Section_Proxy
        {
            get
            {
                return this.GetString("Settings_Section_Proxy");
            }
        }

        public virtual string Settings_Section_SyncContent
        {
            get
            {
                return this.GetString("Settings_Section_SyncContent");
            }
        }

        public virtual string Settings_SyncWithPublishers
        {
            get
            {
                return this.GetString("Settings_SyncWithPublishers");
            }
        }

        public virtual string Settings_Title
        {
            get
            {
                return this.GetString("Settings_Title");
            }
        }

        public virtual string SettingsAppBarButtonLabel
        {
            get
            {
                return this.GetString("SettingsAppBarButtonLabel");
            }
        }

        /// <summary>
        /// Returned as raw text; no HTML is parsed or escaped here.
        /// </summary>
        public virtual string SettingsPanel_HelpHtmlContent
        {
            get
            {
                return this.GetString("SettingsPanel_HelpHtmlContent");
            }
        }

        public virtual string SettingsPanel_MyAccount
        {
            get
            {
                return this.GetString("SettingsPanel_MyAccount");
            }
        }

        /// <summary>
        /// Returned as stored; the signed-in name is inserted elsewhere.
        /// </summary>
        public virtual string SettingsPanel_MyAccount_SignedInAs
        {
            get
            {
                return this.GetString("SettingsPanel_MyAccount_SignedInAs");
            }
        }

        public virtual string SettingsPanel_RedeemCodeCommandTitle
        {
            get
            {
                return this.GetString("SettingsPanel_RedeemCodeCommandTitle");
            }
        }

        public virtual string SettingsPanel_RedeemCodePanelTitle
        {
            get
            {
                return this.GetString("SettingsPanel_RedeemCodePanelTitle");
            }
        }

        /// <summary>
        /// Text only; no sync is started here.
        /// </summary>
        public virtual string SettingsPanel_SyncWithEvremexCommandText
        {
            get
            {
                return this.GetString("SettingsPanel_SyncWithEvremexCommandText");
            }
        }

        public virtual string SettingsPanel_SyncWithServerDetails
        {
            get
            {
                return this.GetString("SettingsPanel_SyncWithServerDetails");
            }
        }

        public virtual string SettingsPanel_SyncWithServerTitle
        {
            get
            {
                return this.GetString("SettingsPanel_SyncWithServerTitle");
            }
        }

        public virtual string SettingsPanel_Title
        {
            get
            {
                return this.GetString("SettingsPanel_Title");
            }
        }

        /// <summary>
        /// Share_Login_Text and Share_Login_Title are distinct from ShareLoginText and
        /// ShareLoginTitle, which differ only by underscores.
        /// </summary>
        public virtual string Share_Login_Text
        {
            get
            {
                return this.GetString("Share_Login_Text");
            }
        }

        public virtual string Share_Login_Title
        {
            get
            {
                return this.GetString("Share_Login_Title");
            }
        }

        public virtual string Share_ReadingChapterInBookUsingEvvezo
        {
            get
            {
                return this.GetString("Share_ReadingChapterInBookUsingEvvezo");
            }
        }

        public virtual string ShareAppBarButtonLabel
        {
            get
            {
                return this.GetString("ShareAppBarButtonLabel");
            }
        }

        /// <summary>
        /// Matched separately from Share_Login_Text, so the two can hold different values.
        /// </summary>
        public virtual string ShareLoginText
        {
            get
            {
                return this.GetString("ShareLoginText");
            }
        }

        public virtual string ShareLoginTitle
        {
            get
            {
                return this.GetString("ShareLoginTitle");
            }
        }

        public virtual string SignIn
        {
            get
            {
                return this.GetString("SignIn");
            }
        }

        /// <summary>
        /// The five numbered SignIn_Agreement keys are read separately; putting the pieces together
        /// in order is up to the caller.
        /// </summary>
        public virtual string SignIn_Agreement1_IAgreeToThe
        {
            get
            {
                return this.GetString("SignIn_Agreement1_IAgreeToThe");
            }
        }

        public virtual string SignIn_Agreement2_TermsOfUse
        {
            get
            {
                return this.GetString("SignIn_Agreement2_TermsOfUse");
            }
        }

        public virtual string SignIn_Agreement3_And
        {
            get
            {
                return this.GetString("SignIn_Agreement3_And");
            }
        }

        public virtual string SignIn_Agreement4_EULA
        {
            get
            {
                return this.GetString("SignIn_Agreement4_EULA");
            }
        }

        public virtual string SignIn_Agreement5_Suffix
        {
            get
            {
                return this.GetString("SignIn_Agreement5_Suffix");
            }
        }

        /// <summary>
        /// The SignIn_Clever keys are looked up one at a time, each exactly as written.
        /// </summary>
        public virtual string SignIn_Clever_InstantLoginApiErrorToastTitle
        {
            get
            {
                return this.GetString("SignIn_Clever_InstantLoginApiErrorToastTitle");
            }
        }

        public virtual string SignIn_Clever_InstantLoginStartingToastDetails
        {
            get
            {
                return this.GetString("SignIn_Clever_InstantLoginStartingToastDetails");
            }
        }

        public virtual string SignIn_Clever_InstantLoginStartingToastTitle
        {
            get
            {
                return this.GetString("SignIn_Clever_InstantLoginStartingToastTitle");
            }
        }

        public virtual string SignIn_Clever_SchoolCredentialsQuestionText
        {
            get
            {
                return this.GetString("SignIn_Clever_SchoolCredentialsQuestionText");
            }
        }

        public virtual string SignIn_Clever_SchoolCredentialsText
        {
            get
            {
                return this.GetString("SignIn_Clever_SchoolCredentialsText");
            }
        }

        public virtual string SignIn_Clever_SignInText
        {
            get
            {
                return this.GetString("SignIn_Clever_SignInText");
            }
        }

        /// <summary>
        /// The SignIn_ form labels are fixed texts; no credentials are handled here.
        /// </summary>
        public virtual string SignIn_Details
        {
            get
            {
                return this.GetString("SignIn_Details");
            }
        }

        public virtual string SignIn_DontHaveAnAccount
        {
            get
            {
                return this.GetString("SignIn_DontHaveAnAccount");
            }
        }

        public virtual string SignIn_Email
        {
            get
            {
                return this.GetString("SignIn_Email");
            }
        }

        /// <summary>
        /// Each SignIn_Error key is a separate message, chosen by the caller.
        /// </summary>
        public virtual string SignIn_Error_DidntAgreeToTerms
        {
            get
            {
                return this.GetString("SignIn_Error_DidntAgreeToTerms");
            }
        }

        public virtual string SignIn_Error_InvalidEmail
        {
            get
            {
                return this.GetString("SignIn_Error_InvalidEmail");
            }
        }

        public virtual string SignIn_Error_MissingEmail
        {
            get
            {
                return this.GetString("SignIn_Error_MissingEmail");
            }
        }

        public virtual string SignIn_Error_MissingPassword
        {
            get
            {
                return this.GetString("SignIn_Error_MissingPassword");
            }
        }

        public virtual string SignIn_Error_NetworkError
        {
            get
            {
                return this.GetString("SignIn_Error_NetworkError");
            }
        }

        public virtual string SignIn_Error_UnexpectedError
        {
            get
            {
                return this.GetString("SignIn_Error_UnexpectedError");
            }
        }

        public virtual string SignIn_Password
        {
            get
            {
                return this.GetString("SignIn_Password");
            }
        }

        /// <summary>
        /// The Recover body texts for error and success are two keys; the title is a third.
        /// </summary>
        public virtual string SignIn_Recover_NotificationBodyOnError
        {
            get
            {
                return this.GetString("SignIn_Recover_NotificationBodyOnError");
            }
        }

        public virtual string SignIn_Recover_NotificationBodyOnSuccess
        {
            get
            {
                return this.GetString("SignIn_Recover_NotificationBodyOnSuccess");
            }
        }

        public virtual string SignIn_Recover_NotificationTitle
        {
            get
            {
                return this.GetString("SignIn_Recover_NotificationTitle");
            }
        }

        public virtual string SignIn_Register
        {
            get
            {
                return this.GetString("SignIn_Register");
            }
        }

        /// <summary>
        /// SigninButtonLabel uses a lowercase "in", unlike SignIn and the SignIn_ keys, and must
        /// match its resource exactly.
        /// </summary>
        public virtual string SigninButtonLabel
        {
            get
            {
                return this.GetString("SigninButtonLabel");
            }
        }

        public virtual string SignInFailure
        {
            get
            {
                return this.GetString("SignInFailure");
            }
        }

        public virtual string SignInOrRegisterToAccessContent
        {
            get
            {
                return this.GetString("SignInOrRegisterToAccessContent");
            }
        }

        public virtual string SignInPageTitle
        {
            get
            {
                return this.GetString("SignInPageTitle");
            }
        }

        /// <summary>
        /// SignInRequired_Message and SignInRequired_Title are independent lookups.
        /// </summary>
        public virtual string SignInRequired_Message
        {
            get
            {
                return this.GetString("SignInRequired_Message");
            }
        }

        public virtual string SignInRequired_Title
        {
            get
            {
                return this.GetString("SignInRequired_Title");
            }
        }

        public virtual string SignInSuccessful
        {
            get
            {
                return this.GetString("SignInSuccessful");
            }
        }

        /// <summary>
        /// Returned as stored; no template filling happens here.
        /// </summary>
        public virtual string SignInTemplate
        {
            get
            {
                return this.GetString("SignInTemplate");
            }
        }

        /// <summary>
        /// The key is matched exactly as written.
        /// </summary>
        public virtual string Smarltinks_GeometricLocationTitle
        {
            get
            {
                return this.GetString("Smarltinks_GeometricLocationTitle");
            }
        }

        /// <summary>
        /// The Added and Deleted smartlink notifications each have a content key and a header key.
        /// </summary>
        public virtual string SmartlinkBar_Notifications_AddedSmartlinkContent
        {
            get
            {
                return this.GetString("SmartlinkBar_Notifications_AddedSmartlinkContent");
            }
        }

        public virtual string SmartlinkBar_Notifications_AddedSmartlinkHeader
        {
            get
            {
                return this.GetString("SmartlinkBar_Notifications_AddedSmartlinkHeader");
            }
        }

        public virtual string SmartlinkBar_Notifications_DeletedSmartlinkContent
        {
            get
            {
                return this.GetString("SmartlinkBar_Notifications_DeletedSmartlinkContent");
            }
        }

        public virtual string SmartlinkBar_Notifications_DeletedSmartlinkHeader
        {
            get
            {
                return this.GetString("SmartlinkBar_Notifications_DeletedSmartlinkHeader");
            }
        }

        /// <summary>
        /// Smartlinks and the Smartlinks_ keys are looked up independently.
        /// </summary>
        public virtual string Smartlinks
        {
            get
            {
                return this.GetString("Smartlinks");
            }
        }

        public virtual string Smartlinks_AdditionalChapterSmartlinks
        {
            get
            {
                return this.GetString("Smartlinks_AdditionalChapterSmartlinks");
            }
        }

        public virtual string Smartlinks_AtLocation
        {
            get
            {
                return this.GetString("Smartlinks_AtLocation");
            }
        }

        public virtual string Smartlinks_CantConnectToTheInternet
        {
            get
            {
                return this.GetString("Smartlinks_CantConnectToTheInternet");
            }
        }

        public virtual string Smartlinks_DidntFindAnyDefinitions
        {
            get
            {
                return this.GetString("Smartlinks_DidntFindAnyDefinitions");
            }
        }

        public virtual string Smartlinks_ExternalLink
        {
            get
            {
                return this.GetString("Smartlinks_ExternalLink");
            }
        }

        public virtual string Smartlinks_FailedToLoadPronunciation
        {
            get
            {
                return this.GetString("Smartlinks_FailedToLoadPronunciation");
            }
        }

        public virtual string Smartlinks_InHighlight
        {
            get
            {
                return this.GetString("Smartlinks_InHighlight");
            }
        }

        public virtual string Smartlinks_Loading
        {
            get
            {
                return this.GetString("Smartlinks_Loading");
            }
        }

        public virtual string Smartlinks_LoadingSmartSearchResults
        {
            get
            {
                return this.GetString("Smartlinks_LoadingSmartSearchResults");
            }
        }

        public virtual string Smartlinks_LookingForDefinitions
        {
            get
            {
                return this.GetString("Smartlinks_LookingForDefinitions");
            }
        }

        public virtual string Smartlinks_OnThisPage
        {
            get
            {
                return this.GetString("Smartlinks_OnThisPage");
            }
        }

        /// <summary>
        /// The three SmartlinksUnavailable keys (plain, InChapter, OnPage) are separate, and the
        /// caller picks the one that applies.
        /// </summary>
        public virtual string Smartlinks_SmartlinksUnavailable
        {
            get
            {
                return this.GetString("Smartlinks_SmartlinksUnavailable");
            }
        }

        public virtual string Smartlinks_SmartlinksUnavailable_InChapter
        {
            get
            {
                return this.GetString("Smartlinks_SmartlinksUnavailable_InChapter");
            }
        }

        public virtual string Smartlinks_SmartlinksUnavailable_OnPage
        {
            get
            {
                return this.GetString("Smartlinks_SmartlinksUnavailable_OnPage");
            }
        }

        /// <summary>
        /// Smartlinks_Wordnik_Examples and SmartlinksBar_WordnickCountDefinitions are matched
        /// exactly as written, each with its own spelling.
        /// </summary>
        public virtual string Smartlinks_Wordnik_Examples
        {
            get
            {
                return this.GetString("Smartlinks_Wordnik_Examples");
            }
        }

        public virtual string SmartlinksBar_Show
        {
            get
            {
                return this.GetString("SmartlinksBar_Show");
            }
        }

        public virtual string SmartlinksBar_WordnickCountDefinitions
        {
            get
            {
                return this.GetString("SmartlinksBar_WordnickCountDefinitions");
            }
        }

        public virtual string SmartlinksGlossaryDefinition
        {
            get
            {
                return this.GetString("SmartlinksGlossaryDefinition");
            }
        }

        public virtual string SmartlinksPopupNewSmartLink
        {
            get
            {
                return this.GetString("SmartlinksPopupNewSmartLink");
            }
        }

        /// <summary>
        /// SmartSearchResultsNotAvailable, its Title key and its TitleFormat key are three entries,
        /// and the format one is returned unfilled.
        /// </summary>
        public virtual string SmartSearchResultsNotAvailable
        {
            get
            {
                return this.GetString("SmartSearchResultsNotAvailable");
            }
        }

        public virtual string SmartSearchResultsNotAvailableTitle
        {
            get
            {
                return this.GetString("SmartSearchResultsNotAvailableTitle");
            }
        }

        public virtual string SmartSearchResultsNotAvailableTitleFormat
        {
            get
            {
                return this.GetString("SmartSearchResultsNotAvailableTitleFormat");
            }
        }

        /// <summary>
        /// SplashScreen_Loading_PleaseWait is separate from Smartlinks_Loading.
        /// </summary>
        public virtual string SplashScreen_Loading_PleaseWait
        {
            get
            {
                return this.GetString("SplashScreen_Loading_PleaseWait");
            }
        }

        public virtual string SplashWindow_Title
        {
            get
            {
                return this.GetString("SplashWindow_Title");
            }
        }

        /// <summary>
        /// The delete-sticky confirmation content and title are read independently.
        /// </summary>
        public virtual string StickyNotePopup_DeleteStickyConfirmation_Content
        {
            get
            {
                return this.GetString("StickyNotePopup_DeleteStickyConfirmation_Content");
            }
        }

        public virtual string StickyNotePopup_DeleteStickyConfirmation_Title
        {
            get
            {
                return this.GetString("StickyNotePopup_DeleteStickyConfirmation_Title");
            }
        }

        /// <summary>
        /// An all-lowercase key, matched exactly as written, like instructor and other.
        /// </summary>
        public virtual string student
        {
            get
            {
                return this.GetString("student");
            }
        }

        public virtual string Sync
        {
            get
            {
                return this.GetString("Sync");
            }
        }

        /// <summary>
        /// The key is matched exactly as written.
        /// </summary>
        public virtual string SyncSuccesful
        {
            get
            {
                return this.GetString("SyncSuccesful");
            }
        }

        /// <summary>
        /// SyncWithEvremex connectivity texts are separate from the general NoConnectivity pair.
        /// </summary>
        public virtual string SyncWithEvremex_NoConnectivityContent
        {
            get
            {
                return this.GetString("SyncWithEvremex_NoConnectivityContent");
            }
        }

        public virtual string SyncWithEvremex_NoConnectivityTitle
        {
            get
            {
                return this.GetString("SyncWithEvremex_NoConnectivityTitle");
            }
        }

        /// <summary>
        /// TableOfContentsText and Contents are distinct keys.
        /// </summary>
        public virtual string TableOfContentsText
        {
            get
            {
                return this.GetString("TableOfContentsText");
            }
        }

        /// <summary>
        /// TapToDownload and TapToSignIn are independent labels.
        /// </summary>
        public virtual string TapToDownload
        {
            get
            {
                return this.GetString("TapToDownload");
            }
        }

        public virtual string TapToSignIn
        {
            get
            {
                return this.GetString("TapToSignIn");
            }
        }

        public virtual string TermName
        {
            get
            {
                return this.GetString("TermName");
            }
        }

        public virtual string TermsLoadedText
        {
            get
            {
                return this.GetString("TermsLoadedText");
            }
        }

        /// <summary>
        /// TermsofUse and SignIn_Agreement2_TermsOfUse differ in case and are two keys.
        /// </summary>
        public virtual string TermsofUse
        {
            get
            {
                return this.GetString("TermsofUse");
            }
        }

        public virtual string TermsofUse_AfterIAgreeToThe
        {
            get
            {
                return this.GetString("TermsofUse_AfterIAgreeToThe");
            }
        }

        /// <summary>
        /// Returned as a plain string; no URI object is created here.
        /// </summary>
        public virtual string TermsUri
        {
            get
            {
                return this.GetString("TermsUri");
            }
        }

        /// <summary>
        /// The TermType keys are fixed labels; nothing here maps them to term lengths.
        /// </summary>
        public virtual string TermType_Custom
        {
            get
            {
                return this.GetString("TermType_Custom");
            }
        }

        public virtual string TermType_Quarter
        {
            get
            {
                return this.GetString("TermType_Quarter");
            }
        }

        public virtual string TermType_Semester
        {
            get
            {
                return this.GetString("TermType_Semester");
            }
        }

        public virtual string TermType_Session
        {
            get
            {
                return this.GetString("TermType_Session");
            }
        }

        /// <summary>
        /// The four TermValue keys are read independently and in no fixed order.
        /// </summary>
        public virtual string TermValue_Fall
        {
            get
            {
                return this.GetString("TermValue_Fall");
            }
        }

        public virtual string TermValue_Spring
        {
            get
            {
                return this.GetString("TermValue_Spring");
            }
        }

        public virtual string TermValue_Summer
        {
            get
            {
                return this.GetString("TermValue_Summer");
            }
        }

        public virtual string TermValue_Winter
        {
            get
            {
                return this.GetString("TermValue_Winter");
            }
        }

        public virtual string TextBooksTitle
        {
            get
            {
                return this.GetString("TextBooksTitle");
            }
        }

        /// <summary>
        /// ThreeDModel and ThreeDNotSupported are separate entries.
        /// </summary>
        public virtual string ThreeDModel
        {
            get
            {
                return this.GetString("ThreeDModel");
            }
        }

        public virtual string ThreeDNotSupported
        {
            get
            {
                return this.GetString("ThreeDNotSupported");
            }
        }

        /// <summary>
        /// Returned unformatted; the book title is inserted by the caller.
        /// </summary>
        public virtual string Toast_BookDownloaded_TitleFormat
        {
            get
            {
                return this.GetString("Toast_BookDownloaded_TitleFormat");
            }
        }

        public virtual string ToastNotification_Close_all
        {
            get
            {
                return this.GetString("ToastNotification_Close_all");
            }
        }

        /// <summary>
        /// The only ToastNotification key besides Close_all, looked up on its own.
        /// </summary>
        public virtual string ToastNotification_InternetRequiredForFeatures
        {
            get
            {
                return this.GetString("ToastNotification_InternetRequiredForFeatures");
            }
        }

        /// <summary>
        /// TOC_JumpTo and TOC_JumpToPage are two keys, separate from EPUBJumpToPlaceholderText.
        /// </summary>
        public virtual string TOC_JumpTo
        {
            get
            {
                return this.GetString("TOC_JumpTo");
            }
        }

        public virtual string TOC_JumpToPage
        {
            get
            {
                return this.GetString("TOC_JumpToPage");
            }
        }

        /// <summary>
        /// The TOC_NoBookmarks content and title are separate from NoBookmarksAdded.
        /// </summary>
        public virtual string TOC_NoBookmarks_Content
        {
            get
            {
                return this.GetString("TOC_NoBookmarks_Content");
            }
        }

        public virtual string TOC_NoBookmarks_Title
        {
            get
            {
                return this.GetString("TOC_NoBookmarks_Title");
            }
        }

        /// <summary>
        /// The Toc keys are fixed section labels; no table of contents is built here.
        /// </summary>
        public virtual string TocCover
        {
            get
            {
                return this.GetString("TocCover");
            }
        }

        public virtual string TocCredits
        {
            get
            {
                return this.GetString("TocCredits");
            }
        }

        public virtual string TocEnd
        {
            get
            {
                return this.GetString("TocEnd");
            }
        }

        /// <summary>
        /// TocFormat and TocItemFormat are returned raw, and their placeholders are filled
        /// elsewhere.
        /// </summary>
        public virtual string TocFormat
        {
            get
            {
                return this.GetString("TocFormat");
            }
        }

        public virtual string TocIntro
        {
            get
            {
                return this.GetString("TocIntro");
            }
        }

        public virtual string TocItemFormat
        {
            get
            {
                return this.GetString("TocItemFormat");
            }
        }

        public virtual string TocSolutions
        {
            get
            {
                return this.GetString("TocSolutions");
            }
        }

        public virtual string UnhideContents_Show
        {
            get
            {
                return this.GetString("UnhideContents_Show");
            }
        }

        /// <summary>
        /// The UniversalSearch keys are grouped by scope but each is read independently.
        /// </summary>
        public virtual string UniversalSearch_BookSearch_NoResultsMatchQuery
        {
            get
            {
                return this.GetString("UniversalSearch_BookSearch_NoResultsMatchQuery");
            }
        }

        /// <summary>
        /// The XQueryFormat keys are returned unformatted; the query text is inserted by the
        /// caller.
        /// </summary>
        public virtual string UniversalSearch_BookSearchForXQueryFormat
        {
            get
            {
                return this.GetString("UniversalSearch_BookSearchForXQueryFormat");
            }
        }

        /// <summary>
        /// The NameWhenNotAvailable keys supply fallback names; deciding when a name is unavailable
        /// is not done here.
        /// </summary>
        public virtual string UniversalSearch_BookSearchNameWhenNotAvailable
        {
            get
            {
                return this.GetString("UniversalSearch_BookSearchNameWhenNotAvailable");
            }
        }

        public virtual string UniversalSearch_BookSearchPlaceholderFormat
        {
            get
            {
                return this.GetString("UniversalSearch_BookSearchPlaceholderFormat");
            }
        }

        public virtual string UniversalSearch_ClassSearchForXQueryFormat
        {
            get
            {
                return this.GetString("UniversalSearch_ClassSearchForXQueryFormat");
            }
        }

        public virtual string UniversalSearch_ClassSearchNameWhenNotAvailable
        {
            get
            {
                return this.GetString("UniversalSearch_ClassSearchNameWhenNotAvailable");
            }
        }

        public virtual string UniversalSearch_ClassSearchPlaceholderFormat
        {
            get
            {
                return this.GetString("UniversalSearch_ClassSearchPlaceholderFormat");
            }
        }

        public virtual string UniversalSearch_LibrarySearchForXQueryFormat
        {
            get
            {
                return this.GetString("UniversalSearch_LibrarySearchForXQueryFormat");
            }
        }

        public virtual string UniversalSearch_LibrarySearchName
        {
            get
            {
                return this.GetString("UniversalSearch_LibrarySearchName");
            }
        }

        public virtual string UniversalSearch_LibrarySearchPlaceholder
        {
            get
            {
                return this.GetString("UniversalSearch_LibrarySearchPlaceholder");
            }
        }

        /// <summary>
        /// The NewClass keys are separate from the ClassSearch keys, so both sets can be worded
        /// differently.
        /// </summary>
        public virtual string UniversalSearch_NewClassSearchForXQueryFormat
        {
            get
            {
                return this.GetString("UniversalSearch_NewClassSearchForXQueryFormat");
            }
        }

        public virtual string UniversalSearch_NewClassSearchNameWhenNotAvailable
        {
            get
            {
                return this.GetString("UniversalSearch_NewClassSearchNameWhenNotAvailable");
            }
        }

        public virtual string UniversalSearch_ScopeSelection_HighlightsAndNotes
        {
            get
            {
                return this.GetString("UniversalSearch_ScopeSelection_HighlightsAndNotes");
            }
        }

        public virtual string UniversalSearch_ScopeSelection_MediaTypes
        {
            get
            {
                return this.GetString("UniversalSearch_ScopeSelection_MediaTypes");
            }
        }

        public virtual string UniversalSearch_SearchClassPlaceholderFormat
        {
            get
            {
                return this.GetString("UniversalSearch_SearchClassPlaceholderFormat");
            }
        }

        public virtual string UniversalSearch_WebSearchPlaceholder
        {
            get
            {
                return this.GetString("UniversalSearch_WebSearchPlaceholder");
            }
        }

        public virtual string UniversalSearch_WikipediaSearchPlaceholder
        {
            get
            {
                return this.GetString("UniversalSearch_WikipediaSearchPlaceholder");
            }
        }

        /// <summary>
        /// UniversalSearchBar_Search_PlaceholderText is separate from the per-scope placeholders
        /// above.
        /// </summary>
        public virtual string UniversalSearchBar_Search_PlaceholderText
        {
            get
            {
                return this.GetString("UniversalSearchBar_Search_PlaceholderText");
            }
        }

        /// <summary>
        /// Update, UpdateNow and ForceUpdateTitle are distinct keys.
        /// </summary>
        public virtual string Update
        {
            get
            {
                return this.GetString("Update");
            }
        }

        public virtual string UpdateMobileNumber
        {
            get
            {
                return this.GetString("UpdateMobileNumber");
            }
        }

        public virtual string UpdateNow
        {
            get
            {
                return this.GetString("UpdateNow");
            }
        }

        public virtual string Username
        {
            get
            {
                return this.GetString("Username");
            }
        }

        /// <summary>
        /// Returned raw; first and last names are inserted by the caller.
        /// </summary>
        public virtual string UserNameFormat_First_Last
        {
            get
            {
                return this.GetString("UserNameFormat_First_Last");
            }
        }

        /// <summary>
        /// UserPhone_CurrentNumber and UserPhone_SimplyText are independent lookups.
        /// </summary>
        public virtual string UserPhone_CurrentNumber
        {
            get
            {
                return this.GetString("UserPhone_CurrentNumber");
            }
        }

        public virtual string UserPhone_SimplyText
        {
            get
            {
                return this.GetString("UserPhone_SimplyText");
            }
        }

        public virtual string WaitingToDownload
        {
            get
            {
                return this.GetString("WaitingToDownload");
            }
        }

        public virtual string Web
        {
            get
            {
                return this.GetString("Web");
            }
        }

        /// <summary>
        /// WebSmartlink and Web are separate keys.
        /// </summary>
        public virtual string WebSmartlink
        {
            get
            {
                return this.GetString("WebSmartlink");
            }
        }

        public virtual string WebView_OpenInBrowser
        {
            get
            {
                return this.GetString("WebView_OpenInBrowser");
            }
        }

        /// <summary>
        /// The six WebViewer_BottomAppBar keys are button labels read one at a time; no navigation
        /// happens here.
        /// </summary>
        public virtual string WebViewer_BottomAppBar_Back
        {
            get
            {
                return this.GetString("WebViewer_BottomAppBar_Back");
            }
        }

        public virtual string WebViewer_BottomAppBar_Delete
        {
            get
            {
                return this.GetString("WebViewer_BottomAppBar_Delete");
            }
        }

        public virtual string WebViewer_BottomAppBar_Forward
        {
            get
            {
                return this.GetString("WebViewer_BottomAppBar_Forward");
            }
        }

        public virtual string WebViewer_BottomAppBar_Go
        {
            get
            {
                return this.GetString("WebViewer_BottomAppBar_Go");
            }
        }

        public virtual string WebViewer_BottomAppBar_Refresh
        {
            get
            {
                return this.GetString("WebViewer_BottomAppBar_Refresh");
            }
        }

        public virtual string WebViewer_BottomAppBar_Save
        {
            get
            {
                return this.GetString("WebViewer_BottomAppBar_Save");
            }
        }

        /// <summary>
        /// Wrong_Time_Message and Wrong_Time_Title are a pair by name only.
        /// </summary>
        public virtual string Wrong_Time_Message
        {
            get
            {
                return this.GetString("Wrong_Time_Message");
            }
        }

        public virtual string Wrong_Time_Title
        {
            get
            {
                return this.GetString("Wrong_Time_Title");
            }
        }

        /// <summary>
        /// Text only; no URL is checked here.
        /// </summary>
        public virtual string WrongUrlFormat
        {
            get
            {
                return this.GetString("WrongUrlFormat");
            }
        }

        /// <summary>
        /// Separate from CantUndo near the top, so the two can hold different texts.
        /// </summary>
        public virtual string YouCantUndo
        {
            get
            {
                return this.GetString("YouCantUndo");
            }
        }

        /// <summary>
        /// The Your…WaterMark keys use "WaterMark", which case-sensitive matching treats as
        /// different from "Watermark".
        /// </summary>
        public virtual string YourEmailAddressWaterMark
        {
            get
            {
                return this.GetString("YourEmailAddressWaterMark");
            }
        }

        public virtual string YourFirstNameWaterMark
        {
            get
            {
                return this.GetString("YourFirstNameWaterMark");
            }
        }

        /// <summary>
        /// YourGender is independent of the Female and Male keys.
        /// </summary>
        public virtual string YourGender
        {
            get
            {
                return this.GetString("YourGender");
            }
        }

        public virtual string YourLastNameWaterMark
        {
            get
            {
                return this.GetString("YourLastNameWaterMark");
            }
        }

        public virtual string YourPasswordWaterMark
        {
            get
            {
                return this.GetString("YourPasswordWaterMark");
            }
        }

        public virtual string YourUniversity
        {
            get
            {
                return this.GetString("YourUniversity");
            }
        }

        /// <summary>
        /// Like every getter here, this repeats the lookup on each read, so two reads with a
        /// Culture change in between can return different languages.
        /// </summary>
        public virtual string YourYearInSchool
        {
            get
            {
                return this.GetString("YourYearInSchool");
            }
        }
    }
}
