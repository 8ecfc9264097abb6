// Stand-in for the backend's Dordenor.Common contracts: data shapes with the members the SDKs use.
namespace Dordenor.Common
{
    public class ServiceResponse
    {
        public ServiceResult Result { get; set; }

        public class ServiceResult
        {
            public bool Success { get; set; }

            public int Code { get; set; }

            public string MessageCodename { get; set; }

            public string DisplayMessage { get; set; }
        }
    }

    public class EntityIdentifier
    {
        public int Id { get; set; }

        public string Codename { get; set; }
    }

    public class ExternalEntityIdentifier
    {
        public int Id { get; set; }

        public string Codename { get; set; }

        public string ExternalId { get; set; }
    }
}
