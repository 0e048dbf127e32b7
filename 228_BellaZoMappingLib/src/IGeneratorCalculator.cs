using System.Collections.Generic;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Interface für die Implementierung einer Bewegungen-Generator-Berechnung
  /// </summary>
  public interface IGeneratorCalculator
  {
    /// <summary>
    /// Abschlussmethode zur Berechnung der Bewegungen nach Abschluss aller Zeilenergebnisberechungen des Generators.
    /// </summary>
    /// <param name="values">Übergabewerte in Form einer Auflistung von Spalte zu Wert</param>
    void Complete(IDictionary<IColumn, decimal> values);
  }
}
