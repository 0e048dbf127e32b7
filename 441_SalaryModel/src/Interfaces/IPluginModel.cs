/*
 * Plugin contract for loading and saving wage schemas, employees and employee configurations, and
 * for booking pay slips. IsInitialized and the Initialized event report when the plugin is ready.
 */
using M = MelnoFen.Kernel.Interfaces;
using System;
using System.Collections.Generic;

namespace Salary.Model.Interfaces
{
    public interface IPluginModel : M::IPlugin
    {
        bool IsInitialized { get; }

        IEnumerable<Salary.Base.Classes.WageSchema> GetSchemas();

        Salary.Base.Classes.WageSchema GetSchema(string name);

        void Save(Salary.Base.Classes.WageSchema schema);

        IEnumerable<Salary.Base.Classes.Employee> GetEmployees();

        Salary.Base.Classes.Employee GetEmployee(string number);

        void Save(Salary.Base.Classes.Employee employee);

        void Save(Salary.Base.Classes.EmployeeConfiguration configuration);

        event EventHandler Initialized;
        void Book(IEnumerable<Salary.Base.Classes.PaySlip> payslips);
    }
}
