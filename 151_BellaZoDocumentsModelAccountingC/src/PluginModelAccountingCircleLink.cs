/*
 * Loads and stores links between document infos and accounting circles, and only loads once
 * settings have finished their initial load. Init registers the observer, which reads the
 * external-DMS setting, switches to the external statements if it is on, and then calls Load. That
 * flag then decides whether insert parameters and read rows carry a third, external document id.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Documents.Lib;
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.Documents.ModelAccountingCircleLink
{
	public sealed class PluginModelAccountingCircleLink : PluginModelDeletable<AccountingCircleLink>
	{
		//
		// Plugin methods
		//
		public PluginModelAccountingCircleLink()
		{
			Config = Properties.Resources.Config;
			AutoLoad = false;
		}
		
		//
		// Plugin objects
		//
		[Requirement]
		public IPluginSettingsManagement PluginSettingsManagement { get; set; }
		
		//
		// Plugin actions
		//
		public override void Init()
		{
			base.Init();

			PluginModelFacade.ObserveInitialLoadComplete<Setting>(ObserveInitialLoadCompleteSetting);
		}
		
		private void ObserveInitialLoadCompleteSetting(object sender, EventArgs e)
		{
			// Only the exact string "1" turns the flag on; any other value, null included, keeps
			// the default statements.
			_isExternalDmsInUse = PluginSettingsManagement.GetValue("BellaZo.Documents.ExternalDms") == "1";

			if (_isExternalDmsInUse == true)
			{
				SelectStatement = "select_external_dms";
				InsertStatement = "insert_external_dms";
			}

			Load();
		}
		
		/// <summary>
		/// Static, so every instance of this class shares one value.
		/// </summary>
		private static bool _isExternalDmsInUse;
		
		protected override object[] ObjectToInsertParams(AccountingCircleLink link)
		{
			if (_isExternalDmsInUse)
			{
				return new object[] { link.IdDocumentInfo, link.IdAccountingCircle, link.IdDocumentInfoExternalDms };
			}

			return new object[] { link.IdDocumentInfo, link.IdAccountingCircle };
		}

		protected override AccountingCircleLink RowToObject()
		{
			var idDocumentInfo = ReadInt(1);
			var idAccountingCircle = ReadInt(2);
			
			if (_isExternalDmsInUse)
			{
				// In external mode, a null third column still yields the two-id link.
				var idDocumentInfoExternalDms = ReadNullableInt(3);
				if (idDocumentInfoExternalDms.HasValue)
				{
					return new AccountingCircleLink(idDocumentInfo, idAccountingCircle, idDocumentInfoExternalDms.Value);
				}
			}

			return new AccountingCircleLink(idDocumentInfo, idAccountingCircle);
		}
	}
}
