/*
 * Stores the data records that belong to a mandatory client and keeps each client's in-memory Data
 * collection in step with them. Each row is read column by column into a MandatoryClientData.
 * Every selected record is added to its client. An inserted record is added only if the client
 * does not already hold it, and tags are then created. Loading is not automatic, so
 * MandatoryClient's UpdateDependedData brings these records in.
 */
using System;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Model
{
	public sealed class PluginModelMandatoryClientData : PluginModel<MandatoryClientData>
	{
        //#############################################################################################################

        #region IPluginModel
        //#############################################################################################################
        //#############################################################################################################

        //#############################################################################################################
        #endregion
        //#############################################################################################################

        public PluginModelMandatoryClientData()
        {
            this.Config = Base.Model.Properties.Resources.ConfigMandatoryClientData;
            this.AutoLoad = false;
        }
        //#############################################################################################################

        protected override void AfterInsert(MandatoryClientData data)
        {
            // The Contains check stops a record that its client already holds from being added
            // twice. Records read by Select get no such check.
            if (!data.MandatoryClient.Data.Contains(data))
            {
                data.MandatoryClient.Add(data);
            }

            data.CreateTags();
        }

        protected override void AfterSelect(MandatoryClientData data)
        {
            data.MandatoryClient.Add(data);
        }

        protected override object[] ObjectToInsertParams(MandatoryClientData data)
        {
            // Parameter order must match the insert statement in the config resource. Text fields
            // pass through LeftMax with limits of 22, 100 and 200. Dates keep only their Date
            // part, so 14:30 on a given day is stored as midnight of that day.
            return new object[]
            {
                data.MandatoryClient,
                data.Number.LeftMax(22),
                data.Name.LeftMax(100),
                data.Description.LeftMax(200),
                data.DateLock.Date,
                data.DateFinish.Date,
            };
        }

        protected override MandatoryClientData RowToObject()
        {
            // Columns 1 to 6 map to client, number, name, description, lock date and finish date;
            // column 0 is not read here. The two trailing true values go to the constructor
            // unchanged.
            return new MandatoryClientData
            (
                base.Read<IMandatoryClient>(1),
                base.ReadString(2),
                base.ReadString(3),
                base.ReadString(4),
                base.ReadDateTime(5),
                base.ReadDateTime(6),
                true,
                true
            );
        }

        //#############################################################################################################
    }
}
