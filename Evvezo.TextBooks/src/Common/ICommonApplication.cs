using Evvezo.ContentDelivery.ToDo;

namespace Evvezo.TextBooks.Common
{
    /// <summary>
    /// What the book jacket actions need of the running application.
    /// </summary>
    public interface ICommonApplication
    {
        IFeaturesContainer FeaturesContainer { get; }

        bool InternetConnectionAvailable { get; }

        ToDoManager ToDoManager { get; }
    }
}
