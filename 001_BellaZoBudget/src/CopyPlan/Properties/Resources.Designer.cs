namespace BellaZo.Budget.CopyPlan.Properties
{


    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラス。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder
    // ファイルから自動生成されました。メンバーを追加または削除するには、.ResX ファイルを編集して、
    // /str オプションを指定して ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BellaZo.Budget.CopyPlan.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   「予算計画を複製」という形式の型指定されたローカライズされた文字列を検索します。
        /// </summary>
        internal static string AccessCaption
        {
            get
            {
                return ResourceManager.GetString("AccessCaption", resourceCulture);
            }
        }


        /// <summary>
        ///   現在の予算計画を複製します。 という形式の型指定されたローカライズされた文字列を検索します。
        /// </summary>
        internal static string AccessDescription
        {
            get
            {
                return ResourceManager.GetString("AccessDescription", resourceCulture);
            }
        }


        /// <summary>
        ///   「複製を作成」という形式の型指定されたローカライズされた文字列を検索します。
        /// </summary>
        internal static string ActionName
        {
            get
            {
                return ResourceManager.GetString("ActionName", resourceCulture);
            }
        }


        /// <summary>
        ///   「予算計画を複製...」という形式の型指定されたローカライズされた文字列を検索します。
        /// </summary>
        internal static string MenuCaption
        {
            get
            {
                return ResourceManager.GetString("MenuCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   「予算(&amp;P)」という形式の型指定されたローカライズされた文字列を検索します。
        /// </summary>
        internal static string MenuCaptionBase
        {
            get
            {
                return ResourceManager.GetString("MenuCaptionBase", resourceCulture);
            }
        }


        /// <summary>
        ///   Control+Shift+C という形式の型指定されたローカライズされた文字列を検索します。
        /// </summary>
        internal static string ShortcutKeys
        {
            get
            {
                return ResourceManager.GetString("ShortcutKeys", resourceCulture);
            }
        }


        /// <summary>
        ///   ローカライズされた &quot;名称を入力してください。&quot; に類似した型指定された文字列を検索します。
        /// </summary>
        internal static string StatusEnterName
        {
            get
            {
                return ResourceManager.GetString("StatusEnterName", resourceCulture);
            }
        }


        /// <summary>
        ///   「番号を入力してください。」という形式の型指定されたローカライズされた文字列を検索します。
        /// </summary>
        internal static string StatusEnterNumber
        {
            get
            {
                return ResourceManager.GetString("StatusEnterNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   「番号が競合しています。」という形式の型指定されたローカライズされた文字列を検索します。
        /// </summary>
        internal static string StatusNumberConflict
        {
            get
            {
                return ResourceManager.GetString("StatusNumberConflict", resourceCulture);
            }
        }


        /// <summary>
        ///   「作成準備ができました。」という形式の型指定されたローカライズされた文字列を検索します。
        /// </summary>
        internal static string StatusReady
        {
            get
            {
                return ResourceManager.GetString("StatusReady", resourceCulture);
            }
        }


        /// <summary>
        ///   「複製するテンプレートを選択してください。」 という形式の型指定されたローカライズされた文字列を検索します。
        /// </summary>
        internal static string StatusSelectTemplate
        {
            get
            {
                return ResourceManager.GetString("StatusSelectTemplate", resourceCulture);
            }
        }


        /// <summary>
        ///   ローカライズされた &quot;問題のため、複製の作成に失敗しました。
        ///{0}{0}状態を確認して、入力を改めてください。&quot; に類似した型指定された文字列を検索します。
        /// </summary>
        internal static string TextCreateCopyFailure
        {
            get
            {
                return ResourceManager.GetString("TextCreateCopyFailure", resourceCulture);
            }
        }
    }
}
