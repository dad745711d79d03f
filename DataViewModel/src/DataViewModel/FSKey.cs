namespace DataViewModel
{
    /// <summary>
    /// What a "search within" option value stands for; part of the value's name.
    /// </summary>
    public enum FSKey
    {
        FSKeyBookTitle,
        FSKeyCourseTitle,
        FSKeyTermTitle
    }
}
