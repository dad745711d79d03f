using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Misc
{
    /// <summary>
    /// Collects the failed responses (status 400 and above) of every EvvezoHttpClient, so a
    /// listener can react to them (a refused token timestamp, an expired token).
    /// </summary>
    public class EvvezoHttpClientResultsManager
    {
        private static readonly EvvezoHttpClientResultsManager _instance = new EvvezoHttpClientResultsManager();
        public static EvvezoHttpClientResultsManager Instance
        {
            get { return _instance; }
        }

        private readonly List<object> _results = new List<object>();

        /// <summary>
        /// Raised after each added result; handlers run on the thread of the request.
        /// </summary>
        public event Action<EventArgs> ResultsCollectionChanged = args => { };

        public void AddResult(HttpResponseMessage response)
        {
            lock (_results)
            {
                _results.Add(response);
            }
            ResultsCollectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Returns the results the predicate accepts; with remove set they leave the collection.
        /// </summary>
        public IEnumerable<object> GetResultsMatching(Func<object, bool> predicate, bool remove)
        {
            lock (_results)
            {
                var matching = _results.Where(predicate).ToList();
                if (remove)
                {
                    _results.RemoveAll(matching.Contains);
                }
                return matching;
            }
        }
    }
}
