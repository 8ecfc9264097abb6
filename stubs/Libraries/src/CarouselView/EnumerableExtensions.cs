// Stands in for CarouselView.FormsPlugin's GetCount extension: the number of items of any sequence.
using System.Collections;

namespace CarouselView.FormsPlugin.Abstractions
{
    public static class EnumerableExtensions
    {
        public static int GetCount(this IEnumerable source)
        {
            if (source is ICollection collection)
            {
                return collection.Count;
            }

            var count = 0;
            foreach (var item in source)
            {
                count++;
            }

            return count;
        }
    }
}
