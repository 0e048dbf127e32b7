namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Interface für ein allgemeines verknpüfbares Objekt
  /// </summary>
  public interface ILinkedObject
  {
    /// <summary>
    /// Primäres übergeordnetes Zeilenobjekt
    /// </summary>
    ILinkedNode StandardParent { get; }

    /// <summary>
    /// Saldenumkehr
    /// </summary>
    Switch Switch { get; }

    /// <summary>
    /// Alternatives übergeordnetes Zeilenobjekt
    /// </summary>
    ILinkedNode AlternativeParent { get; }

    /// <summary>
    /// Zeilennummer
    /// </summary>
    string StandardNumber { get; }

    /// <summary>
    /// Zeilenbeschriftung
    /// </summary>
    string StandardName { get; }

    /// <summary>
    /// Alternative Zeilennummer
    /// </summary>
    string AlternativeNumber { get; }

    /// <summary>
    /// Alternative Zeilenbeschriftung
    /// </summary>
    string AlternativeName { get; }
  }
}
