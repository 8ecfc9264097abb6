/*
 * EPG permission kinds 0 to 3; Epg, Record and RestartTv alias Live, Recording and Catchup.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum EpgAssetPermissionType
    {
        Live = 0,
        Ppv,
        Recording,
        Catchup,
        Record = Recording,
        RestartTv = Catchup,
        Epg = Live
    }
}
