/*
 * Holds a path template; "{0}" formats any path to itself unchanged.
 */
namespace Ixberex
{
    public class PageData
    {
        public static string PREFIX_PATH = "{0}";
    }
}
