// Build helper of the Word stand-in (see Word.Interfaces.Reference.csproj): stands in for the
// framework's TypeIdentifierAttribute when 266's Word interfaces are compiled for the stand-in.
namespace Microsoft.Office.Interop.Word
{
    internal sealed class TypeIdentifierAttribute : System.Attribute
    {
    }
}
