/*
 * Two context functions link commitments and accounting circles in both directions. The first
 * builds accounting circles from one or several commitments with `AccountingCircleBuilder`, using
 * the resolver's default accounting unit, and shows them in an MDI child form. It is offered for a
 * commitment only when that commitment yields at least one circle. The second resolves the
 * commitment referenced by a single selected circle and shows it through `PluginManagement`.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Commitments.Interfaces;
using BellaZo.Commitments.Lib;
using BellaZo.Commitments.ShowCommitmentCircle.Properties;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Commitments.ShowCommitmentCircle
{
    public class PluginContextFunctionShowCommitmentCircle : TemplatePluginContextFunction<ICommitment>
    {
        public PluginContextFunctionShowCommitmentCircle()
        {
            CaptionSingular = Resources.CaptionShowCircle;
            CaptionPlural = Resources.CaptionShowCircles;
            Rank = "commitment-30_show_accounting_circle";
        }

        [Requirement] public IPluginDefaultAccountingUnitResolver PluginDefaultAccountingUnitResolver { get; set; }
        [Requirement] public IPluginMdi PluginMdi { get; set; }
        [Requirement] public IPluginModelFacade PluginModelFacade { get; set; }

        protected override void Call(ICommitment commitment)
        {
            var frm = new FormAccountingCircle
            {
                MdiParent = PluginMdi.MdiParent,
                Text = string.Format(Resources.FormTextShowCircle, commitment, commitment.Type)
            };
            // The form receives the model facade's default accounting unit, while the circles were
            // built with the resolver's accounting unit.
            frm.Add(PluginModelFacade.Default<IAccountingUnit>(), GetAccountingCircles(commitment));
            frm.Show();
        }

        protected override void Call(IEnumerable<ICommitment> commitments)
        {
            // The circles are built before the form exists so that their count can go into the
            // window title.
            var circles = GetAccountingCircles(commitments.ToArray());
            var frm = new FormAccountingCircle
            {
                MdiParent = PluginMdi.MdiParent,
                Text = string.Format(Resources.FormTextShowCircles, circles.Count)
            };
            frm.Add(PluginModelFacade.Default<IAccountingUnit>(), circles);
            frm.Show();
        }

        protected override bool Handle(ICommitment obj)
        {
            // A null commitment returns false before the builder runs; otherwise the full circle
            // list is built only to test whether it is empty.
            return obj != null && GetAccountingCircles(obj).Any();
        }

        private List<AccountingCircle> GetAccountingCircles(params ICommitment[] commitments)
        {
            // A new builder is created on every call, and `ToList` materializes the result so that
            // callers can use `Count` and `Any` on it.
            return new AccountingCircleBuilder(PluginDefaultAccountingUnitResolver.AccountingUnit, true)
                    .CreateAccountingCircles(commitments)
                    .ToList();
        }
    }

    public class PluginContextFuntionShowCircleCommitment : TemplatePluginContextFunction<AccountingCircle>
    {
        public PluginContextFuntionShowCircleCommitment()
        {
            // Only the single-object `Call` is overridden here, so multi-selection is switched
            // off.
            RestrictToSingleObject = true;

            CaptionSingular = Resources.CaptionShowCommitment;
            Rank = "commitment-30_show_accounting_circle";
        }


        [Requirement]
        public BellaZo.Commitments.Interfaces.IPluginManagement PluginManagement { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }


        protected override void Call(AccountingCircle accountingCircle)
        {
            // The circle's `Source.Reference` is the key used to look up the commitment in the
            // model facade.
            PluginManagement.Show(PluginModelFacade.Lookup<ICommitment>(accountingCircle.Source.Reference));
        }


        protected override bool Handle(AccountingCircle accountingCircle)
        {
            // The function is offered only for circles whose source id equals this fixed
            // identifier.
            return accountingCircle.Source.Id == "2459E0F1-51C6-488D-BF42-E1C057B49140";
        }
    }
}
