/*
 * Fetches a journal product's details and its page content for a user, either one page or a set of
 * page indexes. The HashSet means each index is requested only once.
 */
using Evvezo.DataAccess.BookReader;
using System.Collections.Generic;
using DataViewModel.Model;

namespace DataViewModel
{
    public interface IJournalDataProvider
    {
        ContentDAOView GetProductDetails(string productId, int userId, bool isLocalUser);
        JournalPageContentViewModel GetContentForPage(string productId, int userId, bool isLocalUser, int page);
        List<JournalPageContentViewModel> GetContentForPages(string productId, int userId, bool isLocalUser, HashSet<int> pageIndexes);

    }
}
