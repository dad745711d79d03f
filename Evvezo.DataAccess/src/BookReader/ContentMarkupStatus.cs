/*
 * Status codes; Published and Removed are aliases equal to Active and Deleted.
 */
namespace Evvezo.DataAccess.BookReader
{
    public enum ContentMarkupStatus
    {
        Undefined = -1,
        Active = 1,
        Deleted = 2,
        Published = Active,
        Removed = Deleted
    }

}
