/*
 * Turns one allocation of one employee on one accounting side into flat records for XML output,
 * one per account set in that side's account group. CreateInfos checks its arguments, looks up the
 * group for the side and copies the employee number, element name, weighting factor, side and
 * account data into each record. The caller supplies the weighting index.
 */
using Base = Salary.Base.Classes;
using Lib = BellaZo.Base.Lib;
using P = BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Salary.Model.Classes
{
    [XmlRoot("Allocation")]
    public class AllocationInfo
    {
        /// <summary>
        /// The list is built in full before it is returned, so argument errors throw at call time
        /// rather than when the result is enumerated.
        /// </summary>
        public static IEnumerable<AllocationInfo> CreateInfos(Base::Employee employee, int weightingIndex, Lib::AccountingSide side, Base::Allocation allocation)
        {
            if (employee == null)
            {
                throw new ArgumentNullException("employee");
            }
            // Only the Credit and Debit values are accepted; any other enum value throws
            // ArgumentException.
            if (side != Lib::AccountingSide.Credit && side != Lib::AccountingSide.Debit)
            {
                throw new ArgumentException("Weder Soll noch Haben", "side");
            }
            if (allocation == null)
            {
                throw new ArgumentNullException("allocation");
            }
            List<AllocationInfo> result = new List<AllocationInfo>();
            Base::AccountGroup group = allocation.GetGroup(side);
            // If the side has no group, the result is an empty list and no error is raised.
            if (group != null)
            {
                foreach (Lib::IAccountType type in group.GetAccountTypes())
                {
                    Lib::IAccount account = group[type];
                    // Account types with no account assigned are skipped. For example, a group
                    // with three types where one type has no account yields two records.
                    if (account != null)
                    {
                        AllocationInfo info = new AllocationInfo()
                        {
                            AccountId = account.Id,
                            AccountRpic = account.ToStringRpic(),
                            Element = allocation.Element.Name,
                            Employee = employee.Number,
                            Side = side.ToString(),
                            Weighting = allocation.Weighting.Factor,
                            WeightingIndex = weightingIndex
                        };
                        result.Add(info);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Each property is written as an attribute of the Allocation element; the public setters
        /// and the implicit parameterless constructor let XmlSerializer read records back.
        /// </summary>
        [XmlAttribute]
        public string Employee { get; set; }

        [XmlAttribute]
        public string Element { get; set; }

        [XmlAttribute]
        public decimal Weighting { get; set; }

        [XmlAttribute]
        public int WeightingIndex { get; set; }

        [XmlAttribute]
        public string Side { get; set; }

        [XmlAttribute]
        public int AccountId { get; set; }

        [XmlAttribute]
        public string AccountRpic { get; set; }


    }
}
