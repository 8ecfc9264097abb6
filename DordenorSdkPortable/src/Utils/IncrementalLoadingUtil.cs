/*
 * Tracks paging for incremental loading: it starts at page 1, Update moves Page to the page after
 * the one received, and CanLoadMore allows another request until Page passes TotalPages.
 */
using Dordenor.Common.Contracts;

namespace Dordenor.Sdk.Portable.Utils
{
    public class IncrementalLoadingUtil
	{
		public int Page { get; set; }
		public int TotalPages { get; set; }

		public int TotalItems { get; set; }

		public int Limit { get; private set; }

        public IncrementalLoadingUtil(int limit)
        {
			Page = 1;
			Limit = limit;
        }

        public void Update(PaginationResult pagination)
        {
            if (pagination != null)
            {
				Page = pagination.Page + 1;
				TotalPages = pagination.TotalPages;
				TotalItems = pagination.TotalItems;
			}
        }

		public bool CanLoadMore()
		{
			// TotalPages of 0, as before any response, allows loading. After page 3 of 3, Page is
			// 4 and 3 >= 4 is false.
			return TotalPages == 0 || TotalPages >= Page;
		}
    }
}
