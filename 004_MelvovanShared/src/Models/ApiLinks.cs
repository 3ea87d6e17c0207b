/*
 * Pairs a link identifier with its URL string; both may be null.
 */
namespace Melvovan.Shared.Models
{
    public class ApiLinks
    {
        public string linkID { get; set; }
        public string linkUrl { get; set; }
    }
}
