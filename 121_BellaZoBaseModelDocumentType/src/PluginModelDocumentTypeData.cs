/*
 * Loads DocumentTypeData records on demand and links each one to its owning document type after
 * select or insert; inserts also create the record's tags.
 */
namespace BellaZo.Base.ModelDocumentType {
    using System;

    using BellaZo.Base.Lib;
    using BellaZo.MelnoFen.Lib;

    public sealed class PluginModelDocumentTypeData : PluginModel<DocumentTypeData> {
        public PluginModelDocumentTypeData() {
            Config = Properties.Resources.ConfigData;
            AutoLoad = false;
        }

        protected override void AfterInsert(DocumentTypeData documentTypeData) {
            // The Contains check stops an inserted record from being added twice to its document
            // type, while AfterSelect adds without checking.
            if (!documentTypeData.DocumentType.Contains(documentTypeData)) {
                documentTypeData.DocumentType.Add(documentTypeData);
            }
            
            documentTypeData.CreateTags();
        }

        protected override void AfterSelect(DocumentTypeData documentTypeData) {
            documentTypeData.DocumentType.Add(documentTypeData);
        }

        protected override object[] ObjectToInsertParams(DocumentTypeData data) {
            return new object[] {
                data.DocumentType,
                data.Number.LeftMax(22),
                data.Name.LeftMax(100),
                data.Description.LeftMax(200),
                data.Pattern
            };
        }

        protected override DocumentTypeData RowToObject() {
            // Column 1 is read as the document type and columns 2 to 5 as strings, in the same
            // order as the insert parameters.
            return new DocumentTypeData(this.Read<IDocumentType>(1), this.ReadString(2), this.ReadString(3), this.ReadString(4), this.ReadString(5), true, true);
        }
    }
}
