/*
 * Maps stored assessment item rows to objects and back, and links each inserted or selected item
 * into its proceeding and, where it applies, its parent item. Reading picks a subordinate or a
 * regular item from the container type, and the five insert parameters follow the same order as
 * read columns 1 to 5. After changes, three dependent data types are reloaded.
 */
namespace BellaZo.GARVALIA.ModelAssessmentItem
{
    using System.Diagnostics.CodeAnalysis;

    using global::MelnoFen.Kernel.Attributes;

    using BellaZo.Base.Lib;
    using BellaZo.GARVALIA.Lib;
    using BellaZo.GARVALIA.ModelAssessmentItem.Properties;
    using BellaZo.MelnoFen.Lib;

    /// <summary>
    /// Represents the plugin model 'Fachlicher Prüfpunkt'
    /// </summary>
    [SuppressMessage("Design", "CA1001:Eigentümer verwerfbarer Felder müssen verwerfbar sein", Justification = "The base class disposes the PluginFacade")]
    public sealed class PluginModelAssessmentItem : PluginModelDeletable<IAssessmentItemBase>
    {
        public PluginModelAssessmentItem()
        {
            Namespace = "Accountancy.GARVALIA.Model.AssessmentItem";
            Config = Resources.Config;
            AutoLoad = true;
        }

        [Requirement]
        public IPluginModelFacadeUnsafe PluginFacade { get; set; }

        /// <summary>
        /// Inserted and selected items go through the same linking, so new and loaded items are
        /// attached alike.
        /// </summary>
        protected override void AfterInsert(IAssessmentItemBase assessmentItem)
        {
            ApplyNewAssessmentItem(assessmentItem);
        }

        protected override void AfterSelect(IAssessmentItemBase assessmentItem)
        {
            ApplyNewAssessmentItem(assessmentItem);
        }

        protected override object?[] ObjectToInsertParams(IAssessmentItemBase assessmentItem)
        {
            return new object?[] {
                assessmentItem.Proceeding,
                assessmentItem.ParentAssessmentItem,
                assessmentItem.MainAccount,
                assessmentItem.ContainerType,
                assessmentItem.IsExclusiveAssessmentItem
            };
        }

        protected override IAssessmentItemBase RowToObject()
        {
            var proceeding = Read<IProceeding>(1);
            // The parent is read as the base type and narrowed, so a parent that is not an
            // IAssessmentItem becomes null.
            IAssessmentItem? parentAssessmentItem = Read<IAssessmentItemBase>(2) as IAssessmentItem;
            var mainAccount = Read<IMainAccount>(3);
            var containerType = ReadEnum<ContainerType>(4);
            var isExclusiveAssessmentItem = ReadBool(5);
            // Subordinate items get no exclusive flag, so the value read from column 5 is dropped
            // for them.
            return containerType.IsSubordinate()
                ? new AssessmentItemSubordinate(proceeding, parentAssessmentItem, mainAccount, containerType)
                : (IAssessmentItemBase)new AssessmentItem(proceeding, parentAssessmentItem, mainAccount, containerType, isExclusiveAssessmentItem);
        }

        protected override void UpdateDependedData()
        {
            Load<AssessmentItemData>();
            Load<ITemplateAccountingDegreeInternalItem>();
            Load<IChangeInValueBase>();
        }

        private static void ApplyNewAssessmentItem(IAssessmentItemBase assessmentItem)
        {
            // An item without a proceeding is still linked to its parent below.
            assessmentItem.Proceeding?.Add(assessmentItem);

            // A regular item joins its parent only when IsExclusiveInventoryCard is true;
            // otherwise it stays unlinked from the parent.
            if (assessmentItem.ContainerType.IsSubordinate())
            {
                assessmentItem.ParentAssessmentItem.Add((IAssessmentItemSubordinate)assessmentItem);
            }
            else if (assessmentItem.IsExclusiveInventoryCard)
            {
                assessmentItem.ParentAssessmentItem.Add((IAssessmentItem)assessmentItem);
            }
        }
    }
}
