using System.Xml.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the parsers that build objects for a target (e.g. a mandatory client) from an XML
    /// template.
    /// </summary>
    public abstract class TemplateParser
    {
        protected TemplateParser(object target)
        {
            Condition.ArgumentIsNotNull(target, nameof(target));
            Target = target;
        }

        /// <summary>
        /// The object the parsed objects belong to.
        /// </summary>
        public object Target { get; }

        public abstract void Parse(XDocument template);
    }
}
