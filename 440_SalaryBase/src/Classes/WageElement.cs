using System;

namespace Salary.Base.Classes
{
    /// <summary>
    ///     Ein Lohnbestandteil aus <see cref="Schema" />, bildet eine Zeile des Lohnschemas
    /// </summary>
    public class WageElement
    {
        /// <summary>
        ///     Erstellt eine neues WageElement mit der angegebenen <paramref name="name" /> im angegebene
        ///     <paramref name="schema" />
        /// </summary>
        /// <param name="name">Name des Lohnbestandteils</param>
        /// <param name="schema">Schema, in das sich der Lohnbestandteil stehen soll</param>
        /// <exception cref="System.ArgumentNullException">
        ///     wird geworfen, wenn <paramref name="name" />
        ///     auf <c>null</c> gesetzt werden soll
        /// </exception>
        public WageElement(string name, WageSchema schema)
        {
            // The name is the key under which WageSchema stores the element, so it must not be
            // null.
            if(name == null)
                throw new ArgumentNullException("name");

            Name = name;
            // The schema is not checked here. WageSchema.Add and PaySlip reject the element if
            // this reference is not their own schema.
            Schema = schema;
        }

        /// <summary>
        ///     Eindeutiger Name
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        ///     Zugehöriges Schema
        /// </summary>
        public WageSchema Schema
        {
            get;
            private set;
        }
    }
}
