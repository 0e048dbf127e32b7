using System.Collections.Generic;
using System.Linq;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// Finds the DATEV format of a file's rows among the given specifications: the field-name row
    /// (in the first five rows) that holds every required field name of a specification gives the
    /// format, its columns mapped by their names; a file without such a row is taken in the column
    /// order of the specification whose data category its DATEV header (EXTF/DTVF) names.
    /// </summary>
    public class ImportFileExplorer : IImportFileExplorer
    {
        private const int ROWS_TO_EXPLORE = 5;

        private readonly string[] _rows;
        private readonly IDatevFormatSpecification[] _specifications;

        public ImportFileExplorer(IEnumerable<string> rows, IEnumerable<IDatevFormatSpecification> specifications)
        {
            Condition.ArgumentIsNotNull(rows, nameof(rows));
            Condition.ArgumentIsNotNull(specifications, nameof(specifications));
            _rows = rows.Take(ROWS_TO_EXPLORE).ToArray();
            _specifications = specifications.ToArray();
        }

        public IDatevFormat TryCreateDatevFormat()
        {
            if (_rows.None())
            {
                return null;
            }

            var category = GetHeaderDataCategory();
            // The header's category goes first; a specification with more required fields is
            // tried before one with fewer, since a bookings file also names an account column.
            var candidates = _specifications
                .OrderBy(s => category != null && s.FormatType.GetDataCategory() == category ? 0 : 1)
                .ThenByDescending(s => s.GetRequiredFieldSpecifications().Count())
                .ToArray();

            foreach (var specification in candidates)
            {
                var required = specification.GetRequiredFieldSpecifications().ToArray();
                foreach (var row in _rows)
                {
                    var names = Split(row, specification);
                    if (required.All(field => names.Any(field.IsValidName)))
                    {
                        return CreateFormat(specification, names);
                    }
                }
            }

            var byHeader = candidates.FirstOrDefault(s => category != null && s.FormatType.GetDataCategory() == category);
            return byHeader == null ? null : Util.CreateFormatFromSpecification(byHeader);
        }

        private static IDatevFormat CreateFormat(IDatevFormatSpecification specification, string[] names)
        {
            var format = new DatevFormat(specification);
            format.Add(new DatevFormatData(format, $"00-{(byte)specification.FormatType}",
                $"{Properties.Resources.CaptionFormatSpecification} {specification.Name}", string.Empty));

            var used = new HashSet<int>();
            foreach (var field in specification.GetFieldSpecifications())
            {
                for (var index = 0; index < names.Length && index < byte.MaxValue; index++)
                {
                    if (!used.Contains(index) && field.IsValidName(names[index]))
                    {
                        used.Add(index);
                        format.Add(new DatevFormatFieldMapping(format, field, (byte)(index + 1)));
                        break;
                    }
                }
            }
            return format;
        }

        private string GetHeaderDataCategory()
        {
            var cells = _rows[0].Split(';').Select(c => c.Trim(' ', '"')).ToArray();
            if (cells.Length > 2 && (cells[0] == "EXTF" || cells[0] == "DTVF"))
            {
                return cells[2];
            }
            return null;
        }

        private static string[] Split(string row, IDatevFormatSpecification specification) =>
            row.Split(specification.SeparatorFields).Select(c => c.Trim()).ToArray();
    }
}
