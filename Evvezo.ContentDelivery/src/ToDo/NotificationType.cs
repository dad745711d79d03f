namespace Evvezo.ContentDelivery.ToDo
{
    /// <summary>
    /// Kinds of notifications the manager dispatches to handlers.
    /// </summary>
    public enum NotificationType
    {
        BookDeleted,
        EnhancedContentUpdated,
        BookIndexUpdated,
        NoMoreLincencesAvailable,

        //Drm arm related
        DrmInitialization,
        DrmInitializationFailed,
        DrmLicenseDownloadFailed,

        //Book status changes the library shows
        Revoked,
        ExtensionFailed,
        Updated,
        Reassigned,
        DownloadBookForceUpdate
    }
}
