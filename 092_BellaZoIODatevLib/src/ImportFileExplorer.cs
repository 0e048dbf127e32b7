using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// Finds the format of an import file among the given specifications: the first of the file's
    /// leading rows whose fields, split by a specification's field separator, name every required
    /// field of that specification decides it.
    /// </summary>
    public class ImportFileExplorer : IImportFileExplorer
    {
        private const int _ROWS_TO_EXAMINE = 2;

        private readonly List<string> _importFile;
        private readonly List<IDatevFormatSpecification> _specifications;

        public ImportFileExplorer(IEnumerable<string> importFile, IEnumerable<IDatevFormatSpecification> specifications)
        {
            if (importFile == null) { throw new ArgumentNullException(nameof(importFile)); }
            if (specifications == null) { throw new ArgumentNullException(nameof(specifications)); }

            _importFile = importFile.Take(_ROWS_TO_EXAMINE).ToList();
            _specifications = specifications.ToList();
        }

        public IDatevFormat TryCreateDatevFormat()
        {
            var specification = _specifications.FirstOrDefault(IsFormatOf);

            return specification == null ? null : Util.CreateFormatFromSpecification(specification);
        }

        private bool IsFormatOf(IDatevFormatSpecification specification)
        {
            return _importFile.Any(row =>
            {
                var names = row.Split(specification.SeparatorFields).Select(f => f.Trim().Trim('"')).ToList();

                return specification.GetRequiredFieldSpecifications().Any()
                       && specification.GetRequiredFieldSpecifications().All(f => names.Any(f.IsValidName));
            });
        }
    }
}
