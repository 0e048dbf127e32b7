/*
 * Lists four gender values, 0 to 3, with Unknown as 3.
 */
using BellaZo.Connectors.Lib.Properties;

namespace BellaZo.Connectors.Lib
{
    public enum Gender
    {
        Male = 0,
        Female = 1,
        Diverse = 2,
        Unknown = 3
    }
}
