/*
 * Lists four address kinds with explicit values 0 through 3.
 */
using BellaZo.Connectors.Lib.Properties;

namespace BellaZo.Connectors.Lib
{
    public enum AddressType
    {
        Delivery = 0,
        House = 1,
        Post = 2,
        Other = 3
    }
}
