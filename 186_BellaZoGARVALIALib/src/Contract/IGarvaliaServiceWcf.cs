using System;
using System.ServiceModel;

namespace BellaZo.GARVALIA.Contract
{
    /// <summary>
    /// The fixed-asset accounting's WCF service (200) as the Excel add-in sees it: the assets of a
    /// proceeding with their descriptions and tags.
    /// </summary>
    [ServiceContract]
    public interface IGarvaliaServiceWcf
    {
        [OperationContract]
        String GetAssessmentItemDescription(String proceedingNumber, String assessmentItemNumber);

        [OperationContract]
        String GetAssessmentItemTagsAsString(String proceedingNumber, String assessmentItemNumber);

        /// <summary>
        /// Number, name and tags of the assets whose number starts with the prefix, in inventory
        /// on the date (1899-12-30: any date).
        /// </summary>
        [OperationContract]
        Tuple<String, String, String>[] GetAssessmentItems(String proceedingNumber, String prefixNumber, DateTime inventoryOn);

        [OperationContract]
        Boolean IsAllowed();
    }
}
