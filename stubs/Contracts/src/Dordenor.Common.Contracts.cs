// Stand-in for the backend's Dordenor.Common.Contracts contracts: data shapes with the members the SDKs use.
namespace Dordenor.Common.Contracts
{
    public class PaginationResult
    {
        public int Page { get; set; }

        public int TotalPages { get; set; }

        public int TotalItems { get; set; }
    }
}
