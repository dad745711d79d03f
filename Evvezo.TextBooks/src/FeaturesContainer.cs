/*
 * Answers feature-toggle questions from a dictionary that maps flag names to string values. Each
 * property looks up one flag and compares it with "true". A missing flag counts as off for shop
 * and EvvezoMe and as on for sign-in and sample books, while gallery view is always off. Add
 * merges more flags into the same dictionary, so later lookups see the merged values.
 */
using System;
using System.Collections.Generic;

namespace Evvezo.TextBooks
{
    public class FeaturesContainer : IFeaturesContainer
    {
        private const string GalleryFeatureFlag = "EvvezoMe";

        private const string GalleryFeatureEnabledValue = "true";

        private const string EvvezoMeFeatureFlag = "EvvezoMe";

        private const string EvvezoMeFeatureEnabledValue = "true";

        private const string ShopFeatureFlag = "shopButton";

        private const string ShopFeatureEnabledValue = "true";

        private const string SignInFeatureFlag = "signInButton";

        private const string SignInFeatureEnabledValue = "true";

        private const string SampleBooksFeatureFlag = "sampleBooks";

        private const string SampleBooksFeatureEnabledValue = "true";

        /// <summary>
        /// Application features
        /// </summary>
        private readonly Dictionary<string, string> _features;

        /// <summary>
        /// Keeps the given dictionary itself, not a copy, so changes made by the caller or by Add
        /// are shared.
        /// </summary>
        public FeaturesContainer(Dictionary<string, string> features)
        {
            _features = features;
        }

        /// <summary>
        /// Returns false whatever the dictionary holds.
        /// </summary>
        public bool IsGalleryViewFeatureEnabled
        {
            get { return false; }
        }

        public bool IsEvvezoMeFeatureEnabled
        {
            // Uses case-sensitive ==, so True counts as off here, although the shop, sign-in and
            // sample-books flags accept any casing.
            get { return _features.ContainsKey(EvvezoMeFeatureFlag) && _features[EvvezoMeFeatureFlag] == EvvezoMeFeatureEnabledValue; }
        }

        public bool IsShopFeatureEnabled
        {
            get
            {
                if (!_features.ContainsKey(ShopFeatureFlag))
                {
                    return false;
                }

                // The comparison ignores case, so TRUE enables the shop and any other value
                // disables it.
                return string.Equals(_features[ShopFeatureFlag], ShopFeatureEnabledValue, StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public bool IsSignInFeatureEnabled
        {
            get
            {
                if (!_features.ContainsKey(SignInFeatureFlag))
                {
                    // Sign-in is on when the flag is absent. Any present value other than true in
                    // any casing, e.g. false or yes, turns it off.
                    return true;
                }

                return string.Equals(_features[SignInFeatureFlag], SignInFeatureEnabledValue, StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public bool IsSampleBooksFeatureEnabled
        {
            get
            {
                if (!_features.ContainsKey(SampleBooksFeatureFlag))
                {
                    // Follows the same default-on rule as sign-in.
                    return true;
                }

                return string.Equals(_features[SampleBooksFeatureFlag], SampleBooksFeatureEnabledValue, StringComparison.InvariantCultureIgnoreCase);
            }
        }

        /// <summary>
        /// Inserts new keys and overwrites existing ones, so the last value given wins. For
        /// example, shopButton set to false and then added again as true enables the shop.
        /// </summary>
        public void Add(Dictionary<string, string> features)
        {
            foreach (var c in features)
            {
                if (!_features.ContainsKey(c.Key))
                {
                    _features.Add(c.Key,c.Value);
                    continue;
                }

                _features[c.Key] = c.Value;
            }
        }
    }
}
