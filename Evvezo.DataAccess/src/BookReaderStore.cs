/*
 * Keeps one shared store over a SQLite book-reader database and reaches each table through a
 * Massive DynamicModel. InitializeStore must finish before anything else: it awaits the base
 * initialization, copies the connection string into _connString and builds one model per table,
 * and every other member reads those models. Most methods first check the inherited _dataStore and
 * throw DBException when it is null. Create and Update methods pack their arguments into an
 * anonymous object whose property names are the column names and hand it to Insert, or to Update
 * with a primary key. Load methods wrap each row in a DAO inside an ObservableCollection, and
 * Select methods return an id or 0 when nothing matches.
 */
using Massive.SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Evvezo.DataAccess.BookReader;

namespace Evvezo.DataAccess {
    public class BookReaderStore : DataStoreBase {
        /// <summary>
        /// The constructor is private, so this field holds the only instance; callers reach every
        /// table and method through it.
        /// </summary>
        public static readonly BookReaderStore Instance = new BookReaderStore();
        /// <summary>
        /// Set by InitializeStore from the data store's connection string and passed to every
        /// DynamicModel built there; it is static, but only the single Instance writes it.
        /// </summary>
        private static String _connString;
        private const string _sqlUpdateInstalledStatusToActive = "update content set status = @0 where status = @1 ";
        /// <summary>
        /// Same shape as the content statement but for anchor_term; UpdateAnchorTermStatusToActive
        /// passes integer statuses.
        /// </summary>
        private const string _sqlUpdateAnchorTermStatusToActive = "update anchor_term set status = @0 where status = @1 ";

        #region Methods - Public
        /// <summary>
        /// Insert instance of KUserDAO and save to store.  Returns the row id of inserted row
        /// </summary>
        /// <param name="user_id"></param>
        /// <param name="label"></param>
        /// <param name="email"></param>
        /// <param name="default_user"></param>
        /// <param name="product_id"></param>
        /// <param name="product_version"></param>
        /// <returns></returns>
        public int CreateKUserDAO(int user_id, string label, string email, int default_user, string product_id, int product_version) {
            // This guard recurs in most methods. The table models are only assigned in
            // InitializeStore, so a non-null _dataStore is the sign that this store has been set
            // up.
            if (_dataStore == null) {
                throw new DBException(DBException.DBError, "dataStore is null");
            }
            // Property names must match k_user column names exactly, because the model builds the
            // insert from them; renaming a property writes a different column.
            var tmp = new {
                user_id = user_id,
                label = label,
                email = email,
                default_user = default_user,
                product_id = product_id,
                product_version = product_version
            };
            // The value Insert yields is returned as int; the doc comment above treats it as the
            // new row id.
            return KUserTable.Insert(tmp);
        }
        /// <summary>
        /// Update instance of KUserDAO and save to store.  Returns the row id of updated row
        /// </summary>
        /// <param name="user_id"></param>
        /// <param name="label"></param>
        /// <param name="email"></param>
        /// <param name="default_user"></param>
        /// <param name="product_id"></param>
        /// <param name="product_version"></param>
        /// <returns></returns>
        public int UpdateKUserDAO(int user_id, string label, string email, int default_user, string product_id, int product_version) {
            if (_dataStore == null) {
                throw new DBException(DBException.DBError, "dataStore is null");
            }
            // user_id is left out of the column set because here it is passed to Update as the
            // primary key. The row updated is the one whose id equals user_id, not one whose
            // user_id column matches.
            var tmp = new {
                label = label,
                email = email,
                default_user = default_user,
                product_id = product_id,
                product_version = product_version
            };
            return KUserTable.Update(tmp, user_id);
        }
        public int SelectKUserIdByUserIdAndProductId(int userId, string product_id) {
            if (_dataStore == null) {
                throw new DBException(DBException.DBError, "dataStore is null");
            }

            // The arguments are where clause, empty order, row limit 0 for no limit, and only the
            // id column; @0 and @1 bind userId and product_id. Without an order, FirstOrDefault
            // takes whichever matching row comes first.
            var rtn = KUserTable.All("WHERE user_id=@0 AND product_id=@1", "", 0, "id", userId, product_id).FirstOrDefault();
            // No matching row, or a null id, yields 0. Callers therefore read 0 as "not found",
            // which assumes no real row has id 0.
            if (rtn != null && rtn.id != null) {
                return (int)rtn.id;
            }
            return 0;
        }

        /// <summary>
        /// Create instance of AppAvDAO and save to store.  Returns the row id of inserted row.
        /// </summary>
        /// <param name="app_id"></param>
        /// <param name="attribute_name"></param>
        /// <param name="attribute_value"></param>
        /// <returns></returns>
        public int CreateAppAvDAO(string attribute_name, string attribute_value, int app_id) {
            if (_dataStore == null)
                throw new DBException(DBException.DBError, "dataStore is null");

			// Columns attribute_name, attribute_value and app_id of app_av; the parameter order
			// differs from the doc comment, so positional callers follow the signature.
			var tmp = new {
				attribute_name = attribute_name,
				attribute_value = attribute_value,
				app_id = app_id
			};

            return AppAvTable.Insert(tmp);
        }
        /// <summary>
        /// Create instance of AppContentDAO and save to store.  Returns the row id of inserted row.
        /// </summary>
        /// <param name="content_id"></param>
        /// <param name="app_id"></param>
        /// <returns></returns>
        public int CreateAppContentDAO(int content_id, int app_id) {
            if (_dataStore == null)
                throw new DBException(DBException.DBError, "dataStore is null");

			// A link row joining one content id to one app id; nothing here checks whether the
			// pair already exists, so repeating the call adds another row.
			var tmp = new {
				content_id = content_id,
				app_id = app_id
			};

            return AppContentTable.Insert(tmp);
        }
		/// <summary>
		/// Create instance of ContentMarkupLinkDAO and save to store.  Returns the row id of inserted row.
		/// </summary>
		/// <returns></returns>
		public int CreateContentMarkupLinkDAO(String parent_entity_guid, String child_entity_guid, long created_ts, long modified_ts) {
			// This method has no _dataStore guard; if InitializeStore has not run, the call fails
			// on the unset table property instead of with DBException.
			var tmp = new {
				parent_entity_guid = parent_entity_guid,
				child_entity_guid = child_entity_guid,
				created_ts = created_ts,
				modified_ts = modified_ts
			};

			return ContentMarkupLinkTable.Insert(tmp);
		}
		/// <summary>
		/// Create instance of ContentSectionDAO and save to store.  Returns the row id of inserted row.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="section_type_label"></param>
		/// <param name="section_type_number"></param>
		/// <param name="content_id"></param>
		/// <param name="chapter_order"></param>
		/// <returns></returns>
		public int CreateContentSectionDAO(string name, string section_type_label, string section_type_number, int content_id, int chapter_order) {
			if (_dataStore == null)
				throw new DBException(DBException.DBError, "dataStore is null");

			// section_type_number is stored as a string, while chapter_order is an int that
			// positions the section within content_id.
			var tmp = new {
				name = name,
				section_type_label = section_type_label,
				section_type_number = section_type_number,
				content_id = content_id,
				chapter_order = chapter_order
			};

			return ContentSectionTable.Insert(tmp);
		}

