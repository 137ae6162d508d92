/*
 * Lets a string call string.IsNullOrEmpty as an instance method.
 */
namespace Game.Common
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string pText)
        {
            return string.IsNullOrEmpty(pText);
        }
    }
}
