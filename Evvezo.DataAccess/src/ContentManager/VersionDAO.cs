/*
 * Holds one version entry as an int id, a version string, a description and a modified timestamp,
 * all filled through setters after the parameterless constructor.
 */
using System;

namespace Evvezo.DataAccess.ContentManager
{
    public class VersionDAO
    {
        private int _id;
        private string _version;
        private string _description;
        /// <summary>
        /// Unlike the other records, the modified time is kept as a string, so no numeric parsing
        /// or range rules apply to it.
        /// </summary>
        private string _modified_ts;

        public VersionDAO() { }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string Modified_ts
        {
            get { return _modified_ts; }
            set { _modified_ts = value; }
        }
    }
}
