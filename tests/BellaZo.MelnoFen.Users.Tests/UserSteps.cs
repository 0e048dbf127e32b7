using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.CreateUser;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ManageUser;
using BellaZo.Tests.Shared;

namespace BellaZo.MelnoFen.Users.Tests
{
    /// <summary>
    /// Steps of the user management that several tests take.
    /// </summary>
    internal static class UserSteps
    {
        public static FormManagement OpenUserManagement()
        {
            Ui.ClickMenu("System", "Benutzerverwaltung");
            return Ui.WaitForForm<FormManagement>();
        }

        /// <summary>
        /// Selects the user in the list of the user management.
        /// </summary>
        public static void Select(FormManagement form, User user)
        {
            Ui.Run(() => form.Select(user), form);
        }

        /// <summary>
        /// Creates the user through the entry "Benutzer anlegen..." of the user list's context menu.
        /// </summary>
        public static User CreateUser(string login, string foreName, string surName, string password)
        {
            var form = OpenUserManagement();
            Select(form, Ui.Auth.Current);
            var list = Ui.Find<ControlListNumberNameDescriptionObject>(form, "_controlUserList");
            Ui.Run(() =>
            {
                var menu = list.ContextMenuStrip;
                menu.Show(list, 1, 1);
                var item = menu.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "Benutzer anlegen...");
                menu.Close();
                form.BeginInvoke(new MethodInvoker(item.PerformClick));
            }, form);

            var dialog = Ui.WaitForForm<FormCreateUser>();
            Ui.Run(() =>
            {
                Ui.Find<TextBox>(dialog, "_textBoxLogin").Text = login;
                Ui.Find<TextBox>(dialog, "_textBoxName").Text = foreName;
                Ui.Find<TextBox>(dialog, "_textBoxSurname").Text = surName;
                Ui.Find<TextBox>(dialog, "_textBoxPassword").Text = password;
                Ui.Find<TextBox>(dialog, "textBoxRepeat").Text = password;
                ((Button)dialog.AcceptButton).PerformClick();
            }, dialog);

            Ui.WaitUntil(() => Ui.Facade.GetAvailable<User>().Any(u => u.Login == login && u.HasData), "Benutzer " + login + " angelegt");
            return Ui.Facade.GetAvailable<User>().Single(u => u.Login == login);
        }

        /// <summary>
        /// Gives (true) or takes (false) the right at the path to the user on the page
        /// "Berechtigungen" of the user management, by the space key on its check box, and saves.
        /// </summary>
        public static void SetRight(User user, string path, bool access)
        {
            var form = OpenUserManagement();
            Select(form, user);
            var tabs = Ui.Find<TabControl>(form, "_tabControl");
            Ui.Run(() => tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Text == "Berechtigungen"), form);
            var grid = Ui.Find<C1.Win.C1FlexGrid.C1FlexGrid>(Ui.Run(() => tabs.SelectedTab, form), "_grid");
            Ui.Run(() =>
            {
                var row = grid.Rows.Cast<C1.Win.C1FlexGrid.Row>().Single(r => (r.UserData as AuthorizationType)?.Path == path);
                var isChecked = grid.GetCellCheck(row.Index, 1) == C1.Win.C1FlexGrid.CheckEnum.TSChecked;
                if (isChecked != access)
                {
                    // The tree opens down to the right, as the user opens it.
                    for (var parent = row.Node.GetNode(C1.Win.C1FlexGrid.NodeTypeEnum.Parent); parent != null; parent = parent.GetNode(C1.Win.C1FlexGrid.NodeTypeEnum.Parent))
                    {
                        parent.Collapsed = false;
                    }
                    grid.Row = row.Index;
                    grid.Col = 1;
                    typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(grid, new object[] { new KeyEventArgs(Keys.Space) });
                }
                Ui.Find<Button>(form, "_buttonSave").PerformClick();
            }, form);
        }

        /// <summary>
        /// The logged-in user changes his password in the dialog of 255 (menu "Passwort ändern"),
        /// first to the insecure one; returns the status the dialog showed for that one.
        /// </summary>
        public static string ChangePassword(string old, string insecure, string password)
        {
            Ui.ClickMenu("System", "Passwort ändern");
            var dialog = Ui.WaitForForm<ChangePassword.FormChangePassword>();
            return Ui.Run(() =>
            {
                Ui.Find<TextBox>(dialog, "_textBoxOld").Text = old;
                Ui.Find<TextBox>(dialog, "_textBoxNew").Text = insecure;
                Ui.Find<TextBox>(dialog, "_textBoxConfirm").Text = insecure;
                var status = dialog.Status;
                Ui.Find<TextBox>(dialog, "_textBoxNew").Text = password;
                Ui.Find<TextBox>(dialog, "_textBoxConfirm").Text = password;
                ((Button)dialog.AcceptButton).PerformClick();
                return status;
            }, dialog);
        }
    }
}
