namespace Misc
{
    /// <summary>
    /// Each state maps to a lowercase string through EnumStringValue, so changing a string breaks
    /// values already stored.
    /// </summary>
    public enum BookState
    {
        [EnumStringValue("new")]
        New,
        [EnumStringValue("installed")]
        Installed,
        [EnumStringValue("waiting")]
        Waiting,
        [EnumStringValue("drmDeviceInit")]
        DrmDeviceInit,
        [EnumStringValue("downloading")]
        Downloading,
        [EnumStringValue("paused")]
        Paused,
        [EnumStringValue("active")]
        Active,
        // The names below come from other parts of the program. Several name the same state and
        // so carry the same text: "active" is content on the device that opens, "installed" is a
        // cover on the device whose content a tap downloads (again).
        [EnumStringValue("checkingDevice")]
        CheckingDevice,
        [EnumStringValue("active")]
        OpenAvailable,
        [EnumStringValue("installed")]
        Available,
        [EnumStringValue("installed")]
        Ready,
        [EnumStringValue("extensionError")]
        ExtensionError,
        [EnumStringValue("active")]
        Complete,
        [EnumStringValue("installed")]
        Failed,
        [EnumStringValue("queued")]
        Queued,
        [EnumStringValue("active")]
        OnComputer,
        [EnumStringValue("fetched")]
        Fetched,
        [EnumStringValue("active")]
        FullContent,
        [EnumStringValue("installed")]
        Downloaded,
        [EnumStringValue("downloading")]
        BookDownloading,
        [EnumStringValue("installed")]
        BookDownloadComplete,
        [EnumStringValue("installed")]
        BookPurchased,
        [EnumStringValue("active")]
        BookInstalled,
        // Shares Ready's number: the no-licences notice sets Ready and then tests for this name.
        [EnumStringValue("installed")]
        NoMoreLicences = Ready
    }
}
