/*
 * Opens a child form to create a commitment, starting either from a commitment type in the menu
 * context or from an existing commitment whose account assignments are copied. Prepare fills the
 * form with the selectable commitment and document types, defaults, today's dates and optional
 * text templates. Process reads the form back into a commitment, its data record and its
 * assignments, then runs Save through a transaction repeater. OnDemand is called only when the
 * repeater reports success. Execute lets other code start the same flow for a given commitment
 * type.
 */
using MelnoFen.Kernel.Interfaces;

using BellaZo.Base.Lib;
using BellaZo.Commitments.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Commitments.CreateCommitment
{
    /// <summary>
    /// Registers the function for contexts holding an ICommitmentType; the Rank value matches the
    /// MenuPath set in the constructor.
    /// </summary>
    [ContextFunction(
        typeof(ICommitmentType),
        Caption = nameof(Properties.Resources.MenuCaption_1), 
        Resources = typeof(Properties.Resources),
        Rank = "/new/10_create_2_commitment"
        )]
    public sealed class
        PluginCreateCommitment : PluginFunctionChildForm<
            Interfaces.IPluginManagement,
            FormCreateCommitment
            >
    {
        /// <summary>
        /// Process calls Clone on this without a null check, so it must be set before Process runs.
        /// </summary>
        [global::MelnoFen.Kernel.Attributes.Requirement]
        public IPluginTransactionRepeater
            PluginTransactionRepeater
        {
            get;
            set;
        }

        /// <summary>
        /// Each access path sits under AccessPathBase and the menu path under MenuPathBase, which
        /// places the entry under the same commitments and "/new" groups.
        /// </summary>
        public
            PluginCreateCommitment()
        {
            Caption = Properties.Resources.MenuCaption_1;
            AccessPath = "accounting/commitments/create_commitment";
            AccessCaption = Properties.Resources.AccessCaption_2;
            AccessDescription = Properties.Resources.AccessDescription_2;
            AccessPathBase = "accounting/commitments";
            AccessCaptionBase = Properties.Resources.AccessCaption_1;
            MenuPathBase = "/new";
            MenuCaptionBase = Properties.Resources.MenuCaption_0;
            MenuPath = "/new/10_create_2_commitment";
            HelpTopic = "372.html#c1638";
        }

        protected override void
            Prepare(
                FormCreateCommitment form,
                ArrayList context
            )
        {
            // Stays null if the context holds neither a commitment type nor a commitment, so the
            // form then opens with no preselected type.
            ICommitmentType
                type
                    = null;

            ICommitment
                commitment
                    = null;

            // Scans the context in order and stops at the first matching item. For a context of
            // [other, c] where c is an ICommitment, the result is commitment = c and type =
            // c.Type.
            foreach(
                object
                    item
                in
                context
            )
                if(
                    item
                        is
                        ICommitmentType
                )
                {
                    type
                        = (ICommitmentType)item;

                    break;
                }
                else
                if
                (
                    item
                        is
                        ICommitment
                )
                {
                    commitment
                        = (ICommitment)item;

                    type
                        = commitment
                            .Type;

                    break;
                }

            form
                .AddRange(
                    PluginModelFacade
                        .GetAvailable<ICommitmentType>()
                );

            // The explicit cast gives the argument the static type IEnumerable<IDocumentType> when
            // the AddRange overload is chosen.
            form
                .AddRange(
                    (IEnumerable<IDocumentType>)PluginModelFacade
                        .GetAvailable<IDocumentType>()
                );

            form.CommitmentType
                = type;

            form.DocumentType
                = PluginModelFacade
                    .Default<IDocumentType>();

            // Only when a commitment came from the context is form.Commitment set here; otherwise
            // the form keeps whatever commitment it already holds.
            if(
                commitment
                    != null
            )
            {
                // The copy takes only the type and the assignments of the source. Each assignment
                // is rebuilt with the new commitment as its owner, so the source's own assignments
                // are left untouched.
                Commitment
                    clone
                        = new Commitment(
                            commitment.Type
                        );

                foreach(
                    AccountingAssignment<ICommitment>
                        assignment
                    in
                    commitment
                        .GetAssignments()
                )
                    clone
                        .Add(
                            new AccountingAssignment<ICommitment>(
                                clone,
                                assignment.Account,
                                assignment.AccountingText
                            )
                        );

                form
                    .Commitment
                        = clone;
            }

            // Both dates default to the current day, with no time part.
            form
                .AccountingDate
                    = DateTime.Today;

            form
                .DocumentDate
                    = DateTime.Today;

            // Templates are attached only when that plugin is loaded; otherwise the form keeps its
            // own value.
            if
            (
                Kernel
                    .GetPlugin
                        <IPluginAccountingCircleTextTemplates>()
                !=
                null
            )
                form
                    .AccountingTextTemplates
                        = Kernel
                            .GetPlugin
                                <IPluginAccountingCircleTextTemplates>()
                                .AccountingCircleTextTemplates;
        }

        protected override void
            Process(
                FormCreateCommitment
                    form
            )
        {
            // Needs the concrete Commitment class. A form holding another ICommitment
            // implementation throws InvalidCastException here.
            Commitment
                commitment
                    = (Commitment)form.Commitment;

            CommitmentData
                data
                    = new CommitmentData(
                        commitment,
                        form
                            .CommitmentNumber,
                        form
                            .CommitmentName,
                        form
                            .CommitmentDescription,
                        form
                            .AccountingDate,
                        form
                            .AccountingText,
                        form.Memo,
                        form
                            .DocumentType,
                        form
                            .DocumentDate,
                        form
                            .DocumentNumber
                    );

            // Only choices with a selected account become assignments, each bound to the
            // commitment with the choice's text. For example, three choices with one left
            // unselected give two assignments.
            AccountingAssignment<ICommitment>[]
                assignments
                    = form
                        .GetChoices()
                        .Where(
                            c
                            =>
                            c
                                .Selected
                            !=
                            null
                        )
                        .Select(
                            c
                            =>
                            new AccountingAssignment<ICommitment>(
                                commitment,
                                c
                                    .Selected,
                                c
                                    .Text
                            )
                        )
                        .ToArray();

            // Runs Save as a repeatable action named by the resource string. OnDemand runs only
            // when Start returns true.
            if
            (
                PluginTransactionRepeater
                    .Clone(
                        Properties.Resources.SaveActionName
                    )
                    .Start(
                        () =>
                        Save(
                            commitment,
                            data,
                            assignments
                        )
                    )
            )
                OnDemand(
                    commitment
                );
        }

        /// <summary>
        /// Wraps the type as the sole context item, so Prepare picks it up as the commitment type.
        /// </summary>
        public
            void
            Execute(
                ICommitmentType
                    commitmentType
            )
        {
            Call(
                new ArrayList
                {
                    commitmentType,
                }
            );
        }

        /// <summary>
        /// Saves in dependency order: the commitment first, then its data record, which refers to
        /// it, then its assignments.
        /// </summary>
        void
            Save(
                ICommitment
                    commitment,
                ICommitmentData
                    commitmentData,
                AccountingAssignment<ICommitment>[]
                    assignments
            )
        {
            PluginModelFacade
                .Save<ICommitment>(
                    new[]
                    {
                        commitment,
                    }
                );

            PluginModelFacade
                .Save<ICommitmentData>(
                    new[]
                    {
                        commitmentData,
                    }
                );


            // An empty assignment array skips the third save, so a commitment with no selected
            // accounts is stored without assignments.
            if(
                assignments
                    .Any()
            )
                PluginModelFacade
                    .Save(
                        assignments
                    );
        }
    }
}
