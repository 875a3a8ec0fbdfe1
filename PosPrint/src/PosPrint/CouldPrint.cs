/*
 * Declares an empty class whose constructor takes no arguments and does nothing.
 */
namespace PosPrint
{
    public class CouldPrint
    {
        public CouldPrint()
        {

        }
    }
}
