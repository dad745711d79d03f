/*
 * Empty event-argument type that carries no data and sets nothing.
 */
namespace Evvezo.TextBooks.View
{
    public class DragItemsStartingEventArgs
    {
        public DragItemsStartingEventArgs()
        {
           
        }
    }
}
