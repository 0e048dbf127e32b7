/*
 * Keeps a user's contact preferences, which are the type a new contact starts with and the order
 * of an individual's names, as a page of the settings dialog and as values for the rest of the
 * program. The page fills its control from the stored settings of the user being edited, reports a
 * change when either control value differs from the stored one, and saves both back. ReadSettings
 * caches the logged-in user's values in the two properties. Save refreshes that cache when the
 * edited user is the one logged in.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.ManageSettings
{
    /// <summary>
    /// The contact settings of a user, a page of the settings dialog (ControlSettings): the type
    /// a new contact starts with and the order of an individual's names. They are stored per user
    /// under the keys of <see cref="Constants"/>.
    /// </summary>
    public sealed class PluginManageSettings :
        TemplatePluginControlContext<User, ControlSettings>, IPluginControlExtensionPreference, IPluginContactSettings
    {
        public PluginManageSettings()
        {
            Caption = "Kontakte";
        }

        [Requirement]
        public IPluginSettingsManagement PluginSettingsManagement { get; set; }

        /// <summary>
        /// These defaults hold until ReadSettings runs for the logged-in user.
        /// </summary>
        public ContactType PreferredContactType { get; private set; } = ContactType.Organisation;

        public string PreferredIndividualNameAssignment { get; private set; } = Constants.SETTING_VALUE_INDIVIDUAL_NAME_ASSIGNMENT_SURNAME_COMMA_FORENAME;

        /// <summary>
        /// Reads the settings of the user logged in.
        /// </summary>
        public void ReadSettings()
        {
            // ReadSettings reads PluginAuth.Current, while the page methods read Current, the user
            // being edited.
            PreferredContactType = ReadContactType(PluginAuth.Current);
            PreferredIndividualNameAssignment = ReadNameAssignment(PluginAuth.Current);
        }

        protected override void FillControl()
        {
            // The control's Reset takes the name order as an int, so the stored string is parsed;
            // when nothing is stored, the default constant is parsed instead.
            BaseControl.Reset(ReadContactType(Current), int.Parse(ReadNameAssignment(Current)));
        }

        protected override bool IsModified()
        {
            // Each check reads the store again, so the page counts as modified only against the
            // values saved last.
            return BaseControl.ContactType != ReadContactType(Current) || BaseControl.NameAssignment != ReadNameAssignment(Current);
        }

        protected override void Save()
        {
            // The contact type is stored as one of two constant strings; ReadContactType maps any
            // value other than the individual one back to Organisation.
            PluginSettingsManagement.SaveSetting(Constants.SETTING_CONTACT_TYPE_PREFERENCE, Current,
                BaseControl.ContactType == ContactType.Individual
                    ? Constants.SETTING_VALUE_CONTACT_TYPE_PREFERENCE_INDIVIDUAL
                    : Constants.SETTING_VALUE_CONTACT_TYPE_PREFERENCE_ORGANISATION);
            PluginSettingsManagement.SaveSetting(Constants.SETTING_INDIVIDUAL_NAME_ASSIGNMENT, Current, BaseControl.NameAssignment);
            // Only a change to the logged-in user's own settings refreshes the cached properties;
            // editing another user leaves them as they are.
            if (Current == PluginAuth.Current)
            {
                ReadSettings();
            }
        }

        private ContactType ReadContactType(User user)
        {
            return PluginSettingsManagement.GetValue(Constants.SETTING_CONTACT_TYPE_PREFERENCE, user) == Constants.SETTING_VALUE_CONTACT_TYPE_PREFERENCE_INDIVIDUAL
                ? ContactType.Individual
                : ContactType.Organisation;
        }

        private string ReadNameAssignment(User user)
        {
            // A missing value falls back to surname, comma, forename, matching the property's
            // default.
            return PluginSettingsManagement.GetValue(Constants.SETTING_INDIVIDUAL_NAME_ASSIGNMENT, user)
                ?? Constants.SETTING_VALUE_INDIVIDUAL_NAME_ASSIGNMENT_SURNAME_COMMA_FORENAME;
        }
    }
}
