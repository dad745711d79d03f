namespace Misc
{
    /// <summary>
    /// Three kinds of book: Dropbox PDFs, user PDFs and regular books.
    /// </summary>
    public enum BookKind
    {
        DropboxPDF,
        UserPDF,
        Book,
        // Other names the program uses for the same kinds.
        CoursePackage = Book,
        Pdf = UserPDF,
        UserBook = UserPDF
    }
}
