// Stand-in for Subsembly's list of known SEPA message kinds, written for this project from its
// caller (305 PluginBankingDta picks them by the account's SEPA format setting); not the real
// library. SepaMessageInfo.Create says which schema each one writes or reads.
namespace Subsembly.Sepa
{
    public enum SepaWellKnownMessageInfos
    {
        None,
        Camt053_001_02,
        Camt053_001_08,
        Pain0012_003_02,
        Pain0012_003_03,
        Pain0012_003_05,
        Pain0012_003_08,
        Pain0082_002_02,
        Pain0082_002_03,
        Pain0082_002_05,
        Pain0082_002_08
    }
}
