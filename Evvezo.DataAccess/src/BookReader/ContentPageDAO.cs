/*
 * Holds one content page's values: its page number, label, owning section id, art-box rectangle
 * and pen-layer transparency. An instance is built either empty or from a dynamic record whose
 * member names match the fields. Numbers are stored as long but exposed as int, so reads narrow
 * and writes widen.
 */
namespace Evvezo.DataAccess.BookReader {
  public class ContentPageDAO {
    private long _id;
    private long _absolute_page_number;
    private string _page_label;
    private long _content_section_id;
    private long _artbox_left_pos;
    private long _artbox_top_pos;
    private long _artbox_width;
    private long _artbox_height;
    private double _pen_layer_transparency;

    public ContentPageDAO() {}

    /// <summary>
    /// Each numeric member that is null falls back to 0 through ??, so null columns become zeros
    /// instead of failing the conversion. The label is copied as is and may stay null.
    /// </summary>
    public ContentPageDAO(dynamic o) {
      _id = o.id ?? 0;
      _absolute_page_number = o.absolute_page_number ?? 0;
      _page_label = o.page_label;
      _content_section_id = o.content_section_id ?? 0;
      _artbox_left_pos = o.artbox_left_pos ?? 0;
      _artbox_top_pos = o.artbox_top_pos ?? 0;
      _artbox_width = o.artbox_width ?? 0;
      _artbox_height = o.artbox_height ?? 0;
      // The int 0 fallback is widened to double for this field.
      _pen_layer_transparency = o.pen_layer_transparency ?? 0;
    }

    public int Id {
      // In the default unchecked context this cast wraps rather than throws when the stored long
      // exceeds int range, so 2147483648 reads back as -2147483648.
      get { return (int) _id; }
      set { _id = value; }
    }

    public int Absolute_page_number {
      get { return (int) _absolute_page_number; }
      set { _absolute_page_number = value; }
    }

    public string Page_label {
      get { return _page_label; }
      set { _page_label = value; }
    }

    public int Content_section_id {
      get { return (int) _content_section_id; }
      set { _content_section_id = value; }
    }

    public int Artbox_left_pos {
      get { return (int) _artbox_left_pos; }
      set { _artbox_left_pos = value; }
    }
    
    public int Artbox_top_pos {
      get { return (int) _artbox_top_pos; }
      set { _artbox_top_pos = value; }
    }
    
    public int Artbox_width {
      get { return (int) _artbox_width; }
      set { _artbox_width = value; }
    }
    
    public int Artbox_height {
      get { return (int) _artbox_height; }
      set { _artbox_height = value; }
    }
    
    public double Pen_layer_transparency {
      get { return _pen_layer_transparency; }
      set { _pen_layer_transparency = value; }
    }
  }
}