        public int CreateDefinitionDAO(int term_id, string definition_value, long created_ts) {
            if (_dataStore == null) {
                throw new DBException(DBException.DBError, "dataStore is null");
            }
			
			// Adds one definition text for an existing term id; a term may gain several
			// definitions through repeated calls.
			var tmp = new {
				term_id = term_id,
				definition_value = definition_value,
				created_ts = created_ts
			};

            return DefinitionTable.Insert(tmp);
        }
        public int CreateGlossaryDAO(String term, long created_ts, long modified_ts, String product_id, int product_version, int display_location, int user_defined, String pronunciation_url) {
            if (_dataStore == null) {
                throw new DBException(DBException.DBError, "dataStore is null");
            }
            
            // created_ts and modified_ts are passed through as given; this method does not stamp
            // times itself.
            var tmp = new {
                term = term,
                created_ts = created_ts,
                modified_ts = modified_ts,
                product_id = product_id,
                product_version = product_version,
                display_location = display_location,
                user_defined = user_defined,
                pronunciation_url = pronunciation_url
            };

            return GlossaryTable.Insert(tmp);
        }
        public int CreateGlossaryPageDAO(int term_id, int page_nr) {
            if (_dataStore == null) {
                throw new DBException(DBException.DBError, "dataStore is null");
            }
			
			// Records one page number on which term_id appears; one call per page.
			var tmp = new { 
				term_id = term_id,
				page_nr = page_nr
			};

            return GlossaryPageTable.Insert(tmp);
        }
        public int CreateFlashCardsDAO(String product_id, int product_version, int last_mode_value, long created_ts, long modified_ts) {
            if (_dataStore == null) {
                throw new DBException(DBException.DBError, "dataStore is null");
            }

            // last_mode_value is stored as given with the product id and version pair; no lookup
            // against flashcards_mode is done here.
            var tmp = new {
                product_id = product_id,
                product_version = product_version,
                last_mode_value = last_mode_value,
                created_ts = created_ts,
                modified_ts = modified_ts
            };

            return FlashcardsTable.Insert(tmp);
        }
        public ObservableCollection<FlashcardsRatingDAO> LoadFlashcardsRatingDAOs() {
            #pragma warning disable 162
            if (_dataStore == null) {
                throw new DBException(DBException.DBError, "dataStore is null");
            }

            // Reads every column of every flashcards_rating row with no filter or order.
            var rtn = FlashcardsRatingTable.All("", "", 0, "*");
            // ToList materializes the rows into DAOs before the ObservableCollection is built, so
            // the collection does not re-run the query. An empty table yields an empty collection.
            var col = rtn.Select(x => new FlashcardsRatingDAO(x)).ToList();
			return new ObservableCollection<FlashcardsRatingDAO>(col);
            #pragma warning restore 162
        }

		/// <summary>
		/// Swaps content statuses "active" and "installed" and always returns true, whatever the
		/// row counts.
		/// </summary>
		public bool UpdateBookStatusOnAppUpgrade() {
			if (_dataStore == null) {
				throw new DBException(DBException.DBError, "dataStore is null");
			}

			// Step 1 parks every "active" row under the placeholder "test". Without it, step 2
			// would mix newly activated rows with rows that were already active, and step 3 could
			// not tell them apart.
			var result = this.ContentTable.Scalar(_sqlUpdateInstalledStatusToActive, "test", "active");
			// Step 2: rows that were "installed" become "active". Example: row A active, row B
			// installed. After step 1, A is test; after step 2, B is active.
			result = this.ContentTable.Scalar(_sqlUpdateInstalledStatusToActive, "active", "installed");
			// Step 3: the parked rows become "installed", so A ends installed and B ends active.
			// Any row that already held "test" before the call also ends as "installed". The
			// scalar results are overwritten and never read.
			result = this.ContentTable.Scalar(_sqlUpdateInstalledStatusToActive, "installed", "test");
			return true;
		}

		public bool UpdateAnchorTermStatusToActive() {
			if (_dataStore == null) {
				throw new DBException(DBException.DBError, "dataStore is null");
			}

			// The statement names anchor_term itself, so the ContentTable model only supplies the
			// connection. Every status 0 becomes 1.
			this.ContentTable.Scalar(_sqlUpdateAnchorTermStatusToActive, 1, 0);
		
			return true;
		}
        /// <summary>
        /// Insert instance of AnchorPosPageDAO and save to store.  Returns the row id of inserted row.
        /// </summary>
        /// <param name="page_number"></param>
        /// <param name="term_id"></param>
        /// <returns></returns>
        public int CreateAnchorPosPageDAO(int page_number, int term_id) {
            if (_dataStore == null) {
                throw new DBException(DBException.DBError, "dataStore is null");
            }
			
			// Columns page_number and term_id of anchor_pos_page; the same pair is used by
			// UpdateMediaLinkDAO(int, int, int) below.
			var tmp = new {
				page_number = page_number,
				term_id = term_id
			};

            return AnchorPosPageTable.Insert(tmp);
        }

