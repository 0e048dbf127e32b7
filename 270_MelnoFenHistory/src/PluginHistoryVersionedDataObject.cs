/*
 * Plugin that opens a change view for a versioned data object through the required show-history
 * plugin. The window title joins the default resource caption with text the subclass supplies.
 */
using MelnoFen.History.Properties;
using BellaZo.MelnoFen.Lib;

namespace MelnoFen.History
{
    /// <summary>
    /// Change log of a versioned data object.
    /// </summary>
    public abstract class PluginHistoryVersionedDataObject<TVersioned, TData> : Kernel.Classes.Plugin
        where TVersioned : class, IVersionedDataObject<TData>
        where TData : class, IUserCreatedObject
    {
        [Kernel.Attributes.Requirement]
        public IPluginShowHistoryVersionedDataObject PluginShowHistoryVersionedDataObject { get; set; }

        public string FormCaption { get; set; }

        /// <summary>
        /// Whether the command is offered depends on the object's Data through AreMultiple. A null
        /// object is not handled here.
        /// </summary>
        public bool CanExecute(TVersioned dataObject) => dataObject.Data.AreMultiple();

        public void Execute(TVersioned dataObject)
        {
            // A null object is ignored. The title is the default caption, a space, then the
            // subclass text.
            if (dataObject != null)
                PluginShowHistoryVersionedDataObject.ShowChanges<TVersioned, TData>(dataObject, Resources.DefaultFormCaption + " " + GetCaptionChangesForDataObject(dataObject));
        }

        public abstract string GetCaptionChangesForDataObject(TVersioned dataObject);
    }
}
