/*
 * Bundles document infos with a maximum count, both set only by the constructor, which keeps the
 * given array itself rather than a copy.
 */
namespace BellaZo.Documents.Lib
{
    public class DocumentInfoResult
    {
        public DocumentInfoResult(DocumentInfo[] documentInfos, int maxDocuments)
        {
            DocumentInfos = documentInfos;
            MaxDocuments = maxDocuments;
        }

        public int MaxDocuments { get; }
        public DocumentInfo[] DocumentInfos { get; }
    }
}
