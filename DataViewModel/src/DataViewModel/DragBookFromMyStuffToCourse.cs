namespace DataViewModel
{
    /// <summary>
    /// A shelf book dropped on the placeholder tile, kept until the new course has a name.
    /// </summary>
    public class DragBookFromMyStuffToCourse
    {
        public int TermID { get; set; }
        public int bookID { get; set; }
        public CourseModel targetCourse { get; set; }
    }
}
