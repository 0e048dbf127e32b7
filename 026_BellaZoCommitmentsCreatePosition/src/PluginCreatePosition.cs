using System.Collections;
using System.Linq;
using BellaZo.Commitments.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using MelnoFen.Kernel.Attributes;
using Constants = BellaZo.Commitments.Lib.Constants;

namespace BellaZo.Commitments.CreatePosition
{
    /// <summary>
    /// Adds a position to a commitment (Neu > Position anlegen in the commitments window, and the
    /// context command of a commitment): the dialog asks for the commitment, the position's
    /// quantity, amount and text and its account assignment, which it takes over from the latest
    /// position as a template. The position, its data and its assignments are saved in one
    /// transaction, then the window shows the commitment.
    /// </summary>
    [ContextFunction(typeof(ICommitment), Caption = nameof(Properties.Resources.MenuCaption), Resources = typeof(Properties.Resources), Rank = Constants.SUB_CREATE_POSITION)]
    public sealed class PluginCreatePosition : PluginFunctionChildForm<Interfaces.IPluginManagement, FormCreatePosition>
    {
        public PluginCreatePosition()
        {
            Caption = Properties.Resources.MenuCaption;
            AccessPath = Constants.ACCESS_CREATE_POSITION;
            AccessCaption = Properties.Resources.AccessCaption;
            AccessDescription = Properties.Resources.AccessDescription;
            AccessPathBase = Constants.ACCESS_BASE;
            AccessCaptionBase = Properties.Resources.AccessCaptionBase;
            MenuPathBase = Constants.SUB_BASE;
            MenuCaptionBase = Properties.Resources.MenuCaptionBase;
            MenuPath = Constants.SUB_CREATE_POSITION;
        }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <summary>
        /// Opens the dialog for the commitment, as the command does from a context that holds
        /// only it.
        /// </summary>
        public void Execute(ICommitment commitment)
        {
            Call(new ArrayList { commitment });
        }

        protected override void Prepare(FormCreatePosition form, ArrayList context)
        {
            form.Add(PluginModelFacade.GetAvailable<ICommitmentType>().ToList());

            // The first commitment or commitment type of the context is preselected.
            foreach (var item in context)
            {
                if (item is ICommitment commitment)
                {
                    form.Commitment = commitment;
                    break;
                }

                if (item is ICommitmentType commitmentType)
                {
                    form.CommitmentType = commitmentType;
                    break;
                }
            }
        }

        protected override void Process(FormCreatePosition form)
        {
            var position = form.Position;
            var data = form.Data;
            // Choices without a selected account are dropped, as when a commitment is created.
            var assignments = form.GetChoices()
                .Where(c => c.Selected != null)
                .Select(c => new AccountingAssignment<Position>((Position)position, c.Selected, c.Text))
                .ToArray();

            if (PluginTransactionRepeater.Clone(Properties.Resources.SaveActionName).Start(() => Save(position, data, assignments)))
            {
                OnDemand(position);
            }
        }

        private void Save(IPosition position, IPositionData data, AccountingAssignment<Position>[] assignments)
        {
            // The position is saved before its data and its assignments, which refer to it.
            PluginModelFacade.Save<IPosition>(position);
            PluginModelFacade.Save<IPositionData>(data);
            if (assignments.Any())
            {
                PluginModelFacade.Save(assignments);
            }
        }
    }
}
