/*
 * Pairs a cache key with a cacheable page. The key is fixed once it holds a non-empty value; a
 * null or empty key accepts one later assignment.
 */
namespace Dordenor.Sdk.XF.Pages
{
    public class CachedPageItem
    {
        private string key;

        public CachedPageItem(string key, ICacheablePage page)
        {
            Key  = key;
            Page = page;
        }
        
        public string Key
        {
            get => key;
            set 
            {
                if (string.IsNullOrEmpty(key))
                {
                    key = value;
                }
            }
        }

        public ICacheablePage Page { get; }
    }
}
