using System;
using System.Collections.Generic;
using System.Linq;

using BellaZo.Base.Lib;

using BellaZo.Commitments.Interfaces;
using BellaZo.Commitments.Lib;

using BellaZo.MelnoFen.Lib;

using MelnoFen.Kernel.Attributes;

namespace BellaZo.Commitments.EditPositions
{
    using Properties;

    /// <summary>
    ///     Stellt Steuerelemente für die Auftragsposition bereit.
    /// </summary>
    public sealed class PluginEditPositions : TemplatePluginControlContext<ICommitment, Commitments.Lib.ControlPositions>, IPluginCommitmentControl
    {
        private ICommitment _last;

        /// <summary>
        ///     Erstellt ein neues <see cref="PluginEditPositions"/> Objekt.
        /// </summary>
        /// <remarks>
        ///     <br>Plugin Rang: 2</br>
        /// </remarks>
        public PluginEditPositions()
        {
            Caption = Resources.Caption;
            Rank = 2;
            HelpTopic = "373.html#c1644";
        }

        /// <summary>
        ///     Referenz auf das <see cref="IPluginModelFacade"/> Plugin.
        /// </summary>
        [Requirement]
        public IPluginModelFacade PluginModelFacade
        {
            get;
            set;
        }

        /// <summary>
        ///     Referenz auf das <see cref="IPluginTransactionRepeater"/> Plugin.
        /// </summary>
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater
        {
            get;
            set;
        }

        /// <summary>
        ///     Löscht alle im Steuerelement dargestellten Informationen.
        /// </summary>
        protected override void ClearControl()
        {
            BaseControl.Clear();
        }

        /// <summary>
        ///     Prüft ob das übergebene Objekt mit den aktuell im Plugin behandelten Objekten verwandt ist.
        /// </summary>
        /// <param name="obj">Prüfobjekt</param>
        /// <returns>
        ///     True wenn das übergebene Objekt mit dem im Plugin behandelten Objekten identisch oder verwandt ist, andernfalls false.
        /// </returns>
        public override bool Contains(object obj)
        {
            if (obj != null && obj is IPosition)
            {
                return BaseControl.GetPositions().Contains(obj as IPosition);
            }
            return base.Contains(obj);
        }

        /// <summary>
        ///     Die zugriffsrelevanten Bezeichnungen des Plugins werden hier Definiert.
        /// </summary>
        protected override void DefineAccess()
        {
            DefineAccess(Resources.AccessPath_0, Resources.AccessCaption_0, "");
            DefineAccess(Resources.AccessPath_1, Resources.AccessCaption_1, "");
            DefineAccess(Resources.AccessPath_2, Resources.AccessCaption_2, Resources.AccessDescription_2);
        }

        /// <summary>
        ///     Füllt das Steuerelement mit den notwendigen Informationen.
        /// </summary>
        protected override void FillControl()
        {
            BaseControl.Clear();
            BaseControl.Commitment = Current;
        }

        /// <summary>
        ///     Handler für die Behandlung des im Plugin anzuzeigenden Objektes.
        /// </summary>
        /// <param name="commitment">In diesem Plugin anzuzeigendes Objekt</param>
        /// <returns>
        ///     True wenn die Behandlung des Objektes erfolgreich verlaufen ist, andernfalls false.
        /// </returns>
        protected override bool Handle(ICommitment commitment)
        {
            // Detach from the previously handled commitment first, so a commitment that is no
            // longer shown never keeps this plugin subscribed and never raises OnChanged here.
            if (_last != null)
            {
                _last.AddedPosition -= _last_AddedPosition;
            }
            
            _last = commitment;
            // The plugin is only offered when the commitment already has available positions;
            // returning false hides it for this commitment.
            var available = commitment.GetAvailablePositions().Any();

            // With no positions yet, listen for AddedPosition so the host can re-evaluate via
            // OnChanged once the first position appears; with positions, no handler stays
            // attached.
            if (!available)
            {
                _last.AddedPosition += _last_AddedPosition;
            }
            
            return available;
        }

        /// <summary>
        ///     Wird aufgerufen, wenn die Zugriffsrechte des Plugins geändert werden.
        /// </summary>
        protected override void UpdateAccess()
        {
            // Only AccessPath_2 grants editing; without it the control is read-only and IsModified
            // reports nothing, so Save is never enabled.
            BaseControl.ReadOnly = !Access(Resources.AccessPath_2);
            OnChanged();
        }

        /// <summary>
        ///     Prüft ob ein modifliziertes Objekt im Steuerelement dargestellt wird. Modifikationen im Steuerelement führen
        ///     zu dem Aktivieren der Schaltfläche 'Speichern'.
        /// </summary>
        /// <returns>
        ///     True wenn eine Modifikation auf der Positions Oberfläche stattgefunden hat.
        /// </returns>
        protected override bool IsModified()
        {
            // A read-only view is never reported as modified, even if the underlying data differs.
            if (BaseControl.ReadOnly)
            {
                return false;
            }

            return BaseControl.GetPositions().Any(IsModified);
        }

        /// <summary>
        ///     Prüft ob die in der Positions Oberfläche aktuell dargestellten Objekte gültig sind.
        /// </summary>
        /// <returns>
        ///     True wenn alle Optionen und Informationen korrekt eingestellt sind, ansonsten false.
        /// </returns>
        protected override bool IsSavable()
        {
            return BaseControl.GetPositions().All(IsSavable);
        }

