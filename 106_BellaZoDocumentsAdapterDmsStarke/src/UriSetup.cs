/*
 * Immutable holder for a base URI, product id and client name, plus one settable index number.
 * UriBuilder's obsolete constructor accepts it and keeps it in _uriSetup, while the builder
 * methods read ApiConfiguration instead.
 */
namespace BellaZo.Documents.AdapterDmsStarke
{
    public class UriSetup
    {
        #region Constants

        private const string _DEFAULT_BASE_URI = "";

        #endregion

        #region Constructors

        public UriSetup(string baseUri, string productId, string clientName)
        {
            this.BaseUri = baseUri;
            this.ProductId = productId;
            this.ClientName = clientName;
        }

        #endregion

        #region Properties
        
        public string BaseUri { get; }
        
        public string ProductId { get; }
        
        public string ClientName { get; }

        public int IndexReadyToTransferToBellaZo { get; set; }

        #endregion
    }
}
