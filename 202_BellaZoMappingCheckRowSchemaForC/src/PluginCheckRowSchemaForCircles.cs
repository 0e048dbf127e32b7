using MelnoFen.Kernel.Classes;
using BellaZo.Mapping.Lib;
using BellaZo.Mapping.CheckRowSchemaForCircles.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Mapping.CheckRowSchemaForCircles
{
    /// <summary>
    /// Prüfung: Prüft an einer Schemazeile ob es einen Zyklus zwischen zwei Zeilen gibt.
    /// </summary>
    [ContextFunction(typeof(IRowSchema), Resources = typeof(Resources), Rank = "MAPPING-3_CHECK_ROW_SCHEMA_FOR_CIRCLES")]
    public sealed class PluginCheckRowSchemaForCircles : Plugin
    {
        /// <summary>
        /// Liefert die Überschrift des Plugins.
        /// </summary>
        public string Caption { get; private set; }

        #region Konstruktor

        /// <summary>
        /// Initialisiert das Plugin.
        /// </summary>
        public PluginCheckRowSchemaForCircles()
        {
            Caption = Resources.Caption;
        }

        #endregion Konstruktor

        #region Methoden

        /// <summary>
        /// Prüft das Plugin auf Ausführbarkeit.
        /// </summary>
        /// <param name="schema">Das Schema.</param>
        /// <returns>True, wenn das Schema nicht gelöscht ist.</returns>
        public bool CanExecute(IRowSchema schema)
        {
            schema.ArgumentIsNotNull(nameof(schema));

            return !schema.IsDeleted;
        }

        /// <summary>
        /// Führt das Plugin aus.
        /// </summary>
        /// <param name="schema">Das Schema.</param>
        public void Execute(IRowSchema schema)
        {
            schema.ArgumentIsNotNull(nameof(schema));

            // A fresh stack per run holds the current path from a root row. The no-cycle message
            // appears only when no search below reported a cycle.
            if (!CheckRows(schema.GetAvailableRootRows(), new Stack<IRow>()))
            {
                NotifyNoCircle(schema);
            }
        }

        /// <summary>
        /// Prüft die Zeile auf Zyklen.
        /// </summary>
        /// <param name="row">Die Zeile.</param>
        /// <param name="parents">Die Elternzeilen.</param>
        /// <returns>True, bei Zyklus.</returns>
        private bool CheckRow(IRow row, Stack<IRow> parents)
        {
            bool isNotify = false;

            // A row already on the path closes a cycle. Rows reached again through a different
            // path are not on the stack and are searched again.
            if (parents.Contains(row))
            {
                // The repeated row is pushed so that the reported list ends with the row it
                // started from.
                parents.Push(row);

                // A stack enumerates newest first, so Reverse gives root-to-current order.
                // SkipWhile drops the rows before the cycle starts. Example: path A, B, C, then B
                // again gives B, C, B.
                NotifyCircle(parents
                    .Reverse()
                    .SkipWhile(p => p != row)
                    .ToList());

                parents.Pop();

                isNotify = true;
            }
            else
            {
                parents.Push(row);

                // The |= operator always evaluates its right side, so both the child search and
                // the alternative search run. One row can therefore report more than one cycle.
                isNotify |= CheckRows(row.GetAvailableRows(), parents);
                // Alternative links are followed in reverse, from a row to every row in the schema
                // whose AlternativeRow is that row.
                isNotify |= CheckRows(row.Schema.GetAvailableRows()
                    .Where(r => r.AlternativeRow == row), parents);

                // The pop removes the row so that sibling branches do not count it as an ancestor.
                parents.Pop();
            }

            return isNotify;
        }

        /// <summary>
        /// Prüft mehrere Zeilen auf Zyklen.
        /// </summary>
        /// <param name="rows">Die Zeilen.</param>
        /// <param name="parents">Die Elternzeilen.</param>
        /// <returns>True, bei Zyklus.</returns>
        private bool CheckRows(IEnumerable<IRow> rows, Stack<IRow> parents)
        {
            // Any stops at the first row that reports a cycle, so its remaining sibling rows are
            // not checked.
            return rows.Any(row => CheckRow(row, parents));
        }

        /// <summary>
        /// Benachrichtigt den Benutzer über Zyklus.
        /// </summary>
        /// <param name="circle">Der Zyklus.</param>
        private void NotifyCircle(List<IRow> circle)
        {
            MessageBoxEx.Show(
                string.Format(Resources.MessageTextCircle,
                    circle.First().Schema,
                    circle.Select(r => new RowWrapper(r).ToString()).Concat(Environment.NewLine)),
                Resources.MessageCaptionCircle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        /// <summary>
        /// Benachrichtigt den Benutzer über keine Zyklen.
        /// </summary>
        /// <param name="schema">Das gewählte Schema.</param>
        private void NotifyNoCircle(IRowSchema schema)
        {
            MessageBoxEx.Show(
                string.Format(Resources.MessageTextNoCircle, schema),
                Resources.MessageCaptionNoCircle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }
        #endregion
    }
}
