namespace DataViewModel
{
    /// <summary>
    /// A course book dropped on the placeholder tile, kept until the new course has a name.
    /// </summary>
    public class DragBookFromCourseToCourse
    {
        public int TermID { get; set; }
        public int bookID { get; set; }
        public CourseModel targetCourse { get; set; }
        public int srcCourseID { get; set; }
    }
}
