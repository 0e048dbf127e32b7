using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.BookLib
{
    /// <summary>
    /// This class is needed to wrap INumberNameDescriptionObject to show them in the combo box, but to ensure that the object is 
    /// shown by its number instead of the object tostring.
    /// </summary>
    internal class Wrapper<T> where T : INumberNameDescriptionObject
    {
        private readonly T _wrappedObject;

        public Wrapper(T wrappedObject)
        {
            _wrappedObject = wrappedObject;
        }

        /// <summary>
        /// Gives back the wrapped object once it has been selected in the list.
        /// </summary>
        public T WrappedObject
        {
            get { return _wrappedObject; }
        }

        public override string ToString()
        {
            // The combo box displays the wrapped object by its Number rather than by its own
            // ToString.
            return _wrappedObject.Number;
        }
    }
}
