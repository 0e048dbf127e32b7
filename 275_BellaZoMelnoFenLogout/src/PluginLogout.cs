/*
 * Provides a logout command for the host menu. Init defines a system menu group, registers this
 * command under it and ties its enabled state to the current authenticated user. Call asks for
 * confirmation, then logs out, clears the main form's login info and starts the login command
 * again. The three Requirement properties must be set before Init or Call runs.
 */
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;


namespace BellaZo.MelnoFen.Logout
{
    /// <summary>
    /// 系统退出命令类。
    /// </summary>
    public sealed class PluginLogout : PluginFunction
    {
        /// <summary>
        /// 初始化 PluginLogout 类的新实例。
        /// </summary>
        public PluginLogout() : base()
        {
            Caption = Properties.Resources.Caption;
        }

        #region 属性

        /// <summary>
        /// 指示当前命令是否能够被执行。
        /// </summary>
        public override bool Enabled
        {
            get { return PluginAuth.Current != null; }
            // Enabled is computed from PluginAuth, so assigning it is rejected.
            protected set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// 插件验证功能接口。
        /// </summary>
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }
        /// <summary>
        /// 登录命令接口。
        /// </summary>
        [Requirement]
        public IPluginFunctionLogin PluginFunctionLogin { get; set; }
        /// <summary>
        /// 插件的菜单项。
        /// </summary>
        [Requirement]
        public IPluginMenu PluginMenu { get; set; }

        #endregion
        #region 方法

        /// <summary>
        /// 执行定制操作。
        /// </summary>
        public override void Call(ArrayList context)
        {
            // The current user is formatted into the message text, and the default button is No,
            // so pressing Enter cancels the logout.
            if (MessageBox.Show(
                    string.Format(Properties.Resources.MessageText, PluginAuth.Current),
                    Properties.Resources.MessageCaption,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2
                ) == DialogResult.Yes
            )
            {
                PluginAuth.Logout();
                // The login info on the main form is cleared after logout and before login is
                // prompted again.
                PluginMenu.SetMainFormInfo(new KeyValuePair<string, string>("info_login", string.Empty));
                PluginFunctionLogin.Login();
            }
        }

        /// <summary>
        /// 初始化功能。
        /// </summary>
        public override void Init()
        {
            PluginMenu.Define("/x_system", Properties.Resources.CaptionBase); // x开头是避免菜单排序在前方
            PluginMenu.Register("/x_system/1_logout", this);
            // Enabled has no stored value, so its change notification is raised whenever the
            // current user changes.
            PluginAuth.CurrentChanged += (a, b) => OnEnabledChanged();
        }

        #endregion
    }
}
