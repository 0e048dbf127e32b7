namespace BellaZo.Base.DeleteAccountClass
{
    public sealed class PluginDeleteAccountClass : BellaZo.MelnoFen.Lib.TemplatePluginContextFunctionDelete<Lib.AccountClass>
    {
        public PluginDeleteAccountClass()
        {
            this.AccessCaption = Properties.Resources.AccessCaption;
            this.AccessDescription = Properties.Resources.AccessDescription;
            // This is the access path under which the delete command is registered and protected.
            this.AccessPath = "accounting/management/brasalin";
            this.CaptionSingular = Properties.Resources.MenuCaption;
            this.QuestionCaption = Properties.Resources.QuestionCaption;
            this.QuestionText = Properties.Resources.QuestionText;
            this.ErrorCaption = Properties.Resources.ErrorCaption;
            this.ErrorText = Properties.Resources.ErrorText;
        }

        /// <summary>
        /// Deletion of an account class is permitted only if the base checks succeed and the class
        /// degree is not OpenItem (the class of the open items). The base check runs first, and the &amp;&amp; operator skips
        /// the degree check once the base check fails.
        /// </summary>
        protected override bool Handle(Lib.AccountClass accountClass)
        {
            return base.Handle(accountClass) && (accountClass.Degree != Lib.AccountDegree.OpenItem);
        }
    }
}
