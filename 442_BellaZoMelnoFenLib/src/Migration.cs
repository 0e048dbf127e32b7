using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A change of the database structure of one solution, known by its date and its number on
    /// that date. Saved migrations are entered in the table migration once their script ran.
    /// </summary>
    public class Migration
    {
        public DateTime Date { get; set; }

        /// <summary>
        /// True when an older program may still work on a database this migration ran on.
        /// </summary>
        public bool IntermediateCanAccept { get; set; }

        /// <summary>
        /// The number on that date, 1 unless set (the scripts are named by date and number, the
        /// first of a day ending in 1).
        /// </summary>
        public int Number { get; set; } = 1;

        public bool Save { get; set; } = true;

        public string Script { get; set; }

        public string Solution { get; set; }

        public bool IsNewerThan(Migration migration) =>
            Date > migration.Date || (Date == migration.Date && Number > migration.Number);

        public bool Match(Migration migration) =>
            Match(migration.Solution) && Date == migration.Date && Number == migration.Number;

        public bool Match(string solution) => Solution == solution;

        public override string ToString() => Solution + " " + Date.ToString("yyyy-MM-dd") + " " + Number;
    }
}
