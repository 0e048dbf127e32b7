// Stand-in for ComponentOne C1FlexGrid, written for this project from its callers: reads the
// ColumnInfo and StyleInfo strings the forms' resources set on the grid. Read are blocks
// "Name{Key:Value;Key:"Quoted value";...}" separated by tabs, in ColumnInfo after an optional
// header "columnCount,fixedColumns,...,Columns:" with the column index as block name. Keys and
// values that are not understood are skipped.
namespace C1.Win.C1FlexGrid
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Text;

    internal static class GridInfoReader
    {
        /// <summary>The blocks of the text: name (trimmed) and inner text.</summary>
        public static IEnumerable<KeyValuePair<string, string>> ReadBlocks(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                yield break;
            }

            var i = 0;
            while (i < text.Length)
            {
                var open = text.IndexOf('{', i);
                if (open < 0)
                {
                    yield break;
                }

                var name = text.Substring(i, open - i);
                var colon = name.LastIndexOf(':');
                if (colon >= 0)
                {
                    name = name.Substring(colon + 1);
                }

                var close = open + 1;
                var quoted = false;
                while (close < text.Length && (quoted || text[close] != '}'))
                {
                    if (text[close] == '"')
                    {
                        quoted = !quoted;
                    }

                    close++;
                }

                yield return new KeyValuePair<string, string>(name.Trim(), text.Substring(open + 1, Math.Max(0, close - open - 1)));
                i = close + 1;
            }
        }

        /// <summary>The numbers before the first block of a ColumnInfo string ("10,1,...,Columns:").</summary>
        public static List<int> ReadHeader(string text)
        {
            var result = new List<int>();
            if (string.IsNullOrEmpty(text))
            {
                return result;
            }

            var end = text.IndexOf("Columns:", StringComparison.OrdinalIgnoreCase);
            var header = end >= 0 ? text.Substring(0, end) : (text.IndexOf('{') < 0 ? text : string.Empty);
            foreach (var part in header.Split(','))
            {
                if (int.TryParse(part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
                {
                    result.Add(number);
                }
            }

            return result;
        }

        /// <summary>The "Key:Value;" pairs of a block; a value in quotes may hold ';' and ':'.</summary>
        public static IEnumerable<KeyValuePair<string, string>> ReadPairs(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                yield break;
            }

            var i = 0;
            while (i < text.Length)
            {
                var colon = text.IndexOf(':', i);
                if (colon < 0)
                {
                    yield break;
                }

                var key = text.Substring(i, colon - i).Trim().Trim(';').Trim();
                var value = new StringBuilder();
                i = colon + 1;
                if (i < text.Length && text[i] == '"')
                {
                    i++;
                    while (i < text.Length)
                    {
                        if (text[i] == '\\' && i + 1 < text.Length)
                        {
                            value.Append(text[i + 1]);
                            i += 2;
                            continue;
                        }

                        if (text[i] == '"')
                        {
                            if (i + 1 < text.Length && text[i + 1] == '"')
                            {
                                value.Append('"');
                                i += 2;
                                continue;
                            }

                            i++;
                            break;
                        }

                        value.Append(text[i++]);
                    }

                    while (i < text.Length && text[i] != ';')
                    {
                        i++;
                    }
                }
                else
                {
                    while (i < text.Length && text[i] != ';')
                    {
                        value.Append(text[i++]);
                    }
                }

                i++;
                yield return new KeyValuePair<string, string>(key, value.ToString().Trim());
            }
        }

        public static int? ToInt(string value) =>
            int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : (int?)null;

        public static bool? ToBool(string value) => bool.TryParse(value, out var result) ? result : (bool?)null;

        public static T? ToEnum<T>(string value) where T : struct =>
            Enum.TryParse<T>(value, true, out var result) ? result : (T?)null;

        public static Type ToType(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            return Type.GetType(value, false, true) ?? Type.GetType("System." + value, false, true);
        }

        /// <summary>A colour given by name (also system colours), as "#RRGGBB" or as "r, g, b" / "a, r, g, b".</summary>
        public static Color? ToColor(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            var parts = value.Split(',');
            if (parts.Length == 3 || parts.Length == 4)
            {
                var numbers = new int[parts.Length];
                for (var i = 0; i < parts.Length; i++)
                {
                    if (!int.TryParse(parts[i].Trim(), out numbers[i]) || numbers[i] < 0 || numbers[i] > 255)
                    {
                        return null;
                    }
                }

                return parts.Length == 3
                    ? Color.FromArgb(numbers[0], numbers[1], numbers[2])
                    : Color.FromArgb(numbers[0], numbers[1], numbers[2], numbers[3]);
            }

            try
            {
                var color = ColorTranslator.FromHtml(value.Trim());
                return color.IsEmpty || (!color.IsKnownColor && color.A == 0 && color.R == 0 && color.G == 0 && color.B == 0 && !value.StartsWith("#"))
                    ? (Color?)null
                    : color;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>A font as "Family, 8.25pt, style=Bold, Italic".</summary>
        public static Font ToFont(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            var parts = value.Split(',');
            var family = parts[0].Trim();
            var size = 8.25f;
            var style = FontStyle.Regular;
            for (var i = 1; i < parts.Length; i++)
            {
                var part = parts[i].Trim();
                if (part.StartsWith("style=", StringComparison.OrdinalIgnoreCase))
                {
                    part = part.Substring(6);
                }

                if (float.TryParse(part.Replace("pt", string.Empty).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                {
                    size = number;
                }
                else if (Enum.TryParse<FontStyle>(part, true, out var fontStyle))
                {
                    style |= fontStyle;
                }
            }

            try
            {
                return new Font(family, size, style);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
