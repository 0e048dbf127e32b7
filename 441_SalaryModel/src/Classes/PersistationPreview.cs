/*
 * Selects the pay slips of a wage schema that the preview would book up to a cutoff time. The
 * constructor checks that every dependency is present and that the accounting unit is the default
 * one, then sets the cutoff to the current time. PaySlips filters the schema's slips lazily, and
 * AccountingCircleCount counts that filtered sequence.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using Salary.Base.Classes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Salary.Model.Classes
{
    public class PersistationPreview
    {
        public PersistationPreview(IAccountingUnit defAccountingUnit, IDocumentType documentType, User user, WageSchema schema)
        {
            const string paramName = "defAccountingUnit";
            Condition.ArgumentIsNotNull<IAccountingUnit>(defAccountingUnit, paramName);
            // Rejects any accounting unit whose IsDefault is false, so the circles in the filter
            // are always created against the default unit.
            Condition.ArgumentIs<IAccountingUnit>(defAccountingUnit, (u => u.IsDefault), paramName, string.Empty);
            Condition.ArgumentIsNotNull<IDocumentType>(documentType, "documentType");
            Condition.ArgumentIsNotNull<User>(user, "user");
            Condition.ArgumentIsNotNull<WageSchema>(schema, "schema");
            this.DefaultAccountingUnit = defAccountingUnit;
            this.DocumentType = documentType;
            this.User = user;
            this.Schema = schema;
            // Setting End to null later empties PaySlips.
            this.End = new DateTime?(DateTime.Now);
        }

        public int AccountingCircleCount
        {
            get
            {
                // Each read runs the whole filter again, including the CreateCircle calls.
                return this.PaySlips.Count<PaySlip>();
            }
        }

        public IAccountingUnit DefaultAccountingUnit { get; private set; }

        public IDocumentType DocumentType { get; private set; }

        public DateTime? End { get; set; }

        public IEnumerable<PaySlip> PaySlips
        {
            get
            {
                // Schema cannot be null after the constructor, so in practice only a null End
                // gives the empty array.
                if (this.Schema == null || !this.End.HasValue)
                {
                    return new PaySlip[0];
                }
                // Both dates are truncated, so a slip whose LastDay is later on the same day as
                // End still qualifies. Because && short-circuits, CreateCircle runs only for slips
                // that have IdAccountingCircle 0 and pass the date test.
                return from slip in this.Schema.GetPaySlips()
                       where slip.IdAccountingCircle == 0 && slip.LastDay.Date <= this.End.GetValueOrDefault().Date && slip.CreateCircle(this.DefaultAccountingUnit, this.DocumentType, this.User) != null
                       select slip;
            }
        }

        public WageSchema Schema { get; private set; }

        public User User { get; private set; }


    }
}
