using System.Collections.Generic;

namespace Evvezo.TextBooks
{
    public interface IFeaturesContainerBuilder
    {
        IFeaturesContainer Build(Dictionary<string, string> features);

        IFeaturesContainer Build();
    }
}
