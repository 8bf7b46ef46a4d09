/*
 * Holds one keyword string, set by the only constructor and still settable afterwards.
 */
namespace Briralix.DriverMobile.Services.Models
{
    public class KeywordNames
    {
        public string Keyword { get; set; }

        public KeywordNames(string _keyword)
        {
            Keyword = _keyword;
        }
    }
}
