namespace BellaZo.Base.Lib.Classes
{
    /// <summary>
    /// Vorgaben des Assistenten für einen neuen Mandanten: die Nummern der Kontenarten der Vorlage
    /// und wie Kontonummern aufgefüllt werden.
    /// </summary>
    public class AssistentDefaults
    {
        public AssistentDefaults()
        {
            AccountTypeNumberDebitor = "10";
            AccountTypeNumberCreditor = "20";
            AccountTypeCategoryAssetNotUseOpenItem = "30";
            AccountTypeCategoryAssetUseOpenItem = "31";
            AccountTypeCategoryNominalNotUseOpenItem = "33";
            NumberPrefix = '0';
            NumberPostfix = '0';
            AccountLengthPrefixing = 4;
            AccountLengthPostfixing = 4;
        }

        /// <summary>
        /// Länge, auf die Kontonummern links mit NumberPrefix aufgefüllt werden.
        /// </summary>
        public int AccountLengthPrefixing { get; set; }

        /// <summary>
        /// Länge, auf die Kontonummern rechts mit NumberPostfix aufgefüllt werden.
        /// </summary>
        public int AccountLengthPostfixing { get; set; }

        public string AccountTypeCategoryAssetNotUseOpenItem { get; set; }

        public string AccountTypeCategoryAssetUseOpenItem { get; set; }

        public string AccountTypeCategoryNominalNotUseOpenItem { get; set; }

        public string AccountTypeNumberCreditor { get; set; }

        public string AccountTypeNumberDebitor { get; set; }

        public char NumberPostfix { get; set; }

        public char NumberPrefix { get; set; }
    }
}
