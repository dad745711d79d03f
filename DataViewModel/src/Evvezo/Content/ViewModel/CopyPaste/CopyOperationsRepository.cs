/*
 * Wraps two caller-supplied delegates, one recording a copy of a given length for a product and
 * one returning that product's pending total. Each runs on the thread pool so callers can await
 * it. The constructor rejects null delegates, so both calls can rely on them.
 */
using System;
using System.Threading.Tasks;

namespace Evvezo.Content.ViewModel.CopyPaste
{
    public class CopyOperationsRepository : ICopyOperationsRepository
    {
        private readonly Action<string, int> m_saveOperation;

        private readonly Func<string, int> m_countValueOperation;

        public CopyOperationsRepository(Action<string, int> saveOperation, Func<string, int> countValueOperation)
        {
            if(saveOperation == null)
                throw new ArgumentNullException("saveOperation");

            if(countValueOperation == null)
                throw new ArgumentNullException("countValueOperation");

            m_saveOperation = saveOperation;
            m_countValueOperation = countValueOperation;
        }

        public Task Save(string productId, int copyContentLength)
        {
            return Task.Run(() => { m_saveOperation(productId, copyContentLength); });
        }

        public Task<int> GetPendingOperationsValue(string productId)
        {
            return Task.Run(() => m_countValueOperation(productId));
        }
    }
}
