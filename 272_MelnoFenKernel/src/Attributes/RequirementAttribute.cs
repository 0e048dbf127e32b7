namespace MelnoFen.Kernel.Attributes
{
    /// <summary>
    /// Kennzeichnet Properties, die im Kernel mit Zielen gefüllt werden müssen, damit das Plugin initialisiert werden kann.
    ///
    /// Wird im Standard über Reflection ermittelt und gesetzt, eine abweichende Implementierung ist aber natürlich möglich.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class RequirementAttribute : System.Attribute
    {
        /// <summary>
        /// Marker only; the kernel fills the property with the first registered plugin whose type
        /// is assignable to the property type.
        /// </summary>
        public RequirementAttribute()
        {
        }
    }
}
