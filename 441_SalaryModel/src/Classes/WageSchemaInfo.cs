/*
 * Builds a serializable snapshot of a wage schema: its name plus allocation records for every
 * employee configuration, weighting and element, on both the debit and the credit side, produced
 * through AllocationInfo.CreateInfos.
 */
using Base = Salary.Base.Classes;
using P = BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Salary.Model.Classes
{
    [XmlRoot("WageSchema")]
    public class WageSchemaInfo
    {
        /// <summary>
        /// XmlSerializer needs this constructor to deserialize.
        /// </summary>
        public WageSchemaInfo() { }

        public WageSchemaInfo(Base::WageSchema schema)
        {
            this.Name = schema.Name;
            List<AllocationInfo> allocations = new List<AllocationInfo>();
            foreach (Base::EmployeeConfiguration configuration in schema.GetConfigurations())
            {
                // The index restarts at 0 for each factor group. For example, two weightings with
                // factor 0.5 get indices 0 and 1, while a single weighting with factor 1.0 gets 0.
                foreach (IGrouping<decimal, Base::Weighting> group in configuration.GetWeightings().GroupBy((Base::Weighting w) => w.Factor))
                {
                    int index = 0;
                    foreach (Base::Weighting weighting in group)
                    {
                        foreach (Base::WageElement element in configuration.GetCompleteElements(weighting))
                        {
                            // For each element, the debit records come before the credit records.
                            allocations.AddRange(AllocationInfo.CreateInfos(configuration.Employee, index, BellaZo.Base.Lib.AccountingSide.Debit, configuration[element, weighting]));
                            allocations.AddRange(AllocationInfo.CreateInfos(configuration.Employee, index, BellaZo.Base.Lib.AccountingSide.Credit, configuration[element, weighting]));
                        }
                        index++;
                    }
                }
            }
            this.Allocations = allocations.ToArray();
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement("Allocation")]
        public AllocationInfo[] Allocations { get; set; }

    }
}
