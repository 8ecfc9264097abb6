// Stand-in for the backend's Dordenor.Video.Agreements contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Video.Agreements
{
    public enum AgreementRule
    {
        Mandatory,
        Optional
    }

    public enum AgreementType
    {

    }
}
