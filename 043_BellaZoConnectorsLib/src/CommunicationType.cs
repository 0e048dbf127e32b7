/*
 * Lists communication channel kinds with explicit values 0 to 12; Other is 8, not the last value.
 */
using BellaZo.Connectors.Lib.Properties;

namespace BellaZo.Connectors.Lib
{
    public enum CommunicationType
    {
        Phone = 0,
        Mobile = 1,
        Mail = 2,
        Skype = 3,
        Fax = 4,
        Web = 5,
        Twitter = 6,
        Facebook = 7,
        Other = 8,
        Xing = 9,
        LinkedIn = 10,
        GooglePlus = 11,
        TeamViewer = 12
    }
}
