// Stand-in for the backend's Dordenor.Video.Agreements.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Video.Agreements.Messages
{
    public class GetAgreementsArgs
    {
        public string GroupCodename { get; set; }
    }

    public class GetAgreementsResponse : Dordenor.Common.ServiceResponse
    {
        public List<AgreementResult> Agreements { get; set; }
    }

    public class SetUserAgreementArgs
    {
        public int AgreementDefinitionId { get; set; }

        public bool ValueToSet { get; set; }

        public string UserToken { get; set; }
    }

    public class SetUserAgreementResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class SetUserAgreementsArgs
    {
        public UserAgreementToSet[] UserAgreementsToSet { get; set; }

        public string UserToken { get; set; }
    }

    public class SetUserAgreementsResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class GetUserAgreementsArgs
    {
        public string UserToken { get; set; }
    }

    public class GetUserAgreementsResponse : Dordenor.Common.ServiceResponse
    {
        public List<UserAgreementResult> Agreements { get; set; }
    }

    public class AgreementResult
    {
        public int DefinitionId { get; set; }

        public string DefinitionCodename { get; set; }

        public string DefinitionName { get; set; }

        public string DefinitionText { get; set; }

        public Dordenor.Video.Agreements.AgreementRule DefinitionRule { get; set; }

        public Dordenor.Video.Agreements.AgreementType DefinitionType { get; set; }

        public string DefinitionExternalId { get; set; }

        public string DefinitionDocumentUrl { get; set; }

        public string DefinitionDocumentUrlDescription { get; set; }

        public string GroupCodename { get; set; }

        public string GroupName { get; set; }

        public DateTimeOffset? LastChangeDate { get; set; }

        public string LastChangeIp { get; set; }

        public bool? Value { get; set; }
    }

    public class UserAgreementResult : AgreementResult
    {
    }

    public class UserAgreementToSet
    {
        public int AgreementDefinitionId { get; set; }

        public bool ValueToSet { get; set; }
    }
}
