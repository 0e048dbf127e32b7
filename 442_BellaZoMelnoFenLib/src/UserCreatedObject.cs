using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the stored objects that record who created them and when; the model sets both
    /// when it stores or reads the object.
    /// </summary>
    public abstract class UserCreatedObject : IdObject, IUserCreatedObject
    {
        protected UserCreatedObject()
        {
        }

        /// <summary>
        /// A new object, created now by the user.
        /// </summary>
        protected UserCreatedObject(User userCreation)
        {
            UserCreation = userCreation;
            TimeCreation = DateTime.Now;
        }

        public DateTime TimeCreation { get; set; }

        public User UserCreation { get; set; }
    }
}
