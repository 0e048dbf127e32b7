using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// A human being
    /// </summary>
    public sealed class Person
    {
        /// <summary>
        /// The lists are created once and exposed read-only, so callers add to them but can never
        /// replace them with null.
        /// </summary>
        private readonly List<Communication> _communications = new List<Communication>();
        private readonly List<string> _tags = new List<string>();

        /// <summary>
        /// Define a new person
        /// </summary>
        public Person()
        {
            // Every string starts empty rather than null, so comparison and hashing of a fresh
            // person never meet a null unless a caller assigns one.
            AcademicDegree = string.Empty;
            Forename = string.Empty;
            // A new person defaults to Male until a caller sets another gender.
            Gender = Gender.Male;
            Job = string.Empty;
            Salutation = string.Empty;
            SalutationLetter = string.Empty;
            Surname = string.Empty;
        }

        /// <summary>
        /// Person Academic Degree
        /// </summary>
        public string AcademicDegree { get; set; }

        /// <summary>
        /// Person communications
        /// </summary>
        public List<Communication> Communications { get { return _communications; } }

        /// <summary>
        /// Person forename
        /// </summary>
        public string Forename { get; set; }

        /// <summary>
        /// Person gender
        /// </summary>
        public Gender Gender { get; set; }

        /// <summary>
        /// Person job
        /// </summary>
        public string Job { get; set; }

        /// <summary>
        /// Person salutation
        /// </summary>
        public string Salutation { get; set; }

        /// <summary>
        /// Person salutation letter
        /// </summary>
        public string SalutationLetter { get; set; }

        /// <summary>
        /// Person surname
        /// </summary>
        public string Surname { get; set; }

        /// <summary>
        /// Person tags
        /// </summary>
        public List<string> Tags { get { return _tags; } }

        /// <summary>
        /// Return a value indicating whether <see cref="Object"/> is the same as <see cref="Person"/>
        /// </summary>
        /// <param name="obj"> object to  compare </param>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (this == obj) { return true; }
            // The exact-type check keeps a subclass or other type from comparing equal; Person is
            // sealed, so only other Person instances pass.
            if (obj.GetType() != typeof(Person)) { return false; }
            return Equals((Person)obj);
        }

        /// <summary>
        /// HashCode for <see cref="Person"/>
        /// </summary>
        public override int GetHashCode()
        {
            // The hash leaves out Communications and Tags, so two people equal by value still
            // share a hash while their lists differ only in content; null fields hash as zero.
            var hashCode = AcademicDegree != null ? AcademicDegree.GetHashCode() : 0;
            // AcademicDegree is mixed in a second time here; folding by 397 keeps the field order
            // significant, so swapped forename and surname give different hashes.
            hashCode = (hashCode * 397) ^ (AcademicDegree != null ? AcademicDegree.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ Gender.GetHashCode();
            hashCode = (hashCode * 397) ^ (Job != null ? Job.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (Salutation != null ? Salutation.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (SalutationLetter != null ? SalutationLetter.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (Forename != null ? Forename.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (Surname != null ? Surname.GetHashCode() : 0);
            return hashCode;
        }

        /// <summary>
        /// Return a value indicating whether <see cref="Person"/>is the same as current
        /// </summary>
        /// <param name="other"> <see cref="Person"/> to compare</param>
        public bool Equals(Person other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // String fields compare by value through the static object Equals, which also treats
            // two nulls as equal.
            return Equals(other.AcademicDegree, AcademicDegree) && Equals(other.Forename, Forename) &&
                   Equals(other.Gender, Gender) && Equals(other.Job, Job) && Equals(other.Salutation, Salutation) &&
                   Equals(other.SalutationLetter, SalutationLetter) && Equals(other.Surname, Surname) &&
                   Communications.SequenceEqual(other.Communications) && Tags.SequenceEqual(other.Tags);
        }
    }
}
