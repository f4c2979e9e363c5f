/*
 * Declares an empty public Utils class with no members.
 */
namespace RensaRix
{
   public class Utils
    {
    }
}
