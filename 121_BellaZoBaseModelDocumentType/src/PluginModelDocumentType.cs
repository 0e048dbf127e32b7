/*
 * Auto-loaded deletable model whose rows become DocumentType objects; updating depended data
 * reloads the DocumentTypeData records.
 */
namespace BellaZo.Base.ModelDocumentType {
    using BellaZo.Base.Lib;
    using BellaZo.MelnoFen.Lib;

    public sealed class PluginModelDocumentType : PluginModelDeletable<IDocumentType> {
        public PluginModelDocumentType() {
            Config = Properties.Resources.Config;
            AutoLoad = true;
            // Deletion is allowed only when the value handed to the predicate, cast to long,
            // equals zero.
            AllowDeletePredicate = obj => (long)obj == 0;
        }

        protected override IDocumentType RowToObject() {
            return new DocumentType();
        }

        protected override void UpdateDependedData() {
            base.Load<DocumentTypeData>();
        }
    }
}
