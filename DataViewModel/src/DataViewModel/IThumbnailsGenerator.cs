/*
 * Queues books for thumbnailing and returns a page thumbnail, either as a bitmap or as a nested
 * task that yields T.
 */
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace DataViewModel
{
	public interface IThumbnailsGenerator
	{
		void AddBookToQueue(string productId);
        Task<BitmapImage> GetThumbnailFor(string productId, int pageNo, string filePath = null);
        Task<Task<T>> GetStreamForThumbnail<T>(string productId, int pageNo, string filePath = null)
            where T : class;
    }
}
