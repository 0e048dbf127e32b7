/*
 * Converts position data records to and from database rows and keeps each record in its position's
 * collection. RowToObject builds a record from columns 1 to 6, ObjectToInsertParams flattens one
 * into parameters, and the After hooks attach the record to its position.
 */
namespace BellaZo.Budget.ModelPositionData
{
    using BellaZo.Budget.Lib;
    using BellaZo.Budget.ModelPositionData.Properties;
    using BellaZo.MelnoFen.Lib;

    public sealed class PluginModelPositionData : PluginModel<IPositionData>
    {
        #region Constructors (1)

        public PluginModelPositionData()
        {
            Config = Resources.Config;
            AutoLoad = false;
        }

        #endregion Constructors

        #region Methods (4)

        // Protected Methods (4) 

        protected override void AfterInsert(IPositionData link)
        {
            // The containment check keeps an inserted record from being added to its position
            // twice.
            if (!link.Position.Contains(link))
            {
                link.Position.Add(link);
            }
        }

        protected override void AfterSelect(IPositionData data)
        {
            // Unlike AfterInsert, this adds the record without checking whether the position
            // already holds it.
            data.Position.Add(data);
        }

        protected override object[] ObjectToInsertParams(IPositionData data)
        {
            // The parameters follow the same order as the columns RowToObject reads: position,
            // row, number, name, description, limitation.
            return new object[]
                {
                    data.Position, data.Row, 
                    data.Number.LeftMax(22), data.Name.LeftMax(100), data.Description.LeftMax(200),
                    WriteLimitation(data)
                };
        }

        protected override IPositionData RowToObject()
        {
            // Column 0 is skipped, and columns 1 to 6 map to the constructor arguments in order.
            return new PositionData(
                Read<IPosition>(1), Read<IRow>(2),
                ReadString(3), ReadString(4), ReadString(5),
                ReadLimitation(6));
        }

        #endregion Methods

        #region Helper (2)

        LimitationEnum ReadLimitation(int column)
        {
            // Only an exact "<" reads as Less; ">", empty, null or any other stored text reads
            // as Greater.
            return (ReadString(column)=="<") 
                ? LimitationEnum.Less
                : LimitationEnum.Greater;
        }

        string WriteLimitation(IPositionData data)
        {
            // Every value other than Less is written as ">", so it reads back as Greater.
            return (data.Limitation == LimitationEnum.Less) 
                ? "<"
                : ">";
        }

        #endregion Helper
     }
}
