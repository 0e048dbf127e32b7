using System.ServiceModel;

namespace BellaZo.MelnoFen.Contract
{
    /// <summary>
    /// The MelnoFen framework's WCF service (143) as its clients see it.
    /// </summary>
    [ServiceContract]
    public interface IMelnoFenServiceWcf
    {
        [OperationContract]
        string Version();
    }
}
