namespace BellaZo.Mapping.EditRow
{
    using BellaZo.Mapping.EditRow.Properties;
    using BellaZo.Mapping.Lib;
    using BellaZo.MelnoFen.Lib;
    using global::MelnoFen.Kernel.Attributes;

    /// <summary>
    /// Ereignisbehandlung für die Mappingzeile ändern
    /// </summary>
    // ReSharper disable once UnusedType.Global
    public sealed class PluginEditRow : TemplatePluginControlContext<IRow, ControlRow>, IPluginMappingControl
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="PluginEditRow"/> Klasse.
        /// </summary>
        // ReSharper disable once UnusedMember.Global
        public PluginEditRow()
        {
            Caption = Resources.MenuCaption;
            HelpTopic = "306.html#c1076";
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <summary>
        /// Löscht den Inhalt des Kontroll-Objektes
        /// </summary>
        protected override void ClearControl()
        {
            BaseControl?.Clear();
        }

        /// <summary>
        /// Definiert die Berechtigung des Plugins
        /// </summary>
        protected override void DefineAccess()
        {
            // This access right is defined under its own key, apart from other mapping rights.
            PluginAuth.Define("report/Mapping/EditRow", Resources.AccessCaption, Resources.AccessDescription);
        }

        /// <summary>
        /// Füllt das View-Control
        /// </summary>
        protected override void FillControl()
        {
            if (BaseControl is not { } control || Current is not { } current)
            {
                return;
            }

            // The control is cleared before the available rows are added, so refilling it for
            // another row does not keep earlier entries.
            control.Clear();
            control.AddRange(current.Schema.GetAvailableRows());
            control.RowNumber = current.StandardNumber;
            control.RowName = current.Name;
            control.RowDescription = current.Description;
            control.RowSwitch = current.Switch;
            control.RowAlternativeRow = current.AlternativeRow;
            control.RowAlternativeNumber = current.AlternativeNumber;
            control.RowAlternativeName = current.AlternativeName;
            // A switch is only allowed for a row that has a parent row.
            control.AllowSwitch = current.ParentRow != null;
        }

        /// <summary>
        /// Prüft, ob das Control in einem geänderten Zustand ist
        /// </summary>
        /// <returns><c>true</c> wenn die Werte geändert wurden</returns>
        protected override bool IsModified()
        {
            // Any one differing field counts as a change. With no control or no current row, the
            // result is false, so nothing is reported as unsaved.
            return BaseControl is { } control && Current is { } current &&
                   (control.RowNumber != current.StandardNumber || control.RowName != current.Name ||
                    control.RowDescription != current.Description || control.RowSwitch != current.Switch ||
                    control.RowAlternativeRow != current.AlternativeRow || control.RowAlternativeNumber != current.AlternativeNumber ||
                    control.RowAlternativeName != current.AlternativeName);
        }

        /// <summary>
        /// Gibt an, ob die geänderten Werte gespeichert werden können
        /// </summary>
        /// <returns><c>true</c> wenn die Daten gespeichert werden können</returns>
        protected override bool IsSavable()
        {
            if (BaseControl is not { } control)
            {
                return false;
            }

            // Only number and name are required. Whitespace-only text counts as empty, and all
            // other fields may stay blank.
            return !string.IsNullOrWhiteSpace(control.RowNumber) && !string.IsNullOrWhiteSpace(control.RowName);
        }

        /// <summary>
        /// Speichert die Daten
        /// </summary>
        protected override void Save()
        {
            if (BaseControl is not { } control || Current is not { } current)
            {
                return;
            }

            // All control values are read into locals before the transaction starts, so every
            // repeat of the transaction saves the same snapshot, not whatever the form holds at
            // retry time.
            var number = control.RowNumber;
            var name = control.RowName;
            var description = control.RowDescription;
            var rowSwitch = control.RowSwitch;
            var alternativeRow = control.RowAlternativeRow;
            var alternativeNumber = control.RowAlternativeNumber;
            var alternativeName = control.RowAlternativeName;
            // The current row and its parent are passed along with the new values, so the save
            // applies to this row and keeps its place under the parent.
            IRowData data = new RowData(current, current.ParentRow, number, name, description, rowSwitch, alternativeRow, alternativeNumber, alternativeName);

            // The repeater runs the lambda again if the transaction has to be repeated, so the
            // lambda holds only the save and no other side effects.
            PluginTransactionRepeater.Clone(Resources.ActionNameEdit).Start(() =>
            {
                PluginModelFacade.Save(new[] { data });
            });
        }
    }
}
