/*
 * Declares the WCF contract a client calls for budget data. It covers a plan's header values, its
 * rows and positions as strings, and summed amounts and limits narrowed by plan, row, position and
 * group number. Amounts and limits are asked for either over a date range or for one period, and
 * IsAllowed checks whether the caller may use the service. Every member is a separate
 * OperationContract call with no state kept between calls, so each call names its plan again by
 * number.
 */
using System;
using System.ServiceModel;

namespace BellaZo.Budget.Contract
{
    /// <summary>
    /// The Budget's WCF service (023) as the Excel add-in sees it: the plans, their rows and
    /// positions, the booked amounts and the limits.
    /// </summary>
    [ServiceContract]
    public interface IBudgetServiceWcf
    {
        [OperationContract]
        Boolean GetAccountIsUsedForGrouping(String planNumber, String accountNumber);

        /// <summary>
        /// The amount is narrowed by row, position and group number and by the range from begin to
        /// end; includeDynamic goes to the service as given.
        /// </summary>
        [OperationContract]
        Decimal GetAmount(String planNumber, String rowNumber, String positionNumber, String groupNumber, DateTime begin, DateTime end, Boolean includeDynamic);

        /// <summary>
        /// Same query as GetAmount, but the time span is one Int32 period in place of two dates.
        /// </summary>
        [OperationContract]
        Decimal GetAmountPeriod(String planNumber, String rowNumber, String positionNumber, String groupNumber, Int32 period, Boolean includeDynamic);

        /// <summary>
        /// Limits take the same narrowing as amounts but have no includeDynamic flag;
        /// GetLimitPeriod below swaps the dates for a period just as GetAmountPeriod does.
        /// </summary>
        [OperationContract]
        Decimal GetLimit(String planNumber, String rowNumber, String positionNumber, String groupNumber, DateTime begin, DateTime end);

        [OperationContract]
        Decimal GetLimitPeriod(String planNumber, String rowNumber, String positionNumber, String groupNumber, Int32 period);

        [OperationContract]
        Int32 GetNumberOfPeriods(String planNumber);

        [OperationContract]
        DateTime GetPlanBegin(String planNumber);

        [OperationContract]
        DateTime GetPlanEnd(String planNumber);

        [OperationContract]
        String GetPlanDescription(String planNumber);

        [OperationContract]
        String GetPlanName(String planNumber);

        /// <summary>
        /// Both row queries return a jagged string array and take skip and max, so a caller can
        /// fetch a large plan in slices.
        /// </summary>
        [OperationContract]
        String[][] GetPlanRows(String planNumber, Int32 skip, Int32 max);

        [OperationContract]
        String[][] GetPlanRowsAndPositions(String planNumber, Int32 skip, Int32 max);

        [OperationContract]
        String GetPositionDescription(String planNumber, String rowNumber, String positionNumber);

        [OperationContract]
        String GetPositionName(String planNumber, String rowNumber, String positionNumber);

        [OperationContract]
        String GetRowDescription(String planNumber, String rowNumber);

        [OperationContract]
        String GetRowName(String planNumber, String rowNumber);

        [OperationContract]
        Boolean IsAllowed();
    }
}
