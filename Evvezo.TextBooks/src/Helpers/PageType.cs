namespace Evvezo.TextBooks.Helpers
{
    public enum PageType
    {
        BookReader,
        WebViewer,
        MainPage,
        Flashcards,
        Journal,
        SearchResults,
        Courses
    }
}
