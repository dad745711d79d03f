namespace Evvezo.TextBooks.Controls
{
    public enum DeletePopupType
    {
        Term,
        Course
    }

    public enum RenamePopupType
    {
        Term,
        Course
    }
}
