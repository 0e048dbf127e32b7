/*
 * Asks the user for server and account details, creates the database through the required creation
 * plugin, and returns the connection info for the new database. CreateDatabase seeds a view model
 * from saved settings and shows it in a modal form. On OK it hands the view model to
 * CreateDatabaseWithProgressDialog, which shows a progress window placed by AdjustForm and relays
 * the creation plugin's progress events to it. Both required plugin properties must be set before
 * CreateDatabase runs.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.MelnoFen.CreateDatabase
{
    public sealed class PluginCreateDatabase : Plugin, IPluginCreateDatabase
    {
        #region プロパティ

        /// <summary>
        /// 必須プラグイン：データベース作成プラグイン。
        /// </summary>
        [Requirement]
        public IPluginDatabaseCreation PluginDatabaseCreation { get; set; }

        /// <summary>
        /// 必須プラグイン：MDI プラグイン。
        /// </summary>
        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        #endregion プロパティ

        #region パブリック メソッド

        /// <summary>
        /// データベースを作成する。
        /// </summary>
        /// <returns>成功するとデータベースの接続情報。</returns>
        public DatabaseConnectionInfo CreateDatabase()
        {
            var viewModel = new ViewModelCreateDatabase(new DatabaseCreationValueValidator())
            {
                Server = Properties.Settings.Default.Server,
                Port = Properties.Settings.Default.Port,
                CreationUser = Properties.Settings.Default.CreationUser
            };

            var formCreateDatabase = new FormCreateDatabase
            {
                ViewModel = viewModel
            };

            // A cancelled dialog returns null without touching the saved settings.
            if (formCreateDatabase.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    var result = CreateDatabaseWithProgressDialog(viewModel);
                    // Settings are saved only after a successful creation, so a failed or rejected
                    // attempt leaves the previous server, port and creation user in place.
                    if (result != null)
                    {
                        Properties.Settings.Default.Server = viewModel.Server;
                        Properties.Settings.Default.Port = viewModel.Port;
                        Properties.Settings.Default.CreationUser = viewModel.CreationUser;
                        Properties.Settings.Default.Save();
                    }
                    return result;
                }
                catch (Exception ex)
                {
                    // The exception is traced and rethrown unchanged, and the settings are not
                    // saved.
                    Trace.WriteLine(ex);
                    throw;
                }
            }

            return null;
        }

        #endregion パブリック メソッド

        #region プライベート メソッド

        private void AdjustForm(DialogProgress formProgress)
        {
            // The progress window lines up under the first form owned by the MDI parent, leaving a
            // 12 pixel gap. For an owner with Top 100 and Height 300, the progress window gets Top
            // 412. With no owned form it keeps the position Show gave it.
            var formOwner = PluginMdi.MdiParent.OwnedForms.FirstOrDefault();
            if (formOwner != null)
            {
                formProgress.Left = formOwner.Left;
                formProgress.Width = formOwner.Width;
                formProgress.Top = formOwner.Top + formOwner.Height + 12;
            }
        }

        private static DatabaseConnectionInfo CreateDatabaseConnectionInfo(ViewModelCreateDatabase viewModel)
        {
            // This info carries the creation user's credentials, which the creation plugin uses to
            // connect and create the database.
            return new DatabaseConnectionInfo
            (
                viewModel.Name,
                viewModel.Database,
                viewModel.Server,
                (ushort)viewModel.Port,
                viewModel.CreationUser,
                viewModel.CreationPassword
            );
        }

        private DatabaseConnectionInfo CreateDatabaseWithProgressDialog(ViewModelCreateDatabase viewModel)
        {
            // 接続情報を取得。
            var dbci = CreateDatabaseConnectionInfo(viewModel);

            // プログレスバーを作成。
            var formProgress = new Lib.DialogProgress(false)
            {
                Text = Properties.Resources.Caption
            };
            // AdjustForm runs after Show so the position set by Show is overridden. Refresh paints
            // the window now because the creation call below runs synchronously on this thread.
            formProgress.Show(PluginMdi.MdiParent);
            AdjustForm(formProgress);
            formProgress.Refresh();

            // The handler is kept in a variable so the same delegate can be removed in the finally
            // block.
            EventHandler<ProgressEventArgs> onProgress = (sender, e) =>
            {
                formProgress.SetProgress(e.Progress, e.ProgressMax, Properties.Resources.StatusProgress);
            };
            PluginDatabaseCreation.CreationProgress += onProgress;

            bool result;
            try
            {
                // データベースを作成。
                result = PluginDatabaseCreation.CreateDatabase(dbci, viewModel.DatabaseUser, viewModel.DatabasePassword);
            }
            finally
            {
                // The handler is unhooked so later creations do not update a closed window, even
                // if CreateDatabase throws.
                PluginDatabaseCreation.CreationProgress -= onProgress;

                // プログレスバーを閉じる。
                formProgress.Close();
            }

            // A false result from the creation plugin leads to null, just like a cancelled dialog.
            if (result)
            {
                // The returned info carries the new database user's name and password instead of
                // the creation user's, so callers connect with that account.
                var dbciResult = dbci.Clone();
                dbciResult.UserName = viewModel.DatabaseUser;
                dbciResult.Password = viewModel.DatabasePassword;
                return dbciResult;
            }

            return null;
        }

        #endregion プライベート メソッド
    }
}
