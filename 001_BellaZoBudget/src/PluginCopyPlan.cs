/*
 * Adds a plan-copy function for IPlan objects. The constructor fills the caption, access, menu,
 * shortcut and help settings. Prepare takes the first IPlan in the call context as the form's
 * template. Process passes the template, the entered number/name/description data and the
 * copy-limits flag to CreateCopy, and hands the result to OnDemand only when it is not null.
 * CreateCopy builds the copy with PlanDuplicator, then runs Save through a cloned transaction
 * repeater. When saving does not succeed, it shows a warning and returns null.
 */
using System;
using System.Collections;
using System.Linq;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.Budget
{
    namespace CopyPlan
    {
        /// <summary>表計画を複製するプラグイン機能を表す関数クラスです。</summary>
        [BellaZo.MelnoFen.Lib.Attributes.ContextFunction(typeof(BellaZo.Budget.Lib.IPlan),
            Category =ContextFunctionCategory.General, Shortcut = System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control)]
        public sealed class PluginCopyPlan : PluginFunctionChildForm<IPluginManagement, FormCopyPlan>
        {
            /// <summary>初期化を行うコンストラクタです。</summary>
            public PluginCopyPlan()
                 : base()
            {
                Caption = Properties.Resources.MenuCaption;

                AccessPathBase = @"accounting/budget";
                AccessPath = @"accounting/budget/create_plan";
                AccessCaption = Properties.Resources.AccessCaption;
                AccessDescription = Properties.Resources.AccessDescription;

                MenuPathBase = @"/tools";
                MenuCaptionBase = Properties.Resources.MenuCaptionBase;
                MenuPath = @"/tools/1plan";

                // The key is parsed from the resource text, so a localized resource can set a key
                // other than the Ctrl+Shift+C written in the attribute.
                ShortcutKeys = StringExtension.Parse<System.Windows.Forms.Keys>(Properties.Resources.ShortcutKeys);

                HelpTopic = "330.html#c2072";
            }

            /// <summary>トランザクション リピーター機能の取得または設定を行います。</summary>
            [Requirement]
            public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

            /// <summary>指定されたオブジェクトを使用して対象となるウィンドウの表示を準備します。</summary>
            /// <param name="form">画面内容を編集するオブジェクトです。</param>
            /// <param name="context">オブジェクトが参加している現在の処理状態を特定するデータです。一般的にはオブジェクト配列です。</param>
            protected override void Prepare(FormCopyPlan form, ArrayList context)
            {
                // When context is null or holds no IPlan, form.Template is left as it was; with
                // context {text, planA, planB}, planA becomes the template.
                if (context != null && (from o in context.OfType<IPlan>() select o).Any())
                {
                    form.Template = (from o in context.OfType<IPlan>() select o).First();
                }
            }

            /// <summary>関数の処理本体を実行します。</summary>
            /// <param name="form">画面内容を編集するオブジェクトです。</param>
            protected override void Process(FormCopyPlan form)
            {
                // A null copy means the save did not succeed and the warning has already been
                // shown, so OnDemand is skipped.
                var copy = this.CreateCopy(form.Template
                    , form.NumberNameDescriptionData, form.CopyLimits);
                if (copy != null)
                {
                    this.OnDemand(copy);
                }
            }

            /// <summary>対象のオブジェクトについて関数を実行できるかを判定します。</summary>
            /// <param name="plan">対象となるオブジェクトです。</param>
            /// <returns>関数を実行できる場合は true、できない場合は false。</returns>
            public bool CanExecute(IPlan plan)
            {
                // Only the deleted flag is checked; a null plan throws a NullReferenceException
                // here.
                return !plan.IsDeleted;
            }

            /// <summary>対象のオブジェクトについて関数を実行します。</summary>
            /// <param name="plan">対象となるオブジェクトです。</param>
            public void Execute(IPlan plan)
            {
                // The plan is wrapped in an ArrayList because Prepare reads the template from an
                // ArrayList context.
                this.Call(new ArrayList { plan });
            }

            #region Private Methods

            /// <summary>複製を作成します。</summary>
            /// <param name="template">テンプレートとなる表計画データです。</param>
            /// <param name="baseData">番号、名称、説明を持ったデータです。</param>
            /// <param name="copyLimits">制限も複製するかです。</param>
            private IPlan CreateCopy(IPlan template
                , INumberNameDescriptionObject baseData, bool copyLimits)
            {
                var  duplicator = new PlanDuplicator();
                var copy = duplicator.Copy(template, baseData, copyLimits);
                // MaxAttempts is set on the clone that Clone returns, under the ActionName
                // caption, not on the PluginTransactionRepeater property.
                var repeater = PluginTransactionRepeater.Clone(Properties.Resources.ActionName);
                repeater.MaxAttempts = 3; // 試行回数を確定する

                // The whole Save sequence is inside the lambda, so the repeater decides how it is
                // run and retried. The returned flag chooses between returning the copy and the
                // warning path.
                var saved = repeater.Start(() => { Save(copy); });
                if (saved)
                {
                    return copy;
                }
                // Each {0} in the message is replaced by NewLine, so "{0}{0}" becomes a blank line
                // between the two sentences.
                System.Windows.Forms.MessageBox.Show(
                    string.Format(Properties.Resources.TextCreateCopyFailure, System.Environment.NewLine),
                    this.Caption, System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
                return null;
            }
            /// <summary>データベースに保存します。</summary>
            private void Save(IPlan plan)
            {
                // The plan is saved first, then its GetLast() data, then each dependent collection
                // only when it has items, so empty collections never reach PluginModelFacade.Save.
                this.PluginModelFacade.Save(plan);
                this.PluginModelFacade.Save(plan.GetLast());
                if (plan.GetAvailablePeriods().Any())
                {
                    this.PluginModelFacade.Save(plan.GetAvailablePeriods().ToArray());
                }
                if (plan.GetAvailableGroups().Any())
                {
                    this.PluginModelFacade.Save(plan.GetAvailableGroups().ToArray());
                }
                if (plan.GetAvailableFilters().Any())
                {
                    this.PluginModelFacade.Save(plan.GetAvailableFilters().ToArray());
                }
                if (plan.GetAvailableRows().Any())
                {
                    // Rows and positions are saved as two batches: the objects themselves, then
                    // the GetLast() data of each one.
                    this.PluginModelFacade.Save(plan.GetAvailableRows().ToArray());
                    this.PluginModelFacade.Save(plan.GetAvailableRows().Select(r => r.GetLast()).ToArray<IRowData>());
                }
                if (plan.GetAvailablePositions().Any())
                {
                    this.PluginModelFacade.Save(plan.GetAvailablePositions().ToArray());
                    this.PluginModelFacade.Save(plan.GetAvailablePositions().Select(p => p.GetLast()).ToArray<IPositionData>());
                }
                // SelectMany flattens the links of all positions; positions with 2 and 0 links
                // give 2 links. The query is deferred, so Any and ToArray each enumerate it.
                var links = plan.GetAvailablePositions().SelectMany(p => p.GetAvailableLinks().ToArray());
                if (links.Any())
                {
                    PluginModelFacade.Save(links.ToArray());
                }
                if (plan.GetCurrentLimits().Any())
                {
                    PluginModelFacade.Save(plan.GetCurrentLimits().ToArray());
                }
            }

            #endregion
        }

    }

}
