using System.Collections.Generic;

namespace Evvezo.TextBooks
{
    /// <summary>
    /// Creates IFeaturesContainer instances for the app.
    /// </summary>
    public class FeaturesContainerBuilder : IFeaturesContainerBuilder
    {
        /// <summary>
        /// The container uses this dictionary directly, so Add on it changes the caller's
        /// dictionary.
        /// </summary>
        public IFeaturesContainer Build(Dictionary<string, string> features)
        {
            var result = new FeaturesContainer(features);
            return result;
        }

        /// <summary>
        /// With an empty set: shop and EvvezoMe off, sign-in and sample books on.
        /// </summary>
        public IFeaturesContainer Build()
        {
            var result = new FeaturesContainer(new Dictionary<string, string>());
            return result;
        }
    }
}
