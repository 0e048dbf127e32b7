using BellaZo.Base.Lib;
using BellaZo.Base.DeleteAccount.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.DeleteAccount
{
	public sealed class PluginDeleteAccount : TemplatePluginContextFunctionDelete<IAccount>
	{
		public PluginDeleteAccount() :
			base()
		{
			AccessCaption = Resources.AccessCaption;
			AccessDescription = Resources.AccessDescription;

			// Path string under which the access right is registered.
			AccessPath = "accounting/management/delete_account";
			CaptionSingular = Resources.MenuCaption;
			QuestionCaption = Resources.QuestionCaption;
			QuestionText = Resources.QuestionText;
			ErrorCaption = Resources.ErrorCaption;
			ErrorText = Resources.ErrorText;
		}

		protected override bool Handle(IAccount account)
		{
			// Short-circuit keeps the base check first; the command is offered only for accounts
			// that are not open items and whose type is not system-managed.
			return base.Handle(account) && account.Degree != AccountDegree.OpenItem && !account.Type.IsManaged;
		}
	}
}
