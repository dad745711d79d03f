using System.Collections.Generic;

namespace Evvezo.TextBooks
{
    /// <summary>
    /// The feature switches the screens read.
    /// </summary>
    public interface IFeaturesContainer
    {
        bool IsGalleryViewFeatureEnabled { get; }

        bool IsEvvezoMeFeatureEnabled { get; }

        bool IsShopFeatureEnabled { get; }

        bool IsSignInFeatureEnabled { get; }

        void Add(Dictionary<string, string> features);
    }
}
