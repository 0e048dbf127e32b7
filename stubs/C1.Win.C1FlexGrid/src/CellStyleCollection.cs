// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: the grid's
// styles, the built-in ones and those named in StyleInfo or added by code.
namespace C1.Win.C1FlexGrid
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    public class CellStyleCollection
    {
        private readonly C1FlexGrid _grid;
        private readonly List<CellStyle> _styles = new List<CellStyle>();

        internal CellStyleCollection(C1FlexGrid grid)
        {
            _grid = grid;
            Normal = AddBuiltIn(CellStyleEnum.Normal, null);
            Normal.BackColor = SystemColors.Window;
            Normal.ForeColor = SystemColors.WindowText;
            Fixed = AddBuiltIn(CellStyleEnum.Fixed, null);
            Fixed.BackColor = SystemColors.Control;
            Fixed.ForeColor = SystemColors.ControlText;
            Fixed.TextAlign = TextAlignEnum.LeftCenter;
            Highlight = AddBuiltIn(CellStyleEnum.Highlight, null);
            Highlight.BackColor = SystemColors.Highlight;
            Highlight.ForeColor = SystemColors.HighlightText;
            Frozen = AddBuiltIn(CellStyleEnum.Frozen, null);
            Frozen.BackColor = Color.FromArgb(235, 235, 235);
            Frozen.ForeColor = SystemColors.GrayText;
            var subtotal0 = AddBuiltIn(CellStyleEnum.Subtotal0, null);
            subtotal0.BackColor = Color.FromArgb(220, 225, 235);
            var subtotal1 = AddBuiltIn(CellStyleEnum.Subtotal1, null);
            subtotal1.BackColor = Color.FromArgb(235, 238, 245);
            var grandTotal = AddBuiltIn(CellStyleEnum.GrandTotal, null);
            grandTotal.BackColor = Color.FromArgb(90, 90, 90);
            grandTotal.ForeColor = Color.White;
        }

        public CellStyle Normal { get; }
        internal CellStyle Fixed { get; }
        internal CellStyle Highlight { get; }
        public CellStyle Frozen { get; }

        public CellStyle this[CellStyleEnum style] => this[style.ToString()];

        /// <summary>The style of that name (case ignored). A name nothing defined yet gets a new empty style, so
        /// code that colours a style the form's StyleInfo left out still runs.</summary>
        public CellStyle this[string name]
        {
            get
            {
                var style = Find(name);
                return style ?? Add(name);
            }
        }

        public CellStyle Add(string name) => Add(name, null);

        public CellStyle Add(string name, CellStyle basedOn)
        {
            var style = new CellStyle(_grid, name, basedOn);
            _styles.Add(style);
            return style;
        }

        internal CellStyle Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            return _styles.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Reads a StyleInfo string: blocks "Name{Key:Value;...}"; a block names a built-in style or a new one.</summary>
        internal void Parse(string styleInfo)
        {
            foreach (var block in GridInfoReader.ReadBlocks(styleInfo))
            {
                this[block.Key].Parse(block.Value);
            }
        }

        private CellStyle AddBuiltIn(CellStyleEnum style, CellStyle basedOn) => Add(style.ToString(), basedOn);
    }
}