        /// <summary>
        /// This overload writes anchor_pos_page, not media_link. It updates the row whose primary
        /// key is id and has no _dataStore guard.
        /// </summary>
        public int UpdateMediaLinkDAO(int page_number, int term_id, int id) {

			var tmp = new {
				page_number = page_number,
				term_id = term_id
			};		
            return AnchorPosPageTable.Update(tmp, id);

		}

		/// <summary>
		/// Insert instance of AnchorTermDAO and save to store.  Returns the row id of inserted row.
		/// </summary>
		/// <param name="user_id"></param>
		/// <returns></returns>

		public int CreateAnchorTermDAO(String entity_guid, String term_name, long created_ts, long modified_ts, String product_id, int product_version,
			String pronunciation_url, int source_type, String section_name,
			int term_type, String page_label_range, String term_region, int status, 
			int version, int user_id) { 
            if (_dataStore == null) {
                throw new DBException(DBException.DBError, "dataStore is null");
            }
			
			// Fifteen columns are written. The anonymous object mirrors the parameter list, so a
			// new anchor_term column needs a parameter here and a property in UpdateAnchorTermDAO.
			var tmp = new {
                entity_guid = entity_guid,
				term_name = term_name,
                created_ts = created_ts,
                modified_ts = modified_ts,
				product_id = product_id,
				product_version = product_version,
				pronunciation_url = pronunciation_url,
                source_type = source_type,
                section_name = section_name,
				term_type = term_type,
				page_label_range = page_label_range,
				term_region = term_region,
				status = status,
				version = version,
				user_id = user_id
			};

			return AnchorTermTable.Insert(tmp);
		}

		/// <summary>
		/// Same columns as CreateAnchorTermDAO, plus the id key. Every column is overwritten, so
		/// callers must pass current values for fields they do not mean to change.
		/// </summary>
		public int UpdateAnchorTermDAO(String entity_guid, String term_name, long created_ts, long modified_ts, String product_id, int product_version,
			String pronunciation_url, int source_type, String section_name,
			int term_type, String page_label_range, String term_region, int status, 
			int version, int user_id, int id) {

			var tmp = new {
				entity_guid = entity_guid,
				term_name = term_name,
				created_ts = created_ts,
				modified_ts = modified_ts,
				product_id = product_id,
				product_version = product_version,
				pronunciation_url = pronunciation_url,
				source_type = source_type,
				section_name = section_name,
				term_type = term_type,
				page_label_range = page_label_range,
				term_region = term_region,
				status = status,
				version = version,
				user_id = user_id
			};

			return AnchorTermTable.Update(tmp, id);
		}

		public int CreateAppContentAvDAO(string attribute_name, string attribute_value, int app_content_id) {
			if (_dataStore == null)
				throw new DBException(DBException.DBError, "dataStore is null");

			// Attribute rows belong to an app_content row; GetBookAttribute reads them back by
			// app_content_id and attribute_name.
			var tmp = new {
				attribute_name = attribute_name,
				attribute_value = attribute_value,
				app_content_id = app_content_id
			};

			return AppContentAvTable.Insert(tmp);
		}

		public string GetBookAttribute(string attribute_name, int app_content_id) {
			if (_dataStore == null)
			    throw new DBException(DBException.DBError, "dataStore is null");
		    // Scalar returns the first column of the first matching row, or null when none match.
		    // If an attribute name repeats for one app_content_id, only one value comes back.
		    var result = this.AppContentAvTable.Scalar("SELECT attribute_value from app_content_av WHERE app_content_id=@0 AND attribute_name=@1", app_content_id, attribute_name);
		    // A missing row becomes an empty string, so callers cannot tell "absent" from "stored
		    // as empty".
		    return (result ?? String.Empty).ToString();
		}
		/// <summary>
		/// Load all AppDAOs defined.
		/// </summary>
		/// <returns></returns>
		public ObservableCollection<AppDAO> LoadAppDAOs() {
			#pragma warning disable 162
			if (_dataStore == null) {
				throw new DBException(DBException.DBError, "dataStore is null");
			}

			// Unfiltered read of all app rows; each row object is passed to the AppDAO
			// constructor.
			var rtn = AppTable.All("", "", 0, "*");
            var col = rtn.Select(x => new AppDAO(x)).ToList();
			return new ObservableCollection<AppDAO>(col);
			#pragma warning restore 162
		}

		public int CreateAppDAO(string app_name, long created_ts, long modified_ts) {
			if (_dataStore == null) {
				throw new DBException(DBException.DBError, "dataStore is null");
			}

			// The trailing comma after modified_ts is legal in an anonymous object and adds no
			// column.
			var tmp = new {
				app_name = app_name,
				created_ts = created_ts,
				modified_ts = modified_ts,
			};

			return AppTable.Insert(tmp);
		}

		/// <summary>
		/// Leaves app_name out of the insert, so the column gets whatever the table provides for an
		/// omitted value.
		/// </summary>
		public int CreateAppDAO(long created_ts, long modified_ts) {
			if (_dataStore == null) {
				throw new DBException(DBException.DBError, "dataStore is null");
			}

			var tmp = new {
				created_ts = created_ts,
				modified_ts = modified_ts,
			};

			return AppTable.Insert(tmp);
		}

		public int UpdateAppDAO(string app_name, long created_ts, long modified_ts, int id) {
			if (_dataStore == null) {
				throw new DBException(DBException.DBError, "dataStore is null");
			}
			var tmp = new {
				app_name = app_name,
				created_ts = created_ts,
				modified_ts = modified_ts
			};

			// Updates the app row whose primary key is id; app_name, created_ts and modified_ts
			// are all replaced.
			return AppTable.Update(tmp,id);
		}

