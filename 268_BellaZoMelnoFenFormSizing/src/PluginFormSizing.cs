/*
 * Snaps forms to halves or quarters of their available area in response to keyboard shortcuts.
 * Init hooks each newly created FormStandard's KeyDown and the MDI parent's KeyDown. On a single
 * form, Alt+Shift+arrow sends it to the left, right, top or bottom half: of the screen working
 * area for a top-level form, or of the parent's client size through SizingH2 and SizingV2 for an
 * MDI child. On the parent, Ctrl+Shift+4 tiles all child forms in a 2x2 grid, and a two-key
 * sequence tiles them in two columns or two rows, with _lastKey carrying the first key between
 * events. Each sizing routine sets the size first and then calls Adjusting, which only moves the
 * form.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.FormSizing
{
    public class PluginFormSizing : Plugin
    {
        /// <summary>
        /// Margin taken off the parent's client dimensions, partly added back per routine: for a
        /// width of 1000, SizingH2 gives 1000 / 2 - 32 + 24 = 492.
        /// </summary>
        private const int _TO_SUBTRACT = 32;

        /// <summary>
        /// Init dereferences PluginMdi.MdiParent, so this must be assigned before Init runs.
        /// </summary>
        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        /// <summary>
        /// Holds Ctrl+H or Ctrl+V between parent KeyDown events. Unlisted keys reset it to None.
        /// </summary>
        private Keys _lastKey;

        public override void Init()
        {
            // Only forms that raise FormCreated after this subscription get the Alt+Shift+arrow
            // handler.
            FormStandard.FormCreated += Form_FormCreated;
            PluginMdi.MdiParent.KeyDown += MainForm_KeyDown;
        }

        private void AdjustBotton(FormStandard form)
        {
            if (form.MdiParent == null)
            {
                var workingArea = Screen.FromControl(form).WorkingArea;

                // Cleared so a larger minimum size cannot clamp the half-screen height and width
                // set below.
                form.MinimumSize = new Size(0, 0);
                var height = workingArea.Height / 2;
                form.Height = height;
                form.Width = workingArea.Width;
                // The bottom half starts one half-height below the working area's top: Top 0 and
                // Height 1040 give height 520 and top 520.
                var top = workingArea.Top + height;
                Adjusting(form, new Point(workingArea.Left, top));
            }
            else
            {
                // An MDI child is placed inside the parent's client area instead, using slot 2 of
                // SizingV2, the lower row.
                AdjustBotton(form, PluginMdi.MdiParent.ClientSize);
            }
        }

        private void AdjustBotton(FormStandard form, Size clientSize)
        {
            SizingV2(form, clientSize, 2);
        }

        /// <summary>
        /// Reads the client size once and numbers the forms from 1 in GetForms order. Each routine
        /// uses the number to pick a slot.
        /// </summary>
        private void Sizing(Action<FormStandard, Size, int> sizing)
        {
            var clientSize = PluginMdi.MdiParent.ClientSize;
            var forms = GetForms().ToArray();
            for (var i = 1; i <= forms.Length; i++)
            {
                sizing(forms[i - 1], clientSize, i);
            }
        }

        private void SizingH2(FormStandard form, Size clientSize, int number)
        {
            form.MinimumSize = new Size(0, 0);
            form.Height = clientSize.Height - _TO_SUBTRACT;
            var width = clientSize.Width / 2 - _TO_SUBTRACT + 24;
            form.Width = width;
            // Odd numbers go left and even numbers right, one pixel past the left column. With
            // three or more forms, form 3 lands on top of form 1.
            var left = number % 2 == 1 ? 0 : width + 1;
            Adjusting(form, new Point(left, 0));
        }

        private void SizingH2V2(FormStandard form, Size clientSize, int number)
        {
            // The four arrays hold 1,5,...,97 / 2,6,...,98 / 3,7,...,99 / 4,8,...,100, so number
            // modulo 4 picks the quadrant. A number above 100 matches none, and that form is
            // resized but not moved.
            var topLeftPositions = new int[25]; for (var i = 1; i <= 25; i++) { topLeftPositions[i - 1] = 01 + (i - 1) * 4; }
            var topRightPositions = new int[25]; for (var i = 1; i <= 25; i++) { topRightPositions[i - 1] = 02 + (i - 1) * 4; }
            var bottomLeftPositions = new int[25]; for (var i = 1; i <= 25; i++) { bottomLeftPositions[i - 1] = 03 + (i - 1) * 4; }
            var bottomRightPositions = new int[25]; for (var i = 1; i <= 25; i++) { bottomRightPositions[i - 1] = 04 + (i - 1) * 4; }
            form.MinimumSize = new Size(0, 0);
            form.Height = clientSize.Height / 2 - _TO_SUBTRACT;
            form.Width = clientSize.Width / 2 - _TO_SUBTRACT + 16;
            if (topLeftPositions.Contains(number))
            {
                Adjusting(form, new Point(0, 0));
            }
            else if (topRightPositions.Contains(number))
            {
                // Client 1000x800 gives a 484x368 form. Top-right is at (485, 0), bottom-left at
                // (0, 369).
                Adjusting(form, new Point(form.Width + 1, 0));
            }
            else if (bottomLeftPositions.Contains(number))
            {
                Adjusting(form, new Point(0, form.Height + 1));
            }
            else if (bottomRightPositions.Contains(number))
            {
                Adjusting(form, new Point(form.Width + 1, form.Height + 1));
            }
        }

        private void AdjustTop(FormStandard form)
        {
            if (form.MdiParent == null)
            {
                var workingArea = Screen.FromControl(form).WorkingArea;

                form.MinimumSize = new Size(0, 0);
                form.Height = workingArea.Height / 2;
                form.Width = workingArea.Width;
                Adjusting(form, new Point(workingArea.Left, workingArea.Top));
            }
            else
            {
                AdjustTop(form, PluginMdi.MdiParent.ClientSize);
            }
        }

        private void AdjustTop(FormStandard form, Size clientSize)
        {
            SizingV2(form, clientSize, 1);
        }

        /// <summary>
        /// Only sets the position. The size must already be set by the caller.
        /// </summary>
        private void Adjusting(FormStandard form, Point topLeft)
        {
            form.Left = topLeft.X;
            form.Top = topLeft.Y;
        }

        private void AdjustLeft(FormStandard form)
        {
            if (form.MdiParent == null)
            {
                var workingArea = Screen.FromControl(form).WorkingArea;

                form.MinimumSize = new Size(0, 0);
                form.Height = workingArea.Height;
                var width = workingArea.Width / 2;
                form.Width = width;
                Adjusting(form, new Point(workingArea.Left, workingArea.Top));
            }
            else
            {
                AdjustLeft(form, PluginMdi.MdiParent.ClientSize);
            }
        }

        private void AdjustLeft(FormStandard form, Size clientSize)
        {
            // Left column comes from odd slot 1 of SizingH2, right column from even slot 2.
            SizingH2(form, clientSize, 1);
        }

        private void AdjustRight(FormStandard form)
        {
            if (form.MdiParent == null)
            {
                var workingArea = Screen.FromControl(form).WorkingArea;

                form.MinimumSize = new Size(0, 0);
                form.Height = workingArea.Height;
                var width = workingArea.Width / 2;
                form.Width = width;
                var left = workingArea.Left + width;
                Adjusting(form, new Point(left, workingArea.Top));
            }
            else
            {
                AdjustRight(form, PluginMdi.MdiParent.ClientSize);
            }
        }

        private void AdjustRight(FormStandard form, Size clientSize)
        {
            SizingH2(form, clientSize, 2);
        }

        private void Form_FormCreated(object sender, EventArgs e)
        {
            // Assumes FormCreated is raised with a FormStandard as sender. Any other sender type
            // throws InvalidCastException.
            var form = (FormStandard)sender;
            form.KeyDown += FormStandard_KeyDown;
        }

        private void FormStandard_KeyDown(object sender, KeyEventArgs e)
        {
            var form = (FormStandard)sender;
            // Only these four Alt+Shift+arrow combinations are marked handled. Other keys go on
            // unchanged.
            if (e.Alt && e.Shift && e.KeyCode == Keys.Left)
            {
                AdjustLeft(form);
                e.Handled = true;
            }
            else if (e.Alt && e.Shift && e.KeyCode == Keys.Right)
            {
                AdjustRight(form);
                e.Handled = true;
            }
            else if (e.Alt && e.Shift && e.KeyCode == Keys.Up)
            {
                AdjustTop(form);
                e.Handled = true;
            }
            else if (e.Alt && e.Shift && e.KeyCode == Keys.Down)
            {
                AdjustBotton(form);
                e.Handled = true;
            }
        }

        private IEnumerable<FormStandard> GetForms()
        {
            // Keeps only FormStandard children whose ParentForm is the MDI parent itself.
            return PluginMdi.MdiParent.MdiChildren.OfType<FormStandard>().Where(f => f.ParentForm == PluginMdi.MdiParent);
        }

        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Tested through the modifier flags, so additional modifiers still match. The early
            // return leaves _lastKey untouched.
            if (e.Control && e.Shift && e.KeyCode == Keys.D4)
            {
                Sizing(SizingH2V2);
                return;
            }

            // KeyData must match the whole combination exactly, modifiers included.
            switch (e.KeyData)
            {
                case Keys.H | Keys.Control:
                case Keys.V | Keys.Control:
                    _lastKey = e.KeyData;
                    break;
                // Second key of the sequence. _lastKey is not cleared afterwards, so pressing this
                // key again repeats the last tiling.
                case Keys.H | Keys.Control | Keys.Space | Keys.ShiftKey | Keys.RButton:
                    if (_lastKey == (Keys.H | Keys.Control))
                        Sizing(SizingH2);
                    else if (_lastKey == (Keys.V | Keys.Control))
                        Sizing(SizingV2);
                    break;
                // Ignored on purpose, so this value does not reset a pending first key.
                case Keys.H | Keys.Control | Keys.Space | Keys.ShiftKey | Keys.RButton | Keys.LButton:
                    break;
                default:
                    // Any other key cancels the pending sequence.
                    _lastKey = Keys.None;
                    break;
            }
        }

        private void SizingV2(FormStandard form, Size clientSize, int number)
        {
            form.MinimumSize = new Size(0, 0);
            // Client 1000x800 gives height 400 - 32 + 16 = 384 and width 984. Odd numbers sit at
            // top 0, even numbers at top 385.
            var height = clientSize.Height / 2 - _TO_SUBTRACT + 16;
            form.Height = height;
            form.Width = clientSize.Width - _TO_SUBTRACT + 16;
            var top = number % 2 == 1 ? 0 : height + 1;
            Adjusting(form, new Point(0, top));
        }
    }
}
