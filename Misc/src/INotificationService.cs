/*
 * Declares showing a titled message, with an overload that takes a CancellationToken.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Misc
{
    public interface INotificationService
    {
        Task Notify(string title, string message);
        Task Notify(string title, string message, CancellationToken cancellationToken);
    }
}
