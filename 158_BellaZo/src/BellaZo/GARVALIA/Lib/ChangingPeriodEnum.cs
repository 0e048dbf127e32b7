/*
 * Names the period lengths used to count period items between two dates.
 */
namespace BellaZo.GARVALIA.Lib
{
    public enum ChangingPeriodEnum {
        Daily,
        Monthly,
        Quarterly,
        Yearly,
    }
}
