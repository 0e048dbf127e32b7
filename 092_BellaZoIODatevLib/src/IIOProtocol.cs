/*
 * Record of one import or export run. It holds the file name, a content hash, the format and
 * direction, raw data and text, the owning client, and a first and last tag id. ParentProtocol
 * links one protocol to another, so protocols can form a chain.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public interface IIOProtocol : IUserCreatedObject, INumberNameDescriptionObject, IIdObject
    {
        string FileName { get; }
        FormatType FormatType { get; }
        string Hash { get; }
        IOType IOType { get; }
        int IdFirstTag { get; set; }
        int IdLastTag { get; set; }
        string JsonNotProcessed { get; set; }
        IMandatoryClient MandatoryClient { get; }
        IIOProtocol ParentProtocol { get; }
        string RawData { get; }
        string Text { get; }
    }
}
