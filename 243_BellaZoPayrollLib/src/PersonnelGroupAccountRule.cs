/*
 * Assigns an employee to a personnel group. Both accounts must be non-null, and neither changes
 * after construction. Unlike the billing rule, it registers no implicit deletion guide.
 */
using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.Lib {

    public class PersonnelGroupAccountRule : UserCreatedObject {

        public PersonnelGroupAccountRule(IInternalAccount employee, IInternalAccount personnelGroup) {
            if(employee == null) {
                throw new ArgumentNullException(nameof(employee));
            }

            if(personnelGroup == null) {
                throw new ArgumentNullException(nameof(personnelGroup));
            }
            Employee = employee;
            PersonnelGroup = personnelGroup;
        }

        public IInternalAccount Employee { get; private set; }

        public IInternalAccount PersonnelGroup { get; private set; }
    }
}