		public bool DeleteAppDAO(int id) {
			if (_dataStore == null) {
				throw new DBException(DBException.DBError, "dataStore is null");
			}
			// Delete with only a key removes the row with that id; a missing id gives 0 rows and
			// so false.
			var rowsAffected = AppTable.Delete(id);
			return rowsAffected > 0;
		}

        /// <summary>
        /// Insert instance of BookmarkDAO and save to store.  Returns the row id of inserted row.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="content_markup_id"></param>
		/// <param name="created_ts"></param>
		/// <param name="modified_ts"></param>
        /// <returns></returns>
		public int CreateBookmarkDAO(string name, int content_markup_id, long created_ts, long modified_ts) {
			if (_dataStore == null) {
				throw new DBException(DBException.DBError, "dataStore is null");
			}

			// A bookmark hangs off a content_markup row via content_markup_id; that markup row
			// must exist first for LoadBookmarkDAOsByContentMarkupId to tie them together.
			var tmp = new {
				name = name,
				content_markup_id = content_markup_id,
				created_ts = created_ts,
				modified_ts = modified_ts
			};

			return BookmarkTable.Insert(tmp);
		}

        public int UpdateBookmarkDAO(string name, int content_markup_id, long created_ts, long modified_ts, int id) {
            if (_dataStore == null) {
                throw new DBException(DBException.DBError, "dataStore is null");
            }
            var tmp = new {
                name = name,
                content_markup_id = content_markup_id,
                created_ts = created_ts,
                modified_ts = modified_ts
            };

            // All four columns are replaced on the row with key id.
            return BookmarkTable.Update(tmp, id);
        }

		/// <summary>
		/// Load BookmarkDAO with matching contentMarkupId from store.
		/// </summary>
        /// <param name="content_markup_id"></param>
		/// <returns></returns>
		public ObservableCollection<BookmarkDAO> LoadBookmarkDAOsByContentMarkupId(int content_markup_id) {
			#pragma warning disable 162
			if (_dataStore == null) {
				throw new DBException(DBException.DBError, "dataStore is null");
			}
			// Filters on content_markup_id bound as @0; no order is given, so the collection's
			// order is whatever the database returns.
			var rtn = BookmarkTable.All("WHERE content_markup_id=@0", "", 0, "*", content_markup_id);
            var col = rtn.Select(x => new BookmarkDAO(x)).ToList();
			return new ObservableCollection<BookmarkDAO>(col);
			#pragma warning restore 162
		}

		/// <summary>
		/// Load all ContentMarkupDAOs defined.
		/// </summary>
		/// <returns></returns>
		public ObservableCollection<ContentMarkupDAO> LoadContentMarkupDAOs() {
			#pragma warning disable 162
			if (_dataStore == null) {
				throw new DBException(DBException.DBError, "dataStore is null");
			}

			// Loads every content_markup row with all columns; no filter on user, status or
			// product.
			var rtn = ContentMarkupTable.All("", "", 0, "*");
            var col = rtn.Select(x => new ContentMarkupDAO(x)).ToList();
			return new ObservableCollection<ContentMarkupDAO>(col);
			#pragma warning restore 162
		}

		/// <summary>
		/// Insert instance of ContentMarkupDAO and save to store.  Returns the row id of inserted row.
		/// </summary>
		/// <param name="content_markup_type_id"></param>
		/// <param name="content_id"></param>
		/// <param name="absolute_page_number"></param>
		/// <param name="status"></param>
		/// <param name="version"></param>
		/// <param name="entity_guid"></param>
		/// <param name="device_id"></param>
		/// <returns></returns>
		public int CreateContentMarkupDAO(int content_markup_type_id, int content_id, int absolute_page_number, int status, int version, string entity_guid, int device_id, long created_ts, long modified_ts, string product_id, int product_version, int user_id) {
			if (_dataStore == null) {
				throw new DBException(DBException.DBError, "dataStore is null");
			}

			// Twelve columns of content_markup; status is an int here, and
			// SelectContentMarkupIdsByProductId treats status 1 as the rows to return.
			var tmp = new {
				content_markup_type_id = content_markup_type_id,
				content_id = content_id,
				absolute_page_number = absolute_page_number,
				status = status,
				version = version,
				entity_guid = entity_guid,
				device_id = device_id,
				created_ts = created_ts,
				modified_ts = modified_ts,
				product_id = product_id,
				product_version = product_version,
				user_id = user_id
			};

			return ContentMarkupTable.Insert(tmp);
		}

		public int UpdateContentMarkupDAO(int content_markup_type_id, int content_id, int absolute_page_number, int status, int version,
										string entity_guid, int device_id, long created_ts, long modified_ts,
										string product_id, int product_version, int user_id, int id) {
			if (_dataStore == null) {
				throw new DBException(DBException.DBError, "dataStore is null");
			}
			// Same columns as CreateContentMarkupDAO; the row is found by id and every column is
			// overwritten.
			var tmp = new {
				content_markup_type_id = content_markup_type_id,
				content_id = content_id,
				absolute_page_number = absolute_page_number,
				status = status,
				version = version,
				entity_guid = entity_guid,
				device_id = device_id,
				created_ts = created_ts,
				modified_ts = modified_ts,
				product_id = product_id,
				product_version = product_version,
				user_id = user_id
			};

			return ContentMarkupTable.Update(tmp, id);
		}

        /// <summary>
        /// Sets one column of one content_markup row, chosen at run time, and returns the number of
        /// rows changed (0 when id is absent).
        /// </summary>
        public int UpdateContentMarkupDAO(int id, string fieldName, object fieldValue) {
            if (_dataStore == null) {
                throw new DBException(DBException.DBError, "dataStore is null");
            }

            // Only the column name is spliced into the text, wrapped by QuoteIdentifier; the value
            // and id go in as @0 and @1. Example: fieldName status gives: update content_markup
            // set "status" = @0 where id = @1.
            string sql = "update content_markup set " + QuoteIdentifier(fieldName) + " = @0 where id = @1";
            // The SQL names content_markup, so ContentTable here only provides the connection for
            // Execute.
            var rowsAffected = this.ContentTable.Execute(sql, fieldValue, id);
            return rowsAffected;
        }

