/*
 * Holds the current UserView of a window and announces each change through events, leaving the
 * storing and loading of view settings to the handlers of the Demand events. Adding or changing a
 * view raises BeforeUserViewChanged before CurrentUserView is replaced, so handlers still see the
 * old view. Removing raises the Demand event while the old view is still current, then clears it
 * and raises UserViewChanged.
 */
using System;
using System.ComponentModel;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The views of a window (ISettingsFormUserViewsBase, ISettingsFormUserViews) and the change
    /// notice of the settings that report windows show (INotifyPropertyChanged).
    /// </summary>
    public partial class FormStandard : INotifyPropertyChanged
    {
        public event EventHandler BeforeUserViewChanged;

        public event EventHandler DemandAddUserViewSetting;

        public event EventHandler DemandRemoveAllUserViewSettings;

        public event EventHandler DemandRemoveUserViewSetting;

        public event EventHandler DemandSaveCurrentUserViewSetting;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler UserViewChanged;

        /// <summary>
        /// The view the window shows (null: none).
        /// </summary>
        public UserView CurrentUserView { get; private set; }

        public void AddUserViewSetting(UserView view)
        {
            Condition.ArgumentIsNotNull(view, nameof(view));

            BeforeUserViewChanged?.Invoke(this, EventArgs.Empty);
            CurrentUserView = view;
            // Raised after the new view is current; adding raises no UserViewChanged.
            DemandAddUserViewSetting?.Invoke(this, EventArgs.Empty);
        }

        public void ChangeUserView(UserView view)
        {
            // view is not checked here, so a null view switches the window to none.
            BeforeUserViewChanged?.Invoke(this, EventArgs.Empty);
            CurrentUserView = view;
            UserViewChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveAllUserViewSettings()
        {
            DemandRemoveAllUserViewSettings?.Invoke(this, EventArgs.Empty);
            CurrentUserView = null;
            UserViewChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveUserViewSetting()
        {
            DemandRemoveUserViewSetting?.Invoke(this, EventArgs.Empty);
            CurrentUserView = null;
            UserViewChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SaveCurrentUserViewSetting()
        {
            // Only raises the request; CurrentUserView stays as it is.
            DemandSaveCurrentUserViewSetting?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
