/*
 * An empty class with no members, so its instances carry no data.
 */
namespace BellaZo.GARVALIA.Lib {

    public class ProceedingCreationParamter {
    }
}
