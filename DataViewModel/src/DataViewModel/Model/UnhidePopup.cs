/*
 * Bindable popup state holding whether the popup is open, a book title and a thumbnail path, each
 * raising a change notification only when its value differs.
 */
using System.Windows;

namespace DataViewModel.Model
{
  public  class UnhidePopup  : ViewModelBase
    {
      bool isOpenPopUp;
      string bookTitle;
      string thumbnailPath;
      public UnhidePopup()
        {
            // The popup starts closed, matching the field's default, so a bound popup stays hidden
            // until IsOpenPopUp is set to true.
            isOpenPopUp = false;
        }
      public bool IsOpenPopUp{
          get
          {
              return isOpenPopUp;
          }
          set
          {
              if (isOpenPopUp != value)
              {
                  isOpenPopUp = value;
                  OnPropertyChanged("IsOpenPopUp");
              }
          }
      }
      public string BookTitle
      {
          get
          {
              return bookTitle;
          }
          set
          {
              if (bookTitle != value)
              {
                  bookTitle = value;
                  OnPropertyChanged("BookTitle");
              }
          }
      }
      /// <summary>
      /// Held as a plain string; no check is made that it names a file.
      /// </summary>
      public string ThumbnailPath
      {
          get
          {
              return thumbnailPath;
          }
          set
          {
              if (thumbnailPath != value)
              {
                  thumbnailPath = value;
                  OnPropertyChanged("ThumbnailPath");
              }
          }
      }
    }
  
}
