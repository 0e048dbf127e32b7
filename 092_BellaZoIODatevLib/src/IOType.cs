/*
 * Direction of a processing run, stored with the explicit values 0, 1 and 2.
 */
namespace BellaZo.IO.Datev.Lib
{
    public enum IOType
    {
        Import = 0,
        Export = 1,
        ImportExport = 2,
    }
}
