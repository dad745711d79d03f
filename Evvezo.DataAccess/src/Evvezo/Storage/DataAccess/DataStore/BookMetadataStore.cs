/*
 * Gives one shared store for the BookMetadata database. InitializeStore runs the base
 * open-and-setup, then builds a Massive DynamicModel over the educational institutions table keyed
 * on "id". LoadEducationalInstitutionsDAOs reads every row of that table through the model, wraps
 * each row in a DAO and returns them in an ObservableCollection, so InitializeStore must have run
 * first.
 */
using Evvezo.DataAccess;
using Evvezo.DataAccess.ContentManager;
using Massive.SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Evvezo.Storage.DataAccess.DataStore
{
    public class BookMetadataStore : DataStoreBase
    {
        #region Public Properties
        /// <summary>
        /// Created once when the type is first used; the private constructor leaves this as the
        /// only instance.
        /// </summary>
        public static BookMetadataStore Instance = new BookMetadataStore();
        #endregion Public Properties

        #region MassiveTables
        public DynamicModel EducationalInstitutionsTable { get; private set; }
        #endregion MassiveTables

        #region Private Variables
        /// <summary>
        /// Static and rewritten on every InitializeStore call.
        /// </summary>
        private static string _connString;
        #endregion Private Variables

        #region Public Methods

        public ObservableCollection<EducationalInstitutionsDAO> LoadEducationalInstitutionsDAOs()
        {
            if (_dataStore == null)
            {
                throw new DBException(DBException.DBError, "dataStore is null");
            }
            List<EducationalInstitutionsDAO> lstDAO;
            // All() fetches every row of the table; each dynamic row is wrapped in its own DAO.
            lstDAO = EducationalInstitutionsTable.All().Select(x => new EducationalInstitutionsDAO(x)).ToList();
            return new ObservableCollection<EducationalInstitutionsDAO>(lstDAO);
        }

        #endregion Public Methods

        #region Private Methods
        private BookMetadataStore()
            : base(DataStoreTypes.BookMetadata)
        {
        }

        #endregion Private Methods

        /// <summary>
        /// This is to initialize the datastore.
        /// </summary>
        /// <returns>boolean to determine success of store initialization</returns>
        public async override Task<bool> InitializeStore()
        {
            // The base call throws if schema setup fails, so the model below is built only after
            // setup succeeded.
            var isDatabaseInitialized = await base.InitializeStore();
            _connString = _dataStore.ConnectionString;
            // "id" is given to the model as the table's primary-key column.
            this.EducationalInstitutionsTable = new DynamicModel(_connString, _dataStore.Database, _bm_educationalInstitutions_TableName, "id");

            return isDatabaseInitialized;
        }

        public IDataStore GetDataStore()
        {
            return _dataStore;
        }
    }
}
