/*
 * Holds one content section's name, section type label and number, owning content id and chapter
 * order. Ids and order are stored as long and narrowed to int on read.
 */
namespace Evvezo.DataAccess.BookReader {
  public class ContentSectionDAO {
    private long _id;
    private string _name;
    private string _section_type_label;
    private string _section_type_number;
    private long _content_id;
    private long _chapter_order;

    public ContentSectionDAO() {}

    public int Id {
      get { return (int) _id; }
      set { _id = value; }
    }

    public string Name {
      get { return _name; }
      set { _name = value; }
    }

    public string Section_type_label {
      get { return _section_type_label; }
      set { _section_type_label = value; }
    }

    /// <summary>
    /// This value is kept as a string rather than a number, so it is never cast.
    /// </summary>
    public string Section_type_number {
      get { return _section_type_number; }
      set { _section_type_number = value; }
    }

    public int Content_id {
      get { return (int) _content_id; }
      set { _content_id = value; }
    }

    public int Chapter_order {
      get { return (int) _chapter_order; }
      set { _chapter_order = value; }
    }
  }
}
