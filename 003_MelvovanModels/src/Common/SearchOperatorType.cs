/*
 * Seven search operators numbered 0 to 6 in the order listed.
 */
namespace Melvovan.Models.Common
{
    public enum SearchOperatorType
    {
        Equals, StartsWith, Contains, EndsWith, Like, Possessive, Items
    }
}
