/*
 * Distinguishes street delivery (0) from post office box delivery (1).
 */
using BellaZo.Connectors.Lib.Properties;

namespace BellaZo.Connectors.Lib
{
    public enum DeliveryType
    {
        Street = 0,
        PostOfficeBox = 1
    }
}