        /// <summary>
        ///     Bereitet das Steuerelement für den aktuellen Aufruf vor. Diese Methode wird stets vor jedem Aufruf des Plugins aufgerufen.
        /// </summary>
        protected override void PrepareControl()
        {
            BaseControl.AutoPositions = true;
        }

        /// <summary>
        ///     Speichert die im Steuerelement bearbeiteten Objekte.
        /// </summary>
        protected override void Save()
        {
            // Data and new assignments are taken from the control before the transaction starts,
            // so a repeated attempt saves the same snapshot instead of reading the UI again.
            var datas = GetDatas();
            var assignments = GetAssignments();

            // Clone gives this save its own repeater named by SaveActionName; the lambda may run
            // more than once, so Save(datas, assignments) must not depend on state it changes.
            PluginTransactionRepeater.Clone(Resources.SaveActionName)
                                    .Start(() =>
                                    {
                                        Save(datas, assignments);
                                    });
        }

        private void _last_AddedPosition(object sender, EventArgs e)
        {
            OnChanged();
        }

        internal List<AccountingAssignment<Position>> GetAssignments()
        {
            List<AccountingAssignment<Position>> assignments = new List<AccountingAssignment<Position>>();

            foreach (IPosition position in BaseControl.GetPositions())
            {
                List<AccountingAssignment<Commitments.Lib.Position>> current = position.GetAssignments();

                foreach (AccountingAssignmentChoice choice in BaseControl.GetChoices(position))
                {
                    // Only choices without a matching existing assignment are collected, so
                    // unchanged assignments are not saved twice.
                    if (current.Find(choice.Match) == null)
                    {
                        assignments.Add(AssignmentFor(position, choice));
                    }
                }
            }
            return assignments;
        }

        private static AccountingAssignment<Position> AssignmentFor(IPosition position, AccountingAssignmentChoice choice)
        {
            // Without a selected account the assignment is built from the account type alone; the
            // cast yields null when AccountType is not an IInternalAccountType.
            if (choice.Selected == null)
            {
                IInternalAccountType type = choice.AccountType as IInternalAccountType;

                return new AccountingAssignment<Position>((Position)position, type, choice.Text);
            }
            return new AccountingAssignment<Position>((Position)position, choice.Selected, choice.Text);
        }

        private IEnumerable<IPositionData> GetDatas()
        {
            // ToList materialises the data once, so the transaction works on a fixed list rather
            // than re-querying the control.
            return BaseControl.GetPositions().Select(p => BaseControl.GetData(p)).ToList();
        }

        /// <summary>
        ///     Prüft ob die Daten oder die Kontierungen der Position im Steuerelement geändert wurden.
        /// </summary>
        /// <param name="position">Zu prüfende Position</param>
        /// <returns>True wenn die Position geändert wurde, andernfalls false.</returns>
        private bool IsModified(IPosition position)
        {
            IPositionData data = BaseControl.GetData(position);

            // Any difference in amount, amount type, quantity, resolved quantity or text counts as
            // a change before assignments are compared.
            if (position.Amount != data.Amount)
            {
                return true;
            }

            if (position.AmountType != data.AmountType)
            {
                return true;
            }

            if (position.Quantity != data.Quantity)
            {
                return true;
            }

            if (position.QuantityResolved != data.ResolvedQuantity)
            {
                return true;
            }

            if (position.Text != data.Text)
            {
                return true;
            }

            List<AccountingAssignment<Position>> assignments = position.GetAssignments();

            foreach (AccountingAssignmentChoice choice in BaseControl.GetChoices(position))
            {
                // A choice with nothing selected and no options cannot express an assignment and
                // is skipped.
                if (choice.Selected == null && choice.GetOptions(false).Count == 0)
                {
                    continue;
                }

                // Each matched assignment is removed from the working list after comparison, so
                // two choices of the same type are compared against different existing
                // assignments, not the same one twice.
                AccountingAssignment<Position> single = assignments.Find(AccountingAssignment<Position>.MatchType(choice));

                // No existing assignment of this type: only a new selection counts as a change; an
                // empty choice leaves the position unchanged.
                if (single == null)
                {
                    if (choice.Selected != null)
                    {
                        return true;
                    }
                    continue;
                }

                if (!choice.Match(single))
                {
                    return true;
                }
                assignments.Remove(single);
            }
            return false;
        }

        private bool IsSavable(IPosition position)
        {
            List<AccountingAssignmentChoice> choices = BaseControl.GetChoices(position);

            // When every choice is empty, the position is savable only if it has no assignments at
            // all; the assignment strategy is consulted only once something is selected. An empty
            // choice list also lands here, since 0 equals 0.
            if (choices.FindAll(AccountingAssignmentChoice.EmptySelection).Count == choices.Count)
            {
                return position.GetAssignments().Count == 0;
            }
            return SimpleAssignmentStrategy.IsValid(choices);
        }

        private void Save(IEnumerable<IPositionData> datas, List<AccountingAssignment<Position>> assignments)
        {
            // Each part is saved only when non-empty, so the facade is never called with an empty
            // array; data is written before assignments.
            if (datas.Any())
            {
                PluginModelFacade.Save(datas.ToArray());
            }

            if (assignments.Any())
            {
                PluginModelFacade.Save(assignments.ToArray());
            }
        }
    }
}
