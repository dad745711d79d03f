using System;
using System.Collections.Generic;
using DataViewModel;
using Evvezo.TextBooks.Helpers;

namespace Evvezo.TextBooks.Common.Model
{
    public enum Features
    {
        Highlights,
        Stickies,
        DTap2Zoom,
        Journal,
        Flashcards,
        Sync,
        Share,
        Find
    }

    /// <summary>
    /// The features a book page offers. A page does not offer a button to itself, and only a
    /// syncable book offers Sync.
    /// </summary>
    public class FeatureSet
    {
        private readonly HashSet<Features> _activeFeatures = new HashSet<Features>();

        public static FeatureSet ForContext(PageType pageType, BookModel book)
        {
            var featureSet = new FeatureSet();
            featureSet.EnableAll();

            if (pageType == PageType.Journal)
            {
                featureSet._activeFeatures.Remove(Features.Journal);
            }
            if (pageType == PageType.Flashcards)
            {
                featureSet._activeFeatures.Remove(Features.Flashcards);
            }
            if (book == null || !book.IsSyncable)
            {
                featureSet._activeFeatures.Remove(Features.Sync);
            }

            return featureSet;
        }

        /// <summary>
        /// Turning the page by swiping on the page margins; no context turns it off.
        /// </summary>
        public bool CanSwipePage
        {
            get { return true; }
        }

        public bool IsActive(Features feature)
        {
            return _activeFeatures.Contains(feature);
        }

        public void EnableAll()
        {
            foreach (Features feature in Enum.GetValues(typeof(Features)))
            {
                _activeFeatures.Add(feature);
            }
        }

        public void DisableAll(IEnumerable<Features> features)
        {
            foreach (var feature in features)
            {
                _activeFeatures.Remove(feature);
            }
        }
    }
}