        public int SelectContentMarkupId(int content_markup_type_id, string product_id, int absolute_page_number, int userId) {
            if (_dataStore == null) {
                throw new DBException(DBException.DBError, "dataStore is null");
            }

            // Scalar yields the id from the first matching row, or null when there is none; with
            // several matches, one id is returned.
            var result = ContentMarkupTable.Scalar("SELECT id FROM content_markup WHERE content_markup_type_id=@0 AND product_id=@1 AND absolute_page_number=@2 and user_id=@3", content_markup_type_id, product_id, absolute_page_number, userId);
            if (result == null) { 
                return 0;
            }

            // Convert.ToInt32 accepts the boxed integer type the provider returns, which a plain
            // int cast on object would not.
            return Convert.ToInt32(result);
        }

        public int SelectContentMarkupIdWithStatusAndUserId(int content_markup_type_id, string product_id, int absolute_page_number, int status, int userId) {
            // Same lookup as SelectContentMarkupId with an extra status filter; 0 means no match.
            var result = ContentMarkupTable.Scalar("SELECT id FROM content_markup WHERE content_markup_type_id=@0 AND product_id=@1 AND absolute_page_number=@2 AND status=@3 AND user_id=@4", content_markup_type_id, product_id, absolute_page_number, status, userId);
            if (result == null) {
                return 0;
            }

            return Convert.ToInt32(result);
        }

        public int SelectContentMarkupIdWithStatus(int content_markup_type_id, string product_id, int absolute_page_number, int status) {
            // Unlike the method above, this has no user_id filter, so it can match another user's
            // row.
            var result = ContentMarkupTable.Scalar("SELECT id FROM content_markup WHERE content_markup_type_id=@0 AND product_id=@1 AND absolute_page_number=@2 AND status=@3", content_markup_type_id, product_id, absolute_page_number, status);
            if (result == null) {
                return 0;
            }

            return Convert.ToInt32(result);
        }

        public List<int> SelectContentMarkupIdsByProductId(int content_markup_type_id, string product_id, int currentUserId) {
            // Only rows with status 1 for this type, product and user are returned. A null row or
            // null id maps to 0 instead of being skipped, so the list can hold 0 entries. No match
            // gives an empty list.
            var ids = ContentMarkupTable.All("WHERE content_markup_type_id=@0 AND product_id=@1 AND status=1 AND user_id=@2", "", 0, "id", content_markup_type_id, product_id, currentUserId).Select(x => (x != null && x.id != null) ? Convert.ToInt32(x.id) : 0).Cast<int>();
            var rtn = new List<Int32>(ids);
            return rtn;
        }

        /// <summary>
        /// Load all ContentPageDAOs defined.
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<ContentPageDAO> LoadContentPageDAOs() {
#pragma warning disable 162
            if (_dataStore == null) {
                throw new DBException(DBException.DBError, "dataStore is null");
            }

            // Unfiltered read of content_page; each row becomes a ContentPageDAO.
            var rtn = ContentPageTable.All("", "", 0, "*");
            var col = rtn.Select(x => new ContentPageDAO(x)).ToList();
            return new ObservableCollection<ContentPageDAO>(col);
#pragma warning restore 162
        }

        public int CreateContentPageDAO(int absolute_page_number, string page_label, int content_section_id, int artbox_left_pos, int artbox_top_pos, int artbox_width, int artbox_height, double pen_layer_transparency) {
            if (_dataStore == null) {
                throw new DBException(DBException.DBError, "dataStore is null");
            }

			// artbox_* values are ints and pen_layer_transparency a double; they are stored as
			// given with no range check.
			var tmp = new {
				absolute_page_number = absolute_page_number,
				page_label = page_label,
				content_section_id = content_section_id,
				artbox_left_pos = artbox_left_pos,
				artbox_top_pos = artbox_top_pos,
				artbox_width = artbox_width,
				artbox_height = artbox_height,
				pen_layer_transparency = pen_layer_transparency
			};


            return ContentPageTable.Insert(tmp);
        }

		/// <summary>
		/// Load ContentPageDAOs with matching contentSectionId from store.
		/// </summary>
        /// <param name="content_section_id"></param>
		public ObservableCollection<ContentPageDAO> LoadContentPageDAOsForSectionId(int content_section_id) { 
			#pragma warning disable 162
			if (_dataStore == null) {
				throw new DBException(DBException.DBError, "dataStore is null");
			}

			// Pages of one section only, bound as @0; no order is given, so callers wanting page
			// order must sort, for example by absolute_page_number.
			var rtn = ContentPageTable.All("WHERE content_section_id=@0", "", 0, "*", content_section_id);
            var col = rtn.Select(x => new ContentPageDAO(x)).ToList();
            return new ObservableCollection<ContentPageDAO>(col);
#pragma warning restore 162
        }

        public int CreateContentDAO(string name, int content_type_id, string format, string status, string thumbnail_dir_path, string product_id, long created_ts, long modified_ts, string kind, string old_product_id) {
			// status is a string column here; UpdateBookStatusOnAppUpgrade moves rows between the
			// strings "active", "installed" and "test".
			var tmp = new {
				name = name,
				content_type_id = content_type_id,
				format = format,
				status = status,
				thumbnail_dir_path = thumbnail_dir_path,
				product_id = product_id,
				created_ts = created_ts,
				modified_ts = modified_ts,
				kind = kind,
				old_product_id = old_product_id
			};

            return ContentTable.Insert(tmp);
        }

