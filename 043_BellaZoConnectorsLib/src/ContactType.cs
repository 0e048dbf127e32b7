/*
 * Individual is 0 here, but the preference setting's individual value is "1".
 */
namespace BellaZo.Connectors.Lib
{
    public enum ContactType
    {
        Individual = 0,
        Organisation = 1
    }
}
