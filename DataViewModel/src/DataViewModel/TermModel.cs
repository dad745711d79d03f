using System.Collections.ObjectModel;
using System.Windows;

namespace DataViewModel
{
    /// <summary>
    /// A term of the library hub: its course tiles, and whether its edit and delete buttons show.
    /// </summary>
    public class TermModel : ModelCommon
    {
        private Visibility _allowDelete = Visibility.Collapsed;
        private Visibility _allowEdit = Visibility.Collapsed;

        private ObservableCollection<CourseModel> _courses = new ObservableCollection<CourseModel>();

        public TermModel(int uniqueId) : base(uniqueId)
        {
        }

        public TermModel(int uniqueId, string title, string imagePath, bool canEdit, bool canDelete)
            : base(uniqueId, title, imagePath, canEdit, canDelete)
        {
        }

        public ObservableCollection<CourseModel> Courses
        {
            get { return _courses; }
        }

        public Visibility AllowDelete
        {
            get { return _allowDelete; }
            set { SetProperty<Visibility>(ref _allowDelete, value); }
        }

        public Visibility AllowEdit
        {
            get { return _allowEdit; }
            set { SetProperty<Visibility>(ref _allowEdit, value); }
        }
    }
}
