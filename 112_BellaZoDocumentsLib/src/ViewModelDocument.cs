/*
 * Presents a DocumentInfo for editing: Init copies a stored snapshot into observable properties,
 * the user edits them, and Create builds a new DocumentInfo from the current values. Every
 * property change recomputes IsModified by comparing Create's result with the snapshot, and
 * IsSavable from that. Fix makes the current values the new snapshot, while Reset and
 * UpdateDocumentInfo reload the properties from a snapshot and drop edits. Some members read the
 * snapshot directly rather than the edited state.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Documents.Lib
{
  public sealed class ViewModelDocument : ViewModelChild
  {
    /// <summary>
    /// Rejects a null document before storing it, since Init and every later comparison read
    /// _original.
    /// </summary>
    public ViewModelDocument(DocumentInfo document)
    {
      Condition.ArgumentIsNotNull(document, "document");

      _original = document;

      Init();
    }

    /// <summary>
    /// Replaces the snapshot and reloads every copied property, discarding any unsaved edits.
    /// </summary>
    public void UpdateDocumentInfo(DocumentInfo documentInfo)
    {
      Condition.ArgumentIsNotNull(documentInfo, "documentInfo");

      _original = documentInfo;

      Init();
    }

    public DateTime? AccountingCircleLinkTimeCreation
    {
      get { return Get(() => AccountingCircleLinkTimeCreation); }
      set { Set(value, () => AccountingCircleLinkTimeCreation); }
    }

    public string AccountingCircleLinkUserCreation
    {
      get { return Get(() => AccountingCircleLinkUserCreation); }
      set { Set(value, () => AccountingCircleLinkUserCreation); }
    }

    public DateTime? AccountingCircleTimeCreation
    {
      get { return Get(() => AccountingCircleTimeCreation); }

      private set { Set(value, () => AccountingCircleTimeCreation); }
    }

    public string AccountingCircleUserCreation
    {
      get { return Get(() => AccountingCircleUserCreation); }

      private set { Set(value, () => AccountingCircleUserCreation); }
    }

    public DateTime? AccountingDate
    {
      get { return Get(() => AccountingDate); }
      set { Set(value, () => AccountingDate); }
    }

    public string AccountingText
    {
      get { return Get(() => AccountingText); }
      set { Set(value, () => AccountingText); }
    }

    public string AccountingHint
    {
      get { return Get(() => AccountingHint); }
      set { Set(value, () => AccountingHint); }
    }

    /// <summary>
    /// Read straight from the snapshot, so it has no setter and cannot be edited here.
    /// </summary>
    public string[] AdditionalAccountReferences
    {
      get { return _original.AdditionalAccountReferences; }
    }

    /// <summary>
    /// Kept as culture-formatted currency text for editing; Create parses it back to a decimal.
    /// </summary>
    public string AmountGross
    {
      get { return Get(() => AmountGross); }
      set { Set(value, () => AmountGross); }
    }

    public string DelivererName
    {
      get { return Get(() => DelivererName); }
      set { Set(value, () => DelivererName); }
    }

    public string DelivererNumber
    {
      get { return Get(() => DelivererNumber); }
      set { Set(value, () => DelivererNumber); }
    }

    public string[] CostCenterNumbers
    {
      get { return Get(() => CostCenterNumbers); }
      set { Set(value, () => CostCenterNumbers); }
    }

    public DateTime? DocumentDate
    {
      get { return Get(() => DocumentDate); }
      set { Set(value, () => DocumentDate); }
    }

    public string DocumentNumber
    {
      get { return Get(() => DocumentNumber); }
      set { Set(value, () => DocumentNumber); }
    }

    public string OrderNumber
    {
      get { return Get(() => OrderNumber); }
      set { Set(value, () => OrderNumber); }
    }

    public int Folder
    {
      get { return Get(() => Folder); }
      set { Set(value, () => Folder); }
    }

    public string Hash
    {
      get { return Get(() => Hash); }

      private set { Set(value, () => Hash); }
    }

    public int? IdExternalDms
    {
      get { return _original.IdExternalDms; }
    }

    public bool IsFromExternalDms
    {
      get { return _original.IdExternalDms != null; }
    }

    /// <summary>
    /// Checks the snapshot's Id, not the Id property, so its value changes only when _original is
    /// replaced.
    /// </summary>
    public bool IsFromExternalDmsNotTransferred
    {
      get { return _original.Id <= 0; }
    }

    public bool IsModified
    {
      get { return Get(() => IsModified); }

      private set { Set(value, () => IsModified); }
    }

    public bool IsSavable
    {
      get { return Get(() => IsSavable); }

      private set { Set(value, () => IsSavable); }
    }

    public bool IsTransferMetaDataFromExternalDmsCompleted
    {
      get { return _original.IsTransferMetaDataFromExternalDmsCompleted(); }
    }

    public int Size
    {
      get { return Get(() => Size); }

      private set { Set(value, () => Size); }
    }

    public bool CanDelete()
    {
      return _original.IsDeletable;
    }

    public bool CanEdit()
    {
      return _original.IsEditable;
    }

    /// <summary>
    /// Builds a fresh DocumentInfo from the edited properties and turns null strings and arrays
    /// into empty ones. The four accounting-circle values come from the snapshot, so the writable
    /// link properties here do not reach the result.
    /// </summary>
    public DocumentInfo Create()
    {
      decimal amountGross;

      // Parses with the same culture Init formats with, so in en-US the text $12.50 yields 12.50;
      // text that fails to parse becomes zero.
      if (!decimal.TryParse(AmountGross, NumberStyles.Currency, CultureInfo.CurrentUICulture.NumberFormat, out amountGross))
      {
        amountGross = 0.00M;
      }

      DocumentInfo documentInfo = new DocumentInfo();

      documentInfo.Id = Id;
      documentInfo.IdExternalDms = IdExternalDms;
      documentInfo.Folder = Folder;
      documentInfo.Name = Name;
      documentInfo.Hash = Hash;
      documentInfo.Size = Size;
      documentInfo.AccountingDate = AccountingDate;
      documentInfo.DocumentDate = DocumentDate;
      documentInfo.DocumentNumber = DocumentNumber ?? string.Empty;
      documentInfo.OrderNumber = OrderNumber ?? string.Empty;
      documentInfo.AmountGross = amountGross;
      documentInfo.AccountingText = AccountingText ?? string.Empty;
      documentInfo.AccountingHint = AccountingHint ?? string.Empty;
      documentInfo.DelivererNumber = DelivererNumber ?? string.Empty;
      documentInfo.DelivererName = DelivererName ?? string.Empty;
      documentInfo.CostCenterNumbers = CostCenterNumbers ?? new string[] { };
      documentInfo.AdditionalAccountReferences = AdditionalAccountReferences ?? new string[] { };
      documentInfo.TimeCreation = TimeCreation;
      documentInfo.UserCreation = UserCreation;
      documentInfo.AccountingCircleTimeCreation = _original.AccountingCircleTimeCreation;
      documentInfo.AccountingCircleUserCreation = _original.AccountingCircleUserCreation ?? string.Empty;
      documentInfo.AccountingCircleLinkTimeCreation = _original.AccountingCircleLinkTimeCreation;
      documentInfo.AccountingCircleLinkUserCreation = _original.AccountingCircleLinkUserCreation;

      return documentInfo;
    }

    /// <summary>
    /// Commits the edits: the built copy becomes the snapshot and both flags are recomputed against
    /// it.
    /// </summary>
    public void Fix()
    {
      _original = Create();

      UpdateIsModified();
      UpdateIsSavable();
    }

    public void Reset()
    {
      Init();
    }

    /// <summary>
    /// Writes the folder to both the snapshot and the property, so a move alone does not count as a
    /// modification.
    /// </summary>
    public void SetFolder(Folder folder)
    {
      _original.Folder = folder.Id;
      Folder = folder.Id;
    }

    /// <summary>
    /// Besides the base notification, keeps the derived flags in step with each change.
    /// </summary>
    protected override void OnPropertyChanged(string propertyName)
    {
      base.OnPropertyChanged(propertyName);

      if (propertyName == "AccountingDate")
      {
        // A new accounting date fills an empty document date but never overwrites one already set.
        if (DocumentDate == null)
        {
          DocumentDate = AccountingDate;
        }
      }

      UpdateIsModified();
      UpdateIsSavable();
    }

    /// <summary>
    /// Copies the snapshot into the properties. DocumentDate is assigned after AccountingDate so
    /// that the snapshot's document date replaces any value OnPropertyChanged may have copied in.
    /// Null accounting-circle user names become empty strings.
    /// </summary>
    private void Init()
    {
      Id = _original.Id;
      Folder = _original.Folder;
      Name = _original.Name;
      Hash = _original.Hash;
      Size = _original.Size;
      AccountingDate = _original.AccountingDate;
      DocumentDate = _original.DocumentDate;
      DocumentNumber = _original.DocumentNumber;
      OrderNumber = _original.OrderNumber;
      // Formats as currency in the current UI culture; for example, 12.5 shows as $12.50 in en-US.
      AmountGross = _original.AmountGross.ToString("C", CultureInfo.CurrentUICulture);
      AccountingText = _original.AccountingText;
      AccountingHint = _original.AccountingHint;
      DelivererName = _original.DelivererName;
      DelivererNumber = _original.DelivererNumber;
      CostCenterNumbers = _original.CostCenterNumbers;
      UserCreation = _original.UserCreation;
      TimeCreation = _original.TimeCreation;
      AccountingCircleLinkUserCreation = _original.AccountingCircleLinkUserCreation ?? string.Empty;
      AccountingCircleLinkTimeCreation = _original.AccountingCircleLinkTimeCreation;
      AccountingCircleUserCreation = _original.AccountingCircleUserCreation ?? string.Empty;
      AccountingCircleTimeCreation = _original.AccountingCircleTimeCreation;
    }

    private void UpdateIsModified()
    {
      // The null check skips the comparison while no snapshot is set. Otherwise, any difference
      // Equals finds between the snapshot and a freshly built copy marks the view model as
      // modified.
      IsModified = _original != null && !_original.Equals(Create());
    }

    private void UpdateIsSavable()
    {
      // Savable only when modified, the name is not blank, and the name already equals what
      // Util.ToValidFileName returns for it.
      IsSavable = IsModified && !string.IsNullOrWhiteSpace(Name) && Util.ToValidFileName(Name) == Name;
    }

    /// <summary>
    /// The last loaded or committed DocumentInfo, which is the baseline for IsModified, for Reset
    /// and for the read-only pass-through properties.
    /// </summary>
    private DocumentInfo _original;
  }
}
