using System;
using System.Linq.Expressions;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The objects of the control's context as its rows and cells are selected, and property
    /// changes named by an expression.
    /// </summary>
    public partial class ControlStandard
    {
        /// <summary>
        /// Removes every object from the context.
        /// </summary>
        protected void ClearContext()
        {
            Context.Clear();
        }

        /// <summary>
        /// Puts the object into the context in place of the objects of its type; null is left out.
        /// </summary>
        protected void SetContext<T>(T value)
        {
            if (value != null)
            {
                Context.Set(value);
            }
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            Condition.ArgumentIsNotNull(property, nameof(property));
            var member = property.Body as MemberExpression;
            Condition.ArgumentIs(property, p => member != null, nameof(property), "Der Ausdruck nennt keine Eigenschaft.");
            OnPropertyChanged(member.Member.Name);
        }
    }
}
