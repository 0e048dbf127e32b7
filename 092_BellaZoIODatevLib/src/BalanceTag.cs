/*
 * Carries one balance entry: side, amount, date and document number, plus an assessment, a DATEV
 * account pair and a main-account pair, each held both as an id and as an object. JSON
 * serialization keeps the scalar values and ids but skips those objects and Id, so a deserialized
 * tag holds only the ids.
 */
using Newtonsoft.Json;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.IO.Datev.Lib
{
    public class BalanceTag
    {
        public AccountingSide AccountingSide { get; set; }

        public decimal Amount { get; set; }

        [JsonIgnore]
        public Assessment Assessment { get; set; }

        public DateTime BalanceDate { get; set; }

        [JsonIgnore]
        public IDatevAccount DatevAccount { get; set; }

        [JsonIgnore]
        public IDatevAccount DatevAccountContra { get; set; }

        public string DocumentNumber { get; set; }

        [JsonIgnore]
        public int Id { get; set; }

        public int IdAssessment { get; set; }

        public int IdDatevAccount { get; set; }

        public int IdDatevAccountContra { get; set; }

        public int IdBellaZoAccount { get; set; }

        public int IdBellaZoAccountContra { get; set; }

        [JsonIgnore]
        public IMainAccount BellaZoAccount { get; set; }

        [JsonIgnore]
        public IMainAccount BellaZoAccountContra { get; set; }
    }
}
