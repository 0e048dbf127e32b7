/*
 * Base class for exporters that produce their whole output as an in-memory stream.
 */
using System.IO;

namespace BellaZo.Base.ReportsLib
{
  public abstract class ExporterBase
  {
    public abstract MemoryStream GetStream();
  }
}
