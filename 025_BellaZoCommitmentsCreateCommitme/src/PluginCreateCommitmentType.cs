/*
 * Lets the user create a commitment type through a child form and saves it. Prepare fills the form
 * before it is shown: the available mandatory clients and commitment types, a default client and a
 * proposed type number. Process then reads the entered values, builds a new commitment type with
 * its data, and saves both through a cloned transaction repeater. OnDemand receives the new type
 * only when that run reports success.
 */
using BellaZo.Commitments.Interfaces;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes; // RequirementAttribute
using System.Collections;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Commitments.Lib;
using BellaZo.Commitments.CreateCommitmentType.Properties;

namespace BellaZo.Commitments.CreateCommitmentType
{
  public sealed class PluginCreateCommitmentType
    : PluginFunctionChildForm<
    BellaZo.Commitments.Interfaces.IPluginManagement, FormCreateCommitmentType>
  {
    public PluginCreateCommitmentType()
    {
      Caption = Resources.MenuCaption_1;
      AccessPath = "accounting/commitments/create_commitment_type";
      AccessCaption = Resources.AccessCaption_2;
      AccessDescription = Resources.AccessDescription_2;
      AccessPathBase = "accounting/commitments";
      AccessCaptionBase = Resources.AccessCaption_1;
      MenuPathBase = "/new";
      MenuCaptionBase = Resources.MenuCaption_0;
      MenuPath = "/new/10_create_1_commitment_type";
      HelpTopic = "371.html#c1633";
    }

    /// <summary>
    /// Process calls Clone on this value, so it must be set before any form is processed.
    /// </summary>
    [Requirement]
    public IPluginTransactionRepeater PluginTransactionRepeater
    { get; set; }

    protected override void Prepare(
      FormCreateCommitmentType form,
      ArrayList context
      )
    {
      var clients = PluginModelFacade
        .GetAvailable<IMandatoryClient>();
      form.Add(clients);
      // When no clients are available, FirstOrDefault leaves the form with a null mandatory
      // client.
      form.MandatoryClient = clients.OrderByNumber().FirstOrDefault();
      form.VisibleMandatoryClient = clients.AreMultiple();

      form.Add(PluginModelFacade.GetAvailable<ICommitmentType>());
      // The next number comes from a second GetAvailable call, separate from the list added just
      // above.
      form.CommitmentTypeNumber = PluginModelFacade
        .GetAvailable<ICommitmentType>().NextNumber();
    }

    protected override void Process(FormCreateCommitmentType form)
    {
      var number = form.CommitmentTypeNumber;
      var name = form.CommitmentTypeName;
      var description = form.CommitmentTypeDescription;
      var accountTypeCommitment = form.AccountTypeCommitment;
      var accountTypePosition = form.AccountTypePosition;
      var accountingSide = form.AccountingSide;

      var commitmentType = new CommitmentType();
      var data = new CommitmentTypeData(
        commitmentType, number, name, description, accountTypeCommitment,
        accountingSide, accountTypePosition
        );
      // Save runs as the delegate given to Start, and OnDemand runs only when Start returns true.
      if (PluginTransactionRepeater
        .Clone(Resources.SaveActionName)
        .Start(() => Save(commitmentType, data)))
        OnDemand(commitmentType);
    }

    private void Save(
      ICommitmentType commitmentType,
      ICommitmentTypeData data
      )
    {
      // The commitment type is saved before the data built around it.
      PluginModelFacade.Save<ICommitmentType>(commitmentType);
      PluginModelFacade.Save<ICommitmentTypeData>(data);
    }
  }
}
