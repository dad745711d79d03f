/*
 * Holds one version record: an id, a version string, a description and a modified timestamp, each
 * set and read directly through its property.
 */
using System;

namespace Evvezo.DataAccess.Journal
{
    public class VersionDAO
    {
        private int _id;

        private string _version;

        private string _description;

        private string _modified_ts;

        public VersionDAO()
        {
        }

        public int Id { get { return _id; } set { _id = value; } }

        public string Version { get { return _version; } set { _version = value; } }

        public string Description { get { return _description; } set { _description = value; } }

        /// <summary>
        /// Unlike the long timestamps in UgcTypeDAO, this one is kept as text and never parsed.
        /// </summary>
        public string Modified_ts { get { return _modified_ts; } set { _modified_ts = value; } }
    }
}
