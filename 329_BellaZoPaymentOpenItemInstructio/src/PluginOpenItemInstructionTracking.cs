/*
 * Builds a read-only tracking report of payment instructions for an open item, opened from an open
 * item, a bank movement or an accounting circle. Each context has a CanExecute guard that first
 * checks "payment" access through PluginAuth, and an Execute that resolves the open item and
 * passes it to ShowTracking. ShowTracking fills a FormInstructionTracking rich text box with an
 * open-item header, then one block per instruction chosen by OpenItemInstructionTracker. Each
 * block follows the stages accepted, transmitted and executed, and stops at the first stage not
 * reached. The form's print and export events are wired to static handlers that save the rich text
 * to a file.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.OpenItemInstructionTracking.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.Payment.OpenItemInstructionTracking
{
	/// <summary>
	/// Lets you view the status of an instruction. Only visible for authorized users.
	/// </summary>
	[ContextFunction(typeof(IOpenItemAccount), Caption = nameof(Resources.Caption), Resources = typeof(Resources), Rank = "payment-instruction-i1_tracking")]
	[ContextFunction(typeof(BankMovement), Caption = nameof(Resources.Caption), Resources = typeof(Resources), Rank = "payment-instruction-i1_tracking")]
	[ContextFunction(typeof(AccountingCircle), Caption = nameof(Resources.Caption), Resources = typeof(Resources), Rank = "payment-instruction-i1_tracking")]
	public class PluginOpenItemInstructionTracking : Plugin
	{
		/// <summary>
		/// Authorization object.
		/// </summary>
		[Requirement]
		public IPluginAuth PluginAuth { get; set; }

		/// <summary>
		/// Interface for requesting objects.
		/// </summary>
		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		/// <summary>
		/// Checks whether an instruction to the transferred open items already exists.
		/// </summary>
		/// <param name="openItem">The open item.</param>
		/// <returns>True if an instruction to the transferred open items already exists; otherwise, false.</returns>
		public bool CanExecute(IOpenItemAccount openItem)
		{
			// Enabled only when at least one stored instruction has this exact open item, so
			// ShowTracking never opens with no instruction blocks.
			return PluginAuth.Access("payment", true) && PluginModelFacade.Select<Instruction>().Any(i => i.OpenItem == openItem);
		}

		/// <summary>
		/// Checks whether the bank movement can be assigned to at least one instruction.
		/// </summary>
		/// <param name="bankMovement">The bank movement.</param>
		/// <returns>True if the relevant bank movement is actually a <c>SEPA</c> -movement; otherwise, false.</returns>
		public bool CanExecute(BankMovement bankMovement)
		{
			// Only checks that the EndToEndId is non-empty, so this movement may still have no
			// matching instruction; Execute reports that case with a message.
			return PluginAuth.Access("payment", true) && !string.IsNullOrEmpty(bankMovement.EndToEndId); /* SEPA bank movements have an EndToEndId != empty. */
		}

		/// <summary>
		/// Checks whether the accounting circle is relevant to payment and can be deleted.
		/// </summary>
		/// <param name="accountingCircle">The accounting circle.</param>
		/// <returns>True if the accounting circle and the associated instruction are relevant to payment and can be deleted; otherwise, false.</returns>
		public bool CanExecute(AccountingCircle accountingCircle)
		{
			// The && short-circuits, so GetInstruction runs only for circles whose source id
			// equals the fixed identifier string. IsDeletable is read from the instruction that
			// the circle's source reference points to.
			return PluginAuth.Access("payment", true) && accountingCircle.Source.Id == "78BB0F46-13EE-4A15-A598-6C14585EC7C7" && GetInstruction(accountingCircle).IsDeletable;
		}

		/// <summary>
		/// This method is called to execute the function with the selected open item as a parameter.
		/// </summary>
		/// <param name="openItem">The selected open item.</param>
		public void Execute(IOpenItemAccount openItem)
		{
			ShowTracking(openItem);
		}

		/// <summary>
		/// This method is called to execute the function with the selected accounting circle as a parameter.
		/// </summary>
		/// <param name="accountingCircle">The selected accounting circle.</param>
		public void Execute(AccountingCircle accountingCircle)
		{
			// The circle's source reference resolves to the instruction, and the report is built
			// for that instruction's open item, not for the circle itself.
			ShowTracking(GetInstruction(accountingCircle).OpenItem);
		}

		/// <summary>
		/// This method is called to execute the function with the selected bank movement as a parameter.
		/// </summary>
		/// <param name="bankMovement">The selected bank movement.</param>
		public void Execute(BankMovement bankMovement)
		{
			// Matches the movement's EndToEndId against each instruction's Uid. ToArray fixes the
			// result, so the checks below and Single work on one snapshot, and Length gives the
			// count shown in the message.
			var instructions = PluginModelFacade.GetAvailable<Instruction>().Where(i => i.Uid == bankMovement.EndToEndId).ToArray();

			if (instructions.None())
			{
				MessageBox.Show(string.Format(Resources.TextInstructionForEndtoEndIdNotFound, bankMovement.EndToEndId), Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (instructions.AreMultiple())
			{
				MessageBox.Show(string.Format(Resources.TextInstructionForEndToEndIdNotUnique, bankMovement.EndToEndId, instructions.Length), Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			// Single throws unless exactly one element remains, so the two early-return checks
			// above must run first.
			ShowTracking(instructions.Single().OpenItem);
		}

		/// <summary>
		/// The sender is cast to FormInstructionTracking, which holds because this handler is only
		/// attached in ShowTracking. If the dialog is cancelled, nothing is written.
		/// </summary>
		private static void Form_DemandExport(object sender, EventArgs e)
		{
			var formInstructionTracking = (FormInstructionTracking)sender;
			// The suggested name joins the caption with the form's Details text and passes through
			// ToValidFileName, since the open item text may contain characters a file name cannot
			// hold.
			var saveFileDialog = new SaveFileDialog
			{
				Title = Resources.Caption + " " + Resources.TextSave,
				AddExtension = true,
				FileName = Util.ToValidFileName(Resources.Caption + "-" + formInstructionTracking.Details),
				Filter = BellaZo.Base.Lib.Properties.Resources.FileFilterRtfDokument
			};

			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				formInstructionTracking.RichTextBox.SaveFile(saveFileDialog.FileName, RichTextBoxStreamType.RichText);
			}
		}

		/// <summary>
		/// Printing goes through the shell: the report is saved as an RTF file in the temp folder
		/// and opened with the "print" verb, so the program registered for RTF files does the
		/// printing.
		/// </summary>
		private static void Form_DemandPrint(object sender, EventArgs e)
		{
			var instructionTracking = (FormInstructionTracking)sender;
			// Any exception, from saving the file or from starting the process, is swallowed, so a
			// failed print gives the user no message.
			try
			{
				var path = Path.GetTempPath() + GetFileName();
				instructionTracking.RichTextBox.SaveFile(path, RichTextBoxStreamType.RichText);
				var si = new ProcessStartInfo(path)
				{
					UseShellExecute = true,
					Verb = "print",
					RedirectStandardOutput = false,
					CreateNoWindow = true
				};
				Process.Start(si);
			}
			catch (Exception)
			{
				// Ignore
			}
		}

		private static string GetFileName()
		{
			// The round-trip "O" format includes colons and other characters that Windows file
			// names reject, so it is made valid before ".rtf" is appended.
			return Util.ToValidFileName(DateTime.Now.ToString("O")) + ".rtf";
		}

		private Instruction GetInstruction(AccountingCircle accountingCircle)
		{
			return PluginModelFacade.Lookup<Instruction>(accountingCircle.Source.Reference);
		}

		/// <summary>
		/// Returns a bank movement that matches the instruction only by EndToEndId. This is the
		/// fallback used when no execution is recorded. Executed instructions return null so their
		/// recorded execution is used instead.
		/// </summary>
		private BankMovement GetNotLinkedBankMovementToInstruction(Instruction instruction)
		{
			if (instruction.Executed) return null;
			// Several movements can carry the same id; the last one in selection order is taken.
			return PluginModelFacade.Select<BankMovement>().LastOrDefault(bm => bm.EndToEndId == instruction.Uid);
		}

		private void ShowTracking(IOpenItemAccount openItem)
		{
			// Details also feeds the export file name, so it must be set before the export handler
			// can run.
			var formInstructionTracking = new FormInstructionTracking { Details = openItem.ToStringRpic() };
			formInstructionTracking.DemandPrint += Form_DemandPrint;
			formInstructionTracking.DemandExport += Form_DemandExport;
			var richText = formInstructionTracking.RichTextBox;

			WriteOpenItemInformation(openItem, formInstructionTracking.RichTextBox);

			// Ordering by Id gives the tracker a stable sequence. The tracker's GetInstructions
			// decides which of these instructions get a block.
			var instructions = PluginModelFacade.Select<Instruction>().Where(i => i.OpenItem == openItem).OrderBy(i => i.Id).ToList();
			var tracker = new OpenItemInstructionTracker(instructions.ToArray());
			foreach (var instruction in tracker.GetInstructions())
			{
				WriteTo(richText, instruction, tracker);
				// A blank-line separator goes after every block except the one that is the same
				// object as the last instruction in the list. The cast to object forces a
				// reference comparison rather than any overloaded ==.
				if ((object)instruction != (object)instructions.Last()) richText.AppendText(Environment.NewLine + Environment.NewLine);
			}

			// Show is non-modal, so the form stays open after ShowTracking returns; the event
			// handlers keep access to it through the sender.
			formInstructionTracking.Show();
		}

		private void WriteTo(RichTextBox richText, Instruction instruction, OpenItemInstructionTracker openItemInstructionTracker)
		{
			// The client's own account is the last available banking account whose Account equals
			// the instruction's source. If none matches, the mandatory-client line below is
			// written with no details.
			var ownBankingConnection = PluginModelFacade.GetAvailable<BankingAccount>().LastOrDefault(a => a.Account == instruction.Source);
			// All three font variables start as the same default font; the headings differ only
			// through new Font objects with italic or bold style.
			var fontDefault = richText.Font;
			var fontSmall = fontDefault;
			var fontHeader = fontDefault;
			/* Heading = instruction creation. */
			richText.SelectionFont = new Font(fontHeader.Name, fontHeader.Size, FontStyle.Italic);
			richText.AppendText(string.Format(Resources.TextInstructionAllocated, instruction.Id, instruction.UserCreation, instruction.TimeCreation.ToShortDateString(), instruction.TimeCreation.ToLongTimeString()));
			richText.SelectionFont = fontSmall;
			richText.AppendText("\n");
			richText.SelectionFont = new Font(fontHeader.Name, fontHeader.Size, FontStyle.Bold);
			richText.AppendText(instruction.IsCorrespondentDebit ? Lib.Properties.Resources.DisplayNameDirectDebit : Lib.Properties.Resources.DisplayNameRemittance);
			richText.SelectionFont = fontSmall;
			richText.AppendText("\n\n");
			richText.AppendText(Lib.Properties.Resources.DisplayNameCorrespondentName + ": \t" + instruction.TargetName);
			richText.AppendText("\n");
			// The clearing amount is shown as an absolute value. The amounts are formatted as
			// currency in the current culture and padded to 14 characters, and the differing tab
			// counts after each label keep the values roughly aligned.
			richText.AppendText(Lib.Properties.Resources.DisplayNameClearing + ": \t\t" + Math.Abs(instruction.Clearing).ToString("C").PadLeft(14));
			richText.AppendText("\n");
			richText.AppendText(Lib.Properties.Resources.DisplayNamePayingAmount + ": \t\t\t" + instruction.PayingAmount.ToString("C").PadLeft(14));
			richText.AppendText("\n");
			richText.AppendText(Lib.Properties.Resources.DisplayNameDifferenceAmount + ": \t\t\t\t" + instruction.Difference.ToString("C").PadLeft(14));
			richText.AppendText("\n");
			richText.AppendText(Lib.Properties.Resources.DisplayNamePaymentDate + ": \t\t\t\t" + instruction.Date.ToString("D"));
			richText.AppendText("\n");
			if (instruction.IsCorrespondentDebit)
			{
				richText.AppendText(Lib.Properties.Resources.DisplayNameSepaMandate + ": \t\t\t" + instruction.Mandate);
				richText.AppendText("\n");
			}
			richText.AppendText(Lib.Properties.Resources.DisplayNameBankingConnection);
			richText.AppendText("\n");
			richText.AppendText(Lib.Properties.Resources.DisplayNameMandatoryClient + ": \t\t\t");
			if (ownBankingConnection != null)
			{
				richText.AppendText(Lib.Properties.Resources.DisplayNameIban + ": " + ownBankingConnection.Iban + " / " + Lib.Properties.Resources.DisplayNameBic + ": " + ownBankingConnection.Bic + " " + ownBankingConnection.Name);
			}
			richText.AppendText("\n");
			richText.AppendText(Lib.Properties.Resources.DisplayNameTarget + ": \t\t\t" + Lib.Properties.Resources.DisplayNameIban + ": " + instruction.TargetIban + " / " + Lib.Properties.Resources.DisplayNameBic + ": " + instruction.TargetBic + " " + instruction.TargetOwner);
			richText.AppendText("\n");
			richText.AppendText(string.Format(Resources.TextUid, "\t\t" + instruction.Uid));
			richText.AppendText("\n\n");
			/* Did the accounting accept the instruction. */
			richText.SelectionFont = new Font(fontHeader.Name, fontHeader.Size, FontStyle.Bold);
			// The stages are written in order: accepted, transmitted, executed. Each early return
			// stops the block at the first stage the instruction has not reached.
			if (!openItemInstructionTracker.GetStatusAccepted(instruction))
			{
				// The deletion time and user are shown only when the instruction is deleted and
				// the tracker finds no corresponding instruction; otherwise the plain not-accepted
				// text is written.
				if (instruction.IsDeleted && !openItemInstructionTracker.HasCorrespondingInstruction(instruction))
					richText.AppendText(string.Format(Resources.TextInstructionNotAcceptedAndDeleted, instruction.TimeDeletion.ToShortDateString(), instruction.TimeDeletion.ToLongTimeString(), instruction.UserDeletion) + "\n");
				else
					richText.AppendText(Resources.TextInstructionNotAccepted + "\n");
				return;
			}
			// The accepted instruction comes from the tracker and can be a different object from
			// the one being described. The transmission check below reads its state.
			var instructionAccepted = openItemInstructionTracker.GetInstructionAccepted(instruction);
			richText.AppendText(string.Format(Resources.TextInstructionAccepted, instructionAccepted.TimeCreation.ToShortDateString(), instructionAccepted.TimeCreation.ToLongTimeString(), instructionAccepted.UserCreation) + "\n\n");
			/* Was the instruction transmitted. */
			richText.SelectionFont = new Font(fontHeader.Name, fontHeader.Size, FontStyle.Bold);
			if (!instructionAccepted.Transmitted)
			{
				if (instructionAccepted.IsDeleted)
					richText.AppendText(string.Format(Resources.TextInstructionNotTransmittedAnDeleted, instructionAccepted.TimeDeletion.ToShortDateString(), instructionAccepted.TimeDeletion.ToLongTimeString(), instructionAccepted.UserDeletion) + "\n\n");
				else
					richText.AppendText(Resources.TextInstructionNotTransmitted + "\n" + "\n");
				return;
			}
			richText.SelectionFont = new Font(fontHeader.Name, fontHeader.Size, FontStyle.Bold);
			var instructionTransmitted = openItemInstructionTracker.GetInstructionTransmitted(instruction);
			// Transmission time, user and requested execution date all come from the order the
			// transmitted instruction belongs to.
			richText.AppendText(string.Format(Resources.TextInstructionTransmitted, instructionTransmitted.Order.TransmissionTime.ToShortDateString(), instructionTransmitted.Order.TransmissionTime.ToLongTimeString(), instructionTransmitted.Order.UserCreation));
			richText.SelectionFont = fontSmall;
			richText.AppendText("\n");
			richText.AppendText(Resources.TextRequestedExecutionDate + ": \t" + instructionTransmitted.Order.ExecutionDate.ToString("D"));
			richText.AppendText("\n\n");
			/* Was the instruction executed. */
			richText.SelectionFont = new Font(fontHeader.Name, fontHeader.Size, FontStyle.Bold);
			// The movement matched only by id counts as evidence of execution in the branches
			// below. For example, a transmitted instruction that is still open with a matching
			// movement shows as executed, not as open.
			var bankMovementLink = GetNotLinkedBankMovementToInstruction(instructionTransmitted);
			if (instructionTransmitted.IsOpen && instructionTransmitted.IsDeleted && bankMovementLink == null)
			{
				richText.AppendText(string.Format(Resources.TextInstructionTransmittedNotExecuted, instruction.TimeDeletion.ToShortDateString(), instruction.TimeDeletion.ToLongTimeString(), instruction.UserDeletion) + "\n");
			}
			else if (instructionTransmitted.IsOpen && bankMovementLink == null)
			{
				richText.AppendText(Resources.TextInstructionTransmittedOpen);
			}
			else if (instructionTransmitted.Executed || bankMovementLink != null)
			{
				// A recorded execution takes precedence over the id-matched movement as the source
				// of the value date.
				var execution = instructionTransmitted.Executed ? instructionTransmitted.Execution.BankMovement : bankMovementLink;
				richText.AppendText(Resources.TextInstructionExecuted);
				richText.SelectionFont = fontSmall;
				richText.AppendText("\n");
				richText.AppendText(Lib.Properties.Resources.DisplayNameValueDate + ": \t\t" + execution.ValueDate.ToString("D"));
				// This extra note appears only when the matching movement came from the id
				// fallback and is already booked.
				if (bankMovementLink != null && bankMovementLink.Booked)
				{
					richText.AppendText("\n");
					richText.AppendText(Resources.TextNotLinkedBankMovementToInstruction);
				}
			}
			// If the instruction is neither open nor executed and has no matching movement, no
			// branch writes anything, and the block ends with this newline alone.
			richText.AppendText("\n");
		}

		private void WriteOpenItemInformation(IOpenItemAccount openItem, RichTextBox richText)
		{
			var fontDefault = richText.Font;
			const string space = " / ";
			// The header uses the default font one point larger and bold. It is inserted through
			// SelectedText at the caret, which in the new, empty box is its start, and the font is
			// then reset for the instruction blocks that follow.
			richText.SelectionFont = new Font(fontDefault.Name, fontDefault.Size + 1, FontStyle.Bold);
			richText.SelectedText = Lib.Properties.Resources.DisplayNameAccount + ": " + openItem.MainAccount.ToStringRpic() + space + Lib.Properties.Resources.DisplayNameOpenItem + ": " + openItem.ToStringRpic();
			richText.SelectionFont = fontDefault;
			richText.AppendText("\n\n");
		}
	}
}
