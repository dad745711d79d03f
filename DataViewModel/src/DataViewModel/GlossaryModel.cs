/*
 * Declares an internal GlossaryModel class with only an empty constructor.
 */
namespace DataViewModel
{
    class GlossaryModel
    {
        public GlossaryModel()
        {
        }

    }
}
