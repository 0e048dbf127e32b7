/*
 * Lets a manager set which report users may see which report groups of a plan, and adds two user
 * context actions that grant or withdraw every available group of the user's plan at once.
 * PrepareControl loads the report users (non-admins with budget-report access) into the control,
 * and FillControl pushes the current plan into it. Save reads the control's pending assignments in
 * either its group-to-users or its user-to-groups view. It compares them with the stored
 * restrictions to build an add set and a delete set, then writes both in one transaction. After
 * each write the view is rebuilt with the earlier selection restored, and the DemandSave handler,
 * attached in PrepareControl and detached in UnPrepareControl, offers to save before the view
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using BellaZo.Budget.Lib;
using MelnoFen.Kernel.Attributes;
using System.Windows.Forms;
using System.Transactions;

namespace BellaZo.Budget.EditGroupReportUserRestrictions
{
	/// <summary>
	/// CanExecute and Execute refer by string to the public methods below, so those names must stay
	/// in step with them.
	/// </summary>
	[ContextFunction(
		typeof(UserWrapper),
		Resources = typeof(Properties.Resources),
		Caption = "CaptionContextFunctionRevokeAllGroupsForUser",
		Category = ContextFunctionCategory.Management,
		CanExecute = "CanExecuteRevokeAllGroups",
		Execute = "ExecuteRevokeAllGroups",
		Rank = "z1"
		)]
	[ContextFunction(
		typeof(UserWrapper),
		Resources = typeof(Properties.Resources),
		Caption = "CaptionContextFunctionAssignAllGroupsToUser",
		Category = ContextFunctionCategory.Management,
		CanExecute = "CanExecuteAssignAllGroups",
		Execute = "ExecuteAssignAllGroups",
		Rank = "z1"
		)]
	public sealed class PluginEditGroupReportUserRestrictions : TemplatePluginControlContext<IPlan, ControlGroupReportUserRestrictions>, BellaZo.Budget.Lib.IPluginControl
	{
		public PluginEditGroupReportUserRestrictions()
			: base()
		{
			Caption = Properties.Resources.Caption;
			Rank = 5;
			HelpTopic = "670.html#c3179";
		}
		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }
		public bool CanExecuteAssignAllGroups(UserWrapper userWrapper)
		{
			// Both actions read the plan's groups or restrictions, so they are offered only when
			// the wrapper carries a plan.
			return userWrapper.Plan != null;
		}
		public bool CanExecuteRevokeAllGroups(UserWrapper userWrapper)
		{
			return userWrapper.Plan != null;
		}	
		public void ExecuteAssignAllGroups(UserWrapper userWrapper)
		{
			if (MessageBox.Show(
					GetQuestionTextAssignAllGroups(userWrapper),
					Properties.Resources.Caption,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				AssignAllGroupsToUser(userWrapper);
				RenewView(userWrapper);
			}
		}
		public void ExecuteRevokeAllGroups(UserWrapper userWrapper)
		{
			// Button2 makes No the default answer for the removal of every group.
			if (MessageBox.Show(
				GetQuestionTextRevokeAllGroups(userWrapper),
				Properties.Resources.Caption,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				RevokeAllGroupsForUser(userWrapper);
				RenewView(userWrapper);
			}
		}
		protected override void DefineAccess()
		{
			DefineAccess(
				"accounting/budget/edit_report_user_restrictions",
				Properties.Resources.AccessCaption,
				Properties.Resources.AccessDescription);
		}
		protected override void FillControl()
		{
			// Clearing first ensures nothing from a previous plan remains; with no current plan
			// the control stays empty.
			BaseControl.Clear();

			if(Current != null)
				BaseControl.Set(Current);
		}
		protected override bool Handle(IPlan plan)
		{
			// A plan is handled only if the user holds the edit right and the plan has at least
			// one available group.
			return Access("accounting/budget/edit_report_user_restrictions")
				&& plan.GetAvailableGroups().Any();
		}
		protected override bool IsModified()
		{
			return BaseControl.IsModified;
		}
		protected override bool IsSavable()
		{
			return Current != null && IsModified();
		}
		protected override void PrepareControl()
		{
			BaseControl.Add(GetUsers().ToArray());
			BaseControl.DemandSave += new EventHandler(BaseControl_DemandSave);
		}
		protected override void Save()
		{
			// The group-to-users path filters PluginModelFacade.GetAvailable, so restrictions must
			// be loaded before Process runs.
			PluginModelFacade.Load<IPlanReportUserRestriction>();

			if (BaseControl.IsViewGroupToUsers)
				Process(BaseControl.GetUserRestrictionToProcessViewGroupToUsers.ToArray());
			else
				Process(BaseControl.GetUserRestrictionToProcessViewUserToGroups.ToArray());

			// The selected plan, user and group are read as arguments before RenewView clears the
			// control, so the selection survives the rebuild.
			RenewView(BaseControl, BaseControl.SelectedPlan, BaseControl.SelectedUser, BaseControl.SelectedGroup);
		}
		protected override void UnPrepareControl()
		{
			BaseControl.DemandSave -= new EventHandler(BaseControl_DemandSave);
		}
		private void AssignAllGroupsToUser(UserWrapper userWrapper)
		{
			// Materialising once keeps Any and Save from running the lazy query twice.
			var restrictions = GetMissingGroupsToAdd(userWrapper).ToArray();

			if (restrictions.Any())
				PluginModelFacade.Save(restrictions);
		}
		private void BaseControl_DemandSave(object sender, EventArgs e)
		{
			if (MessageBox.Show(
					Properties.Resources.QuestionTextSaveChangesBeforeChangeView,
					Properties.Resources.Caption,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				// FillControl reloads the control from Current after the write.
				Save();
				FillControl();
			}
		}
		private IEnumerable<IPlanReportUserRestriction> GetMissingGroupsToAdd(UserWrapper userWrapper)
		{
			// Groups the user already has access to are skipped; e.g. with groups A, B, C and
			// access to B, new restrictions are built for A and C.
			return userWrapper
				.Plan
				.GetAvailableGroups()
				.WhereNot(gr => {return gr.AccessGranted(userWrapper);})
				.Select(group => new PlanReportUserRestriction(group, userWrapper));
		}
		private string GetQuestionTextAssignAllGroups(UserWrapper userWrapper)
		{
			return string.Format(
				Properties.Resources.QuestionTextAssignAllGroupsToUser,
				userWrapper.Name,
				userWrapper.Plan);
		}
		private string GetQuestionTextRevokeAllGroups(UserWrapper userWrapper)
		{
			return string.Format(
				Properties.Resources.QuestionTextRevokeAllGroupsForUser,
				userWrapper.Name,
				userWrapper.Plan);
		}
		private IEnumerable<IPlanReportUserRestriction> GetRestrictionsToRevoke(UserWrapper userWrapper)
		{
			// Restrictions are loaded first, then matched by plan reference and by user Id rather
			// than by user object.
			PluginModelFacade.Load<IPlanReportUserRestriction>();

			var plan = userWrapper.Plan;

			return PluginModelFacade
				.GetAvailable<IPlanReportUserRestriction>()
				.Where(r => {return r.Plan == plan && r.User.Id == userWrapper.Id;});
		}
		private IEnumerable<IPlanReportUserRestriction> GetToAdd(
			KeyValuePair<Group, List<UserWrapper>>[] toProcess)
		{
			return toProcess
				.SelectMany(GetToAdd);
		}
		private IEnumerable<IPlanReportUserRestriction> GetToAdd(
			KeyValuePair<UserWrapper, List<Group>>[] toProcess)
		{
			return toProcess
				.SelectMany(GetToAdd);
		}
		private IEnumerable<IPlanReportUserRestriction> GetToAdd(KeyValuePair<UserWrapper, List<Group>> assignment)
		{
			// Existing restrictions of this user in the current plan; only requested groups
			// without one become new restrictions, e.g. existing {A} and requested {A, B} adds B.
			var existings = Current
					.GetAvailableUserRestrictions()
					.Where(r => { return r.User.Id == assignment.Key.Id; })
					.OfType<IPlanReportUserRestriction>()
					.ToArray();

			return assignment.Value
					.Where(gr => { return existings.None(r => { return r.Group == gr; }); })
					.Select(gr => new PlanReportUserRestriction(gr, assignment.Key));
		}

		private IEnumerable<IPlanReportUserRestriction> GetToAdd(KeyValuePair<Group, List<UserWrapper>> assignment)
		{
			// All loaded restrictions for this group are taken; GetUnrestrictedUsers keeps the
			// requested users none of them matches.
			var restrictions = PluginModelFacade
				.GetAvailable<IPlanReportUserRestriction>()
				.Where(r => {return r.Group == assignment.Key;})
				.ToArray();

			foreach (var wr in GetUnrestrictedUsers(assignment, restrictions))
				yield return new PlanReportUserRestriction(assignment.Key, wr);
		}
		private IEnumerable<UserWrapper> GetUnrestrictedUsers(
			KeyValuePair<Group, List<UserWrapper>> assignment,
			IPlanReportUserRestriction[] restrictions)
		{
			return assignment
				.Value
				.Where(wr => { return restrictions.None(r => { return r.Match(assignment.Key, wr); }); });
		}


		private IEnumerable<IPlanReportUserRestriction> GetToDelete(
			IEnumerable<KeyValuePair<Group, List<UserWrapper>>> toProcess)
		{
			return toProcess
				.SelectMany(GetToDelete);
		}

		private IEnumerable<IPlanReportUserRestriction> GetToDelete(
			IEnumerable<KeyValuePair<UserWrapper, List<Group>>> toProcess)
		{
			return toProcess
				.SelectMany(GetToDelete);
		}

		private IEnumerable<IPlanReportUserRestriction> GetToDelete(
			KeyValuePair<UserWrapper, List<Group>> assignment)
		{
			// Restrictions of this user whose group is no longer requested are deleted, e.g.
			// existing {A, B} and requested {A} deletes B; the last OfType keeps only
			// PlanReportUserRestriction instances.
			return Current
					.GetAvailableUserRestrictions()
					.Where(r => { return r.User.Id == assignment.Key.Id; })
					.OfType<IPlanReportUserRestriction>()
					.ToArray()
					.Where(r => { return assignment.Value.None(gr => { return gr == r.Group; }); })
					.OfType<PlanReportUserRestriction>();
		}

		private IEnumerable<IPlanReportUserRestriction> GetToDelete(
			KeyValuePair<Group, List<UserWrapper>> assignment)
		{
			var restrictions = PluginModelFacade
					.GetAvailable<IPlanReportUserRestriction>()
					.Where(r => { return r.Group == assignment.Key; })
					.ToArray();

			// Users currently granted the group but absent from the requested list lose every
			// restriction they hold on it.
			foreach (var user in assignment.Key.GetUsersAccessGranted().Where(usr => { return assignment.Value.None(wr => { return wr.Match(usr); }); }))
			{
				foreach (var restriction in restrictions.Where(r => { return r.User.Id == user.Id; }))
					yield return restriction as PlanReportUserRestriction;
			}
		}
		private IEnumerable<User> GetUsers()
		{
			// Only users passing IsReportUser are offered in the control.
			return PluginModelFacade
				.GetAvailable<User>()
				.Where(IsReportUser);
		}
		private void Process(KeyValuePair<Group, List<UserWrapper>>[] toProcess)
		{
			// Distinct removes any restriction produced more than once before it is passed to
			// Delete.
			Save(
				GetToAdd(toProcess).ToArray(),
				GetToDelete(toProcess).Distinct().ToArray()
				);
		}
		private void Process(KeyValuePair<UserWrapper, List<Group>>[] toProcess)
		{
			Save(
				GetToAdd(toProcess).ToArray(),
				GetToDelete(toProcess).Distinct().ToArray()
				);
		}

		private static void RenewView(ControlGroupReportUserRestrictions baseControl, IPlan selectedPlan, UserWrapper selectedUser, Group selectedGroup)
		{
			// Clear and Set rebuild the control for the plan; only the selection that belongs to
			// the active view mode is restored.
			baseControl.Clear();
			baseControl.Set(selectedPlan);

			if (baseControl.IsViewGroupToUsers)
				baseControl.SelectedGroup = selectedGroup;
			else
				baseControl.SelectedUser = selectedUser;
		}
		private static void RenewView(UserWrapper user)
		{
			// The wrapper supplies its own control, plan and group, so a context action refreshes
			// the same view it came from.
			RenewView(user.BaseControl, user.Plan, user, user.Group);
		}
		private void RevokeAllGroupsForUser(UserWrapper userWrapper)
		{
			var restrictions = GetRestrictionsToRevoke(userWrapper).ToArray();

			if (restrictions.Any())
				PluginModelFacade.Delete(restrictions);
		}
		private void Save(IPlanReportUserRestriction[] toAdd, IPlanReportUserRestriction[] toDelete)
		{
			// With nothing to add or delete, no transaction is opened.
			if (toAdd.None() && toDelete.None())
				return;

			// Adds and deletes share one TransactionScope; if an exception skips Complete,
			// disposal rolls both back.
			using (var scope = new TransactionScope())
			{
				if (toAdd.Any())
					PluginModelFacade.Save(toAdd);

				if (toDelete.Any())
					PluginModelFacade.Delete(toDelete);

				scope.Complete();
			}
		}
		private bool IsReportUser(User user)
		{
			// Administrators are excluded even when they hold the budget-report right.
			return PluginAuth.Access(user, "accounting/budget-report", false) && !user.IsAdmin;
		}
	}
}