        /// <summary>
        /// Sets one column on every content row with this product_id, not just one row, and returns
        /// how many changed. Example: ("p1", "status", "active") updates all rows whose product_id
        /// is p1.
        /// </summary>
        public int UpdateContentDAOByProductID(string product_id, string fieldName, object fieldValue) {
            // Same splicing pattern as UpdateContentMarkupDAO: the column name is quoted, and the
            // value and product_id are bound parameters.
            string sql = "update content set " + QuoteIdentifier(fieldName) + " = @0 where product_id = @1";
            var rowsAffected = this.ContentTable.Execute(sql, fieldValue, product_id);
            return rowsAffected;
        }

        /// <summary>
        /// Wraps a name in double quotes and doubles any embedded quote, so my"col becomes
        /// "my""col". Null becomes "", giving an empty quoted name.
        /// </summary>
        private static string QuoteIdentifier(string name) {
            return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        public string getBookNameForId(int id) {
            // Reads only the name column of the row with this id.
            var tmp = ContentTable.All("WHERE id=@0", "", 0, "name", id).FirstOrDefault();
            if (tmp != null && tmp.name != null) {
                // No row or a null name returns an empty string; the ?? covers a null from
                // Convert.ToString.
                return Convert.ToString(tmp.name) ?? string.Empty;
            }
            return string.Empty;
        }

        public int SelectContentIdByProductId(string product_id) {
            // With several content rows sharing a product_id, the first one returned wins; none
            // gives 0.
            var tmp = ContentTable.All("WHERE product_id=@0", "", 0, "id", product_id).FirstOrDefault();
            if (tmp != null && tmp.id != null) {
                var rtn = (int)tmp.id;
                return rtn;
            }
            return 0;
        }

		public int CreateGlossaryPropertyDAO(int term_id, int chapter_start_page, int rating_value, int mode_value){
		    if (_dataStore == null)
		        throw new DBException(DBException.DBError, "dataStore is null");

		    // Only the current chapter_start_page and rating are set on insert; the first_prev_*
		    // and sec_prev_* columns are written by UpdateGlossaryPropertyDAO.
		    var tmp = new {
		        term_id = term_id,
		        chapter_start_page = chapter_start_page,
		        rating_value = rating_value,
		        mode_value = mode_value
		    };
			
			return GlossaryPropertyTable.Insert(tmp);
		}		

		public int UpdateGlossaryPropertyDAO(int id, int term_id, int chapter_start_page, int rating_value, int mode_value, int first_prev_chapter_start_page, int first_prev_rating_value, int sec_prev_chapter_start_page, int sec_prev_rating_value){
			if (_dataStore == null)
				throw new DBException(DBException.DBError, "dataStore is null");

			// Nine columns are replaced on the row with key id, including two earlier chapter and
			// rating pairs kept alongside the current one.
			var tmp = new {
				term_id = term_id,
				chapter_start_page = chapter_start_page,
				rating_value = rating_value,
				mode_value = mode_value,
				first_prev_chapter_start_page = first_prev_chapter_start_page,
				first_prev_rating_value = first_prev_rating_value,
				sec_prev_chapter_start_page = sec_prev_chapter_start_page,
				sec_prev_rating_value = sec_prev_rating_value
			};

			return GlossaryPropertyTable.Update(tmp, id);
		}

		public ObservableCollection<GlossaryPropertyDAO> LoadGlossaryPropertyDAOsforTermIdAndChapterStartPage(int term_id, int chapter_start_page){
		#pragma warning disable 162
			if (_dataStore == null) {
				throw new DBException(DBException.DBError, "dataStore is null");
			}

            // Matches on both term_id and chapter_start_page; any number of rows, including none,
            // can come back.
            var rtn = GlossaryPropertyTable.All("WHERE term_id=@0 and chapter_start_page=@1", "", 0, "*", term_id, chapter_start_page);
            var col = rtn.Select(x => new GlossaryPropertyDAO(x)).ToList();
            return new ObservableCollection<GlossaryPropertyDAO>(col);
		#pragma warning restore 162
		}

		/// <summary>
		/// Insert instance of HighlightDAO and save to store. Returns the primary key of inserted row.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="start_position"></param>
		/// <param name="end_position"></param>
		/// <param name="text"></param>
		/// <param name="created_ts"></param>
		/// <param name="modified_ts"></param>
		/// <param name="content_markup_id"></param>
		/// <returns></returns>
		public int CreateHighlightDAO(int content_markup_id, int type, string text, string start_position, string end_position, long created_ts, long modified_ts){
			if (_dataStore == null)
				throw new DBException(DBException.DBError, "dataStore is null");

			// start_position and end_position are strings stored as given; this method does not
			// parse or compare them.
			var tmp = new {
				content_markup_id = content_markup_id,
				type = type,
				text = text,
				start_position = start_position,
				end_position = end_position,
				created_ts = created_ts,
				modified_ts = modified_ts,
			};

			return HighlightTable.Insert(tmp);
		}


        public int UpdateHighlightDAO(int content_markup_id, int type, string text, string start_position, string end_position, long created_ts, long modified_ts, int id) {
            if (_dataStore == null)
                throw new DBException(DBException.DBError, "dataStore is null");

            // Replaces every highlight column on the row with key id, content_markup_id included.
            var tmp = new {
                content_markup_id = content_markup_id,
                type = type,
                text = text,
                start_position = start_position,
                end_position = end_position,
                created_ts = created_ts,
                modified_ts = modified_ts,
            };

            return HighlightTable.Update(tmp, id);
        }

        
        /// <summary>
        /// Insert instance of MediaLinkPropertiesDAO and save to store.  Returns the row id of inserted row.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="created_ts"></param>
        /// <param name="modified_ts"></param>
        /// <param name="media_link_id"></param>
        /// <returns></returns>
        public int CreateMediaLinkProepertiesDAO(String name, String value, long created_ts, long modified_ts, int media_link_id) {
            if (_dataStore == null) {
                throw new DBException(DBException.DBError, "dataStore is null");
            }

            // Each property row is a name/value pair tied to media_link_id.
            var tmp = new {
                name = name,
                value = value,
                created_ts = created_ts,
                modified_ts = modified_ts,
                media_link_id = media_link_id
            };

            return MediaLinkPropertiesTable.Insert(tmp);
        }

        public int UpdateMediaLinkPropertiesDAO(String name, String value, long created_ts, long modified_ts, int media_link_id, int id) {

            // This method has no _dataStore guard; all five columns of row id are replaced.
            var tmp = new {
                name = name,
                value = value,
                created_ts = created_ts,
                modified_ts = modified_ts,
                media_link_id = media_link_id
            };

            return MediaLinkPropertiesTable.Update(tmp, id);
		}

		/// <summary>
		/// Insert instance of MediaLinkDAO and save to store.  Returns the row id of inserted row.
		/// </summary>
		/// <param name="asset_type"></param>
		/// <param name="target"></param>
		/// <param name="created_ts"></param>
		/// <param name="modified_ts"></param>
		/// <param name="term_id"></param>
		/// <param name="title"></param>
		/// <returns></returns>
		public int CreateMediaLinkDAO(String asset_type, String target, long created_ts, long modified_ts, int term_id, String title) {
			if (_dataStore == null) {
				throw new DBException(DBException.DBError, "dataStore is null");
			}

			// term_id ties the media link to a term row; asset_type, target and title are stored
			// as given.
			var tmp = new {
				asset_type = asset_type,
				target = target,
				created_ts = created_ts,
				modified_ts = modified_ts,
				term_id = term_id,
				title = title
			};

			return MediaLinkTable.Insert(tmp);
		}

		public int UpdateMediaLinkDAO(String asset_type, String target, long created_ts, long modified_ts, int term_id, String title, int id) {

			// Replaces every media_link column on row id and has no _dataStore guard.
			var tmp = new {
				asset_type = asset_type,
				target = target,
				created_ts = created_ts,
				modified_ts = modified_ts,
				term_id = term_id,
				title = title
			};

			return MediaLinkTable.Update(tmp, id);
		}

		/// <summary>
		/// Insert instance of StickyDAO and save to store. Returns the primary key of inserted row.
		/// </summary>
		/// <param name="content_markup_id"></param>
		/// <param name="text"></param>
		/// <param name="left_position"></param>
		/// <param name="top_position"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="created_ts"></param>
		/// <param name="modified_ts"></param>
		/// <param name="note_type"></param>
		/// <returns></returns>
		public int CreateStickyNoteDAO(int content_markup_id, string text, string left_position, string top_position, int width, int height, long created_ts, long modified_ts, string note_type){
			if (_dataStore == null)
				throw new DBException(DBException.DBError, "dataStore is null");

			// Position values are strings while width and height are ints; note_type is stored as
			// a string.
			var tmp = new {
				content_markup_id = content_markup_id,
				text = text,
				left_position = left_position,
				top_position = top_position,
				width = width,
				height = height,
				created_ts = created_ts,
				modified_ts = modified_ts,
				note_type = note_type
			};

			return StickyNoteTable.Insert(tmp);
		}

        /// <summary>
        /// The parameter order differs from CreateStickyNoteDAO: text comes after height here, so
        /// positional callers must follow this signature.
        /// </summary>
        public int UpdateStickyNoteDAO(int content_markup_id, string left_position, string top_position, int width, int height, string text, long created_ts, long modified_ts, string note_type, int id) {
            if (_dataStore == null)
                throw new DBException(DBException.DBError, "dataStore is null");

            var tmp = new {
                content_markup_id = content_markup_id,
                text = text,
                left_position = left_position,
                top_position = top_position,
                width = width,
                height = height,
                created_ts = created_ts,
                modified_ts = modified_ts,
                note_type = note_type
            };

            return StickyNoteTable.Update(tmp, id);
        }
        #endregion Methods - Public

        #region Constructors
        /// <summary>
        /// Private, so Instance is the only object; the base receives DataStoreTypes.BookReader to
        /// pick its store.
        /// </summary>
        private BookReaderStore()
            : base(DataStoreTypes.BookReader) {
        }
        #endregion Constructors

        /// <summary>
        /// Returns the inherited _dataStore that the guards above test.
        /// </summary>
        public IDataStore GetDataStore() {
            return this._dataStore;
        }

		/// <summary>
		/// Initialize the datastore.
		/// </summary>
		/// <returns>bool</returns>
		public async override Task<bool> InitializeStore() {
		    // The base call runs first because the lines below read _dataStore's ConnectionString
		    // and Database.
		    var success = await base.InitializeStore();
		    _connString = this._dataStore.ConnectionString;
		    // Every model below uses the same connection and database, one table name each, with
		    // id as the primary key that Update and Delete use.
		    this.AppTable = new DynamicModel(_connString, this._dataStore.Database, "app", "id");
		    this.AppAvTable = new DynamicModel(_connString, this._dataStore.Database, "app_av", "id");
		    this.AppContentTable = new DynamicModel(_connString, this._dataStore.Database, "app_content", "id");
		    this.AppContentAvTable = new DynamicModel(_connString, this._dataStore.Database, "app_content_av", "id");
		    this.BookmarkTable = new DynamicModel(_connString, this._dataStore.Database, "bookmark", "id");
		    this.ContentTable = new DynamicModel(_connString, this._dataStore.Database, "content", "id");
		    this.ContentMarkupTable = new DynamicModel(_connString, this._dataStore.Database, "content_markup", "id");
		    this.ContentMarkupTypeTable = new DynamicModel(_connString, this._dataStore.Database, "content_markup_type", "id");
		    this.ContentPageTable = new DynamicModel(_connString, this._dataStore.Database, "content_page", "id");
		    this.ContentSectionTable = new DynamicModel(_connString, this._dataStore.Database, "content_section", "id");
		    this.ContentMarkupLinkTable = new DynamicModel(_connString, this._dataStore.Database, "content_markup_link", "id");
		    this.SectionTable = new DynamicModel(_connString, this._dataStore.Database, "sections", "id");
		    this.LinkTable = new DynamicModel(_connString, this._dataStore.Database, "links", "id");
		    this.SectionLinksTable = new DynamicModel(_connString, this._dataStore.Database, "sections_links", "id");
		    this.LinkPropertiesPageTable = new DynamicModel(_connString, this._dataStore.Database, "link_properties", "id");
		    this.LinkPagesTable = new DynamicModel(_connString, this._dataStore.Database, "link_pages", "id");
		    this.GlossaryTable = new DynamicModel(_connString, this._dataStore.Database, "glossary", "id");
		    this.DefinitionTable = new DynamicModel(_connString, this._dataStore.Database, "definition", "id");
		    this.GlossaryPageTable = new DynamicModel(_connString, this._dataStore.Database, "glossary_page", "id");
		    this.FlashcardsModeTable = new DynamicModel(_connString, this._dataStore.Database, "flashcards_mode", "id");
		    this.FlashcardsRatingTable = new DynamicModel(_connString, this._dataStore.Database, "flashcards_rating", "id");
		    this.FlashcardsTable = new DynamicModel(_connString, this._dataStore.Database, "flashcards", "id");
		    this.GlossaryPropertyTable = new DynamicModel(_connString, this._dataStore.Database, "glossary_property", "id");
		    this.HighlightTypeTable = new DynamicModel(_connString, this._dataStore.Database, "highlight_type", "id");
		    this.HighlightTable = new DynamicModel(_connString, this._dataStore.Database, "highlight", "id");
		    this.StickyNoteTable = new DynamicModel(_connString, this._dataStore.Database, "sticky_note", "id");
		    this.QuizTable = new DynamicModel(_connString, this._dataStore.Database, "quiz", "id");
		    this.QuizItemTable = new DynamicModel(_connString, this._dataStore.Database, "quiz_item", "id");
		    this.QuizScoreTable = new DynamicModel(_connString, this._dataStore.Database, "quiz_score", "id");
		    this.VersionTable = new DynamicModel(_connString, this._dataStore.Database, "version", "id");
		    this.AnchorPosPageTable = new DynamicModel(_connString, this._dataStore.Database, "anchor_pos_page", "id");
		    this.AnchorTermTable = new DynamicModel(_connString, this._dataStore.Database, "anchor_term", "id");
		    this.MediaLinkTable = new DynamicModel(_connString, this._dataStore.Database, "media_link", "id");
		    this.MediaLinkPropertiesTable = new DynamicModel(_connString, this._dataStore.Database, "media_link_properties", "id");
		    this.KUserTable = new DynamicModel(_connString, this._dataStore.Database, "k_user", "id");
		    // The models are built whatever the base reported; success is only passed back to the
		    // caller.
		    return success;
		}

		/// <summary>
		/// Each table property has a private setter and is assigned only in InitializeStore, so it
		/// stays null until that runs; the public getter lets callers run their own queries on the
		/// model.
		/// </summary>
		public DynamicModel AppTable {
			get;
			private set;
		}
        public DynamicModel AppAvTable {
            get;
            private set;
        }
        public DynamicModel AppContentTable {
            get;
            private set;
        }
        public DynamicModel AppContentAvTable {
            get;
            private set;
        }
        public DynamicModel BookmarkTable {
			get;
			private set;
        }
        /// <summary>
        /// Besides the content table, this model also runs the raw statements on content_markup and
        /// anchor_term in this class.
        /// </summary>
        public DynamicModel ContentTable {
            get;
            private set;
        }
		public DynamicModel ContentMarkupTable {
			get;
			private set;
		}
        public DynamicModel ContentMarkupTypeTable {
            get;
            private set;
        }
        public DynamicModel ContentPageTable {
            get;
            private set;
        }
		/// <summary>
		/// Manage table content_section
		/// </summary>
		public DynamicModel ContentSectionTable {
			get;
			private set;
		}
		/// <summary>
		/// Manage table content_markup_link
		/// </summary>
		public DynamicModel ContentMarkupLinkTable {
			get;
			private set;
		}
        /// <summary>
        /// Maps table sections; the members that follow each map the table named for them in
        /// InitializeStore.
        /// </summary>
        public DynamicModel SectionTable {
            get;
            private set;
        }
        public DynamicModel LinkTable {
            get;
            private set;
        }
        public DynamicModel SectionLinksTable {
            get;
            private set;
        }
        public DynamicModel LinkPropertiesPageTable {
            get;
            private set;
        }
        public DynamicModel LinkPagesTable {
            get;
            private set;
        }
        public DynamicModel GlossaryTable {
            get;
            private set;
        }
        public DynamicModel DefinitionTable {
            get;
            private set;
        }
        public DynamicModel GlossaryPageTable {
            get;
            private set;
        }
        public DynamicModel FlashcardsModeTable {
            get;
            private set;
        }
        public DynamicModel FlashcardsRatingTable {
            get;
            private set;
        }
        public DynamicModel FlashcardsTable {
            get;
            private set;
        }
        public DynamicModel GlossaryPropertyTable {
            get;
            private set;
        }
        public DynamicModel HighlightTypeTable {
            get;
            private set;
        }
        public DynamicModel HighlightTable {
            get;
            private set;
        }
        public DynamicModel StickyNoteTable {
            get;
            private set;
        }
        public DynamicModel QuizTable {
            get;
            private set;
        }
        public DynamicModel QuizItemTable {
            get;
            private set;
        }
        public DynamicModel QuizScoreTable {
            get;
            private set;
        }
        public DynamicModel VersionTable {
            get;
            private set;
        }
        public DynamicModel AnchorPosPageTable {
            get;
            private set;
        }
        public DynamicModel AnchorTermTable {
            get;
            private set;
        }
        public DynamicModel MediaLinkTable {
            get;
            private set;
        }
        public DynamicModel MediaLinkPropertiesTable {
            get;
            private set;
        }
        /// <summary>
        /// Maps k_user, which the KUser methods at the top of the class use.
        /// </summary>
        public DynamicModel KUserTable {
            get;
            private set;
        }
    }
}
