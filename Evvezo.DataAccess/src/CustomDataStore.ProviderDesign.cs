/*
 * Lazily builds and caches data-access objects over one SQLite connection. The public constructor
 * stores the connection, and the DataStore property wraps it in a DataStore on first read. Each
 * DAO property asks that store's NewProvider for its type, casts the result, and keeps it, so
 * repeated reads return the same instance. All DAOs share the one store and connection.
 */
using SQLite;
using Massive.SQLite;
using Evvezo.Storage.DataAccess;
using System.Dynamic;
using Evvezo.DataAccess.BookReader;
using Evvezo.DataAccess.Journal;

namespace Evvezo.DataAccess
{
	public partial class CustomDataStore
	{
		/// <summary>
		/// Set only by the public constructor. The parameterless constructor leaves it null, and
		/// that null is what any DataStore built later would receive.
		/// </summary>
		SQLiteConnection _conn;
		CustomDataStore()
		{

		}

		public CustomDataStore(SQLiteConnection conn)
		{
			_conn = conn;
		}

		/// <summary>
		/// Null until DataStore is first read, then reused by that getter and by every DAO getter
		/// below.
		/// </summary>
		IDataStore _dataStore;
		public IDataStore DataStore
		{
			get
			{
				if (_dataStore != null)
					return _dataStore;

				_dataStore = new DataStore(_conn);
				return _dataStore;
			}
		}


		// Book Reader Dao
		StickyNoteDAO _stickyNoteDao;
		public StickyNoteDAO StickyNoteDao
		{
			get
			{
				if (_stickyNoteDao != null)
					return _stickyNoteDao;

				// NewProvider is called once per instance; the explicit cast throws
				// InvalidCastException if the provider returned is not a StickyNoteDAO.
				_stickyNoteDao = (StickyNoteDAO)this.DataStore.NewProvider<StickyNoteDAO>();
				return _stickyNoteDao;
			}
		}

		MediaLinkDAO _mediaLinkDAO;
		public MediaLinkDAO MediaLinkDAO
		{
			get
			{
				if (_mediaLinkDAO != null)
					return _mediaLinkDAO;

				_mediaLinkDAO = (MediaLinkDAO)this.DataStore.NewProvider<MediaLinkDAO>();
				return _mediaLinkDAO;
			}
		}

		HighlightDAO _highlight;
		public HighlightDAO HighlightDAO
		{
			get
			{
				if (_highlight != null)
					return _highlight;

				_highlight = (HighlightDAO)this.DataStore.NewProvider<HighlightDAO>();
				return _highlight;
			}
		}

        JournalAssetDAOView _journalAssetDao ;
        public JournalAssetDAOView JournalAssetDAOView
        {
            get
            {
                if (_journalAssetDao != null)
                    return _journalAssetDao;

                // Same lazy pattern as the DAOs above, going through the shared DataStore property
                // so the store is created first if needed.
                _journalAssetDao = (JournalAssetDAOView)this.DataStore.NewProvider<JournalAssetDAOView>();

                return _journalAssetDao;
            }
        }
	}
}
