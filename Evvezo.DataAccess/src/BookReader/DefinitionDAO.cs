/*
 * Holds one definition's text, its term id and its creation timestamp. Ids narrow from long to int
 * on read.
 */
namespace Evvezo.DataAccess.BookReader {
  public class DefinitionDAO {
    private long _id;
    private long _term_id;
    private string _definition_value;
    private long _created_ts;

    public DefinitionDAO() {}

    public int Id {
      get { return (int) _id; }
      set { _id = value; }
    }

    public int Term_id {
      get { return (int) _term_id; }
      set { _term_id = value; }
    }

    public string Definition_value {
      get { return _definition_value; }
      set { _definition_value = value; }
    }

    /// <summary>
    /// Only this property is exposed as long, so it reads back without narrowing.
    /// </summary>
    public long Created_ts {
      get { return _created_ts; }
      set { _created_ts = value; }
    }
  }
}
