namespace Evvezo.TextBooks.Drm
{
    /// <summary>
    /// What made the program give up a rental's return right, sent in place of the page number
    /// that otherwise triggers it. Page numbers are never negative.
    /// </summary>
    public enum ReturnTriggerSource
    {
        Open = -1
    }
}
