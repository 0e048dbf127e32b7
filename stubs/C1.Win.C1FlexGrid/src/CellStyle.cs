// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: a cell style.
// A style holds only the attributes set on it; an unset attribute comes from the style it is based
// on, then from the row, column and built-in style under it when the grid draws a cell.
namespace C1.Win.C1FlexGrid
{
    using System.Drawing;

    public class CellStyle
    {
        private readonly C1FlexGrid _grid;
        private Color? _backColor;
        private Color? _foreColor;
        private Font _font;
        private TextAlignEnum? _textAlign;
        private bool? _wordWrap;

        internal CellStyle(C1FlexGrid grid, string name, CellStyle basedOn)
        {
            _grid = grid;
            Name = name ?? string.Empty;
            BasedOn = basedOn;
        }

        internal string Name { get; }

        internal CellStyle BasedOn { get; }

        public Color BackColor
        {
            get => GetBackColor() ?? _grid.Styles.Normal.GetBackColor() ?? SystemColors.Window;
            set => Set(ref _backColor, value);
        }

        public Color ForeColor
        {
            get => GetForeColor() ?? _grid.Styles.Normal.GetForeColor() ?? SystemColors.WindowText;
            set => Set(ref _foreColor, value);
        }

        public Font Font
        {
            get => GetFont() ?? _grid.Font;
            set
            {
                _font = value;
                _grid.Repaint();
            }
        }

        internal TextAlignEnum TextAlign
        {
            get => GetTextAlign() ?? TextAlignEnum.GeneralCenter;
            set => Set(ref _textAlign, value);
        }

        internal bool WordWrap
        {
            get => GetWordWrap() ?? false;
            set => Set(ref _wordWrap, value);
        }

        /// <summary>Copies every attribute set on the other style into this one.</summary>
        public void MergeWith(CellStyle style)
        {
            if (style == null)
            {
                return;
            }

            _backColor = style.GetBackColor() ?? _backColor;
            _foreColor = style.GetForeColor() ?? _foreColor;
            _font = style.GetFont() ?? _font;
            _textAlign = style.GetTextAlign() ?? _textAlign;
            _wordWrap = style.GetWordWrap() ?? _wordWrap;
            _grid.Repaint();
        }

        internal Color? GetBackColor() => _backColor ?? BasedOn?.GetBackColor();
        internal Color? GetForeColor() => _foreColor ?? BasedOn?.GetForeColor();
        internal Font GetFont() => _font ?? BasedOn?.GetFont();
        internal TextAlignEnum? GetTextAlign() => _textAlign ?? BasedOn?.GetTextAlign();
        internal bool? GetWordWrap() => _wordWrap ?? BasedOn?.GetWordWrap();

        /// <summary>Reads "Key:Value;" pairs as a StyleInfo or ColumnInfo string writes them; unknown keys and values are skipped.</summary>
        internal void Parse(string definition)
        {
            foreach (var pair in GridInfoReader.ReadPairs(definition))
            {
                switch (pair.Key.ToLowerInvariant())
                {
                    case "backcolor":
                        _backColor = GridInfoReader.ToColor(pair.Value) ?? _backColor;
                        break;
                    case "forecolor":
                        _foreColor = GridInfoReader.ToColor(pair.Value) ?? _foreColor;
                        break;
                    case "font":
                        _font = GridInfoReader.ToFont(pair.Value) ?? _font;
                        break;
                    case "textalign":
                        _textAlign = GridInfoReader.ToEnum<TextAlignEnum>(pair.Value) ?? _textAlign;
                        break;
                    case "wordwrap":
                        _wordWrap = GridInfoReader.ToBool(pair.Value) ?? _wordWrap;
                        break;
                }
            }
        }

        private void Set<T>(ref T? field, T value) where T : struct
        {
            field = value;
            _grid.Repaint();
        }
    }
}
