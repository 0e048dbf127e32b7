using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.BookLib
{
    /// <summary>
    /// Das <see cref="BookingStructureManipulationResult"/> ist
    /// das Ergebnis jedes Verbuchungsvorgangs. Es zeigt an wie das
    /// Verbuchungsmodell intern manipuliert worden ist: Welche
    /// Buchungsbereiche (<see cref="Root"/>) sind angelegt,
    /// verschoben oder gelöscht worden? Welche Buchungsteile
    /// (<see cref="Branch"/>) sind angelegt,
    /// verschoben oder gelöscht worden? Welche Buchungszeilen
    /// (<see cref="Leaf"/>) sind angelegt, geändert,
    /// verschoben oder gelöscht worden?<br />
    /// <br />
    /// Außerdem ist angezeigt welche Objekte des Datenmodells
    /// (unabhängig vom Verbuchungsmodell) zu speichern und
    /// welche Objekte nicht mehr benötigte und daher zu löschen sind.<br />
    /// </summary>
    /// <remarks>
    /// Zusätzlich ist ersichtlich ob
    /// - die nachgelagerte Prüfung fehlgeschlagen ist oder
    /// - der Benutzer den Vorgang im Nachhinein abgebrochen hat oder
    /// - der Verbuchungsvorgang erfolgreich verlaufen ist.
    /// </remarks>
    public sealed class BookingStructureManipulationResult
    {
        private readonly List<Branch> _createdBranches = new List<Branch>();

        /// <summary>
        /// Das ist eine Liste der <see cref="Branch"/>-Objekte
        /// die angelegt wurden.<br />
        /// <br />
        /// Enthalten sind auch die <see cref="Branch"/>-Objekte
        /// die sich über eine <see cref="Root"/> indirekt
        /// auflisten lassen.
        /// </summary>
        public IEnumerable<Branch> GetBranchesToCreate()
        {
            // An object listed as both created and removed cancels out and appears here as
            // nothing. Distinct guards against entries merged in through operator +.
            return _createdBranches
                        .Where(b => !_removedBranches.Contains(b))
                        .Distinct();
        }

        /// <summary>
        /// Das ist eine Liste der <see cref="Branch"/>-Objekte
        /// die nur verschoben worden sind.<br />
        /// <br />
        /// Nicht enthalten sind die verschobenen <see cref="Branch"/>-Objekte
        /// die auch angelegt oder gelöscht worden sind.
        /// </summary>
        public IEnumerable<Branch> GetBranchesToMove()
        {
            // Moves of branches that are also created or removed are dropped, because the create
            // or delete already covers their new position.
            return _movedBranches
                        .Where(b => !_removedBranches.Contains(b)
                                 && !_createdBranches.Contains(b))
                        .Distinct();
        }

        /// <summary>
        /// Das ist eine Liste der <see cref="Branch"/>-Objekte
        /// die gelöscht wurden.<br />
        /// <br />
        /// Enthalten sind auch die <see cref="Branch"/>-Objekte
        /// die sich über eine <see cref="Root"/> indirekt
        /// auflisten lassen.
        /// </summary>
        public IEnumerable<Branch> GetBranchesToRemove()
        {
            return _removedBranches
                        .Where(b => !_createdBranches.Contains(b))
                        .Distinct();
        }

        private readonly List<Leaf> _createdLeaves = new List<Leaf>();

        /// <summary>
        /// Das ist eine Liste der <see cref="Leaf"/>-Objekte
        /// die angelegt wurden.<br />
        /// <br />
        /// Enthalten sind auch die <see cref="Leaf"/>-Objekte
        /// die sich über eine <see cref="Branch"/> und
        /// einen <see cref="Root"/> indirekt auflisten lassen. 
        /// </summary>
        public IEnumerable<Leaf> GetLeavesToCreate()
        {
            return _createdLeaves
                        .Where(l => !_removedLeaves.Contains(l))
                        .Distinct();
        }

        /// <summary>
        /// Das ist eine Liste der <see cref="Leaf"/>-Objekte
        /// die verschoben worden sind.<br />
        /// <br />
        /// Nicht enthalten sind die verschobenen <see cref="Leaf"/>-Objekte
        /// die auch gelöscht worden sind.
        /// </summary>
        public IEnumerable<Leaf> GetLeavesToMove()
        {
            // Unlike branches, a leaf that was both created and moved is still reported here. Only
            // removed leaves are filtered out.
            return _movedLeaves
                        .Where(b => !_removedLeaves.Contains(b))
                        .Distinct();
        }

        /// <summary>
        /// Das ist eine Liste der <see cref="Leaf"/>-Objekte
        /// die gelöscht wurden.
        /// </summary>
        public IEnumerable<Leaf> GetLeavesToRemove()
        {
            // A leaf that was both created and removed within the same result appears in neither
            // the create list nor the remove list.
            return _removedLeaves
                        .Where(l => !_createdLeaves.Contains(l))
                        .Distinct();
        }

        private readonly List<Leaf> _updatedLeaves = new List<Leaf>();

        /// <summary>
        /// Das ist eine Liste der <see cref="Leaf"/>-Objekte
        /// die änderte wurden. Angelegte oder gelöschte
        /// <see cref="Leaf"/>-Objekte sind jedoch nicht enthalten.
        /// </summary>
        public IEnumerable<Leaf> GetLeavesToUpdate()
        {
            // Updates are reported only for leaves that already existed and still exist. Created
            // or removed leaves are handled by their own lists.
            return _updatedLeaves
                        .Where(l => !_removedLeaves.Contains(l)
                                 && !_createdLeaves.Contains(l))
                        .Distinct();
        }

        private readonly List<Root> _createdRoots = new List<Root>();

        /// <summary>
        /// Das ist eine Liste der <see cref="Root"/>-Objekte
        /// die angelegt wurden.
        /// </summary>
        public IEnumerable<Root> GetRootsToCreate()
        {
            return _createdRoots
                        .Where(r => !_removedRoots.Contains(r))
                        .Distinct();
        }

        private readonly List<Root> _removedRoots = new List<Root>();

        /// <summary>
        /// Das ist eine Liste der <see cref="Root"/>-Objekte
        /// die gelöscht wurden.
        /// </summary>
        public IEnumerable<Root> GetRootsToRemove()
        {
            // As with branches and leaves, a root that was created and then removed produces no
            // delete.
            return _removedRoots
                        .Where(r => !_createdRoots.Contains(r))
                        .Distinct();
        }

        /// <summary>
        /// Diese Eigenschaft zeigt an, ob der Benutzer das Ergebnis verworfen hat.
        /// Wird der Wert auf <c>true</c> gesetzt, wird auch <see cref="Success"/>
        /// auf <c>false</c> gesetzt.
        /// </summary>
        public bool DiscardResultByUser
        {
            get { return _discardResultByUser; }
            set
            {
                // Setting this back to false never restores Success, so the discard cannot be
                // undone through this property.
                if (_discardResultByUser != value)
                {
                    _discardResultByUser = value;
                    if (_discardResultByUser)
                        Success = false;
                }
            }
        }

        private readonly List<Branch> _movedBranches = new List<Branch>();
        private readonly List<Leaf> _movedLeaves = new List<Leaf>();
        private readonly List<Branch> _removedBranches = new List<Branch>();

        private readonly List<Leaf> _removedLeaves = new List<Leaf>();

        private bool _discardResultByUser;

        /// <summary>
        /// Erstellt eines neues Objekt vom Typ <see cref="BookingStructureManipulationResult"/>.
        /// </summary>
        public BookingStructureManipulationResult()
        {
            // A result starts out as successful and only becomes a failure through Success,
            // DiscardResultByUser or operator +.
            Success = true;
        }

        /// <summary>
        /// Diese Liste enthält Datenmodellelemente, die nach erfolgreicher
        /// Verbuchung gelöscht werden können.
        /// </summary>
        public readonly List<IUserDeletableObject> ObsoleteObjects = new List<IUserDeletableObject>();

        /// <summary>
        /// Diese Liste enthält Datenmodellelemente, die nach erfolgreicher Verbuchung gespeichert
        /// werden können.
        /// </summary>
        public readonly List<IIdObject> UnsavedObjects = new List<IIdObject>();

        /// <summary>
        /// Diese Eigenschaft zeigt an, ob die nachgelagerte Prüfung fehlgeschlagen ist.
        /// </summary>
        public bool PostValidationFailed { get; set; }

        /// <summary>
        /// Diese Eigenschaft zeigt an, ob die Operation erfolgreich durchgeführt wurde.
        /// Der Wert ist anfangs mit true belegt.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Fügt ein <see cref="Leaf"/>-Objekt zur Liste
        /// mit erstellten <see cref="Leaf"/>-Objekten hinzu.
        /// </summary>
        /// <param name="leaf">Das <see cref="Leaf"/>-Objekt das neu erstellt worden ist</param>
        public void AddCreated(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, nameof(leaf));
            // Only a leaf that is attached to a branch can be recorded as created.
            Condition.ArgumentIs(leaf, l => l.Branch != null, nameof(leaf));
            // Recording the same leaf twice is rejected rather than ignored. For example,
            // AddCreated(branch) after AddCreated(leaf) for one of its leaves fails.
            Condition.ArgumentIs(leaf, l => !_createdLeaves.Contains(l), nameof(leaf));

            _createdLeaves.Add(leaf);
        }

        /// <summary>
        /// Fügt ein <see cref="Branch"/>-Objekt und alle
        /// darin enthaltentenen <see cref="Leaf"/>-Objekte
        /// zu Liste mit erstellten <see cref="Branch"/>- und
        /// <see cref="Leaf"/>-Objekten hinzu.
        /// </summary>
        /// <param name="branch">
        /// Das <see cref="Branch"/>-Objekt das neu erstellt worden ist
        /// </param>
        public void AddCreated(Branch branch)
        {
            Condition.ArgumentIsNotNull(branch, nameof(branch));
            Condition.ArgumentIs(branch, b => b.Root != null, nameof(branch));
            Condition.ArgumentIs(branch, b => !_createdBranches.Contains(b), nameof(branch));

            _createdBranches.Add(branch);
            // Every leaf of the branch is registered as well, so the leaf checks above apply to
            // each one.
            foreach (var leaf in branch.GetLeaves())
                AddCreated(leaf);
        }

        /// <summary>
        /// Fügt ein <see cref="Root"/>-Objekt und alle
        /// darin enthaltenen <see cref="Branch"/>- und <see cref="Leaf"/>-Objekten
        /// zur Liste mit erstellten <see cref="Root"/>-, <see cref="Branch"/>- und
        /// <see cref="Leaf"/>-Objekten hinzu.
        /// </summary>
        /// <param name="root">
        /// Das <see cref="Root"/>-Objekt das neu erstellt worden ist.
        /// </param>
        public void AddCreated(Root root)
        {
            Condition.ArgumentIsNotNull(root, nameof(root));
            Condition.ArgumentIs(root, r => !_createdRoots.Contains(r), nameof(root));

            _createdRoots.Add(root);
            // This cascades through branches to leaves. All of them must pass their own duplicate
            // and attachment checks.
            foreach (var branch in root.GetBranches())
                AddCreated(branch);
        }

        /// <summary>
        /// Reiht ein <see cref="Leaf"/>-Objekt in die Liste von <see cref="Leaf"/>-
        /// Objekten ein, die bewegt (verschoben) worden sind.
        /// </summary>
        /// <param name="leaf">Eine Instanz der Klasse <see cref="Leaf"/>.</param>
        public void AddMoved(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, nameof(leaf));

            // There is no duplicate check here. Repeated moves are collapsed by Distinct in
            // GetLeavesToMove.
            _movedLeaves.Add(leaf);
        }

        /// <summary>
        /// Reiht ein <see cref="Branch"/>-Objekt in die Liste von <see cref="Branch"/>-
        /// Objekten ein, die bewegt (verschoben) worden sind.
        /// </summary>
        /// <param name="branch">Eine Instanz der Klasse <see cref="Branch"/>.</param>
        public void AddMoved(Branch branch)
        {
            Condition.ArgumentIsNotNull(branch, nameof(branch));

            _movedBranches.Add(branch);
        }

        /// <summary>
        /// Fügt ein <see cref="Leaf"/>-Objekt zur Liste
        /// mit gelöschten <see cref="Leaf"/>-Objekten hinzu.
        /// </summary>
        /// <param name="leaf">
        /// Das <see cref="Leaf"/>-Objekt das gelöscht worden ist
        /// </param>
        public void AddRemoved(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, nameof(leaf));
            // The leaf must already be detached from its branch when it is recorded as removed.
            Condition.ArgumentIs(leaf, l => l.Branch == null, nameof(leaf));
            Condition.ArgumentIs(leaf, l => !_removedLeaves.Contains(l), nameof(leaf));

            _removedLeaves.Add(leaf);
        }

        /// <summary>
        /// Fügt ein <see cref="Root"/>-Objekt und alle
        /// darin enthaltenen <see cref="Branch"/>-Objekte
        /// zur Liste mit gelöschten <see cref="Root"/>- und
        /// <see cref="Branch"/>-Objekten hinzu.
        /// </summary>
        /// <param name="root">
        /// Das <see cref="Root"/>-Objekt das gelöscht worden ist.
        /// </param>
        public void AddRemoved(Root root)
        {
            Condition.ArgumentIsNotNull(root, nameof(root));
            Condition.ArgumentIs(root, r => !_removedRoots.Contains(r), nameof(root));

            _removedRoots.Add(root);

            foreach (var branch in root.GetBranches())
                AddRemoved(branch);
        }

        /// <summary>
        /// Fügt ein <see cref="Branch"/>-Objekt
        /// zur Liste mit gelöschten <see cref="Branch"/>-Objekten hinzu.
        /// </summary>
        /// <param name="branch">Eine Instanz der Klasse <see cref="Branch"/>.</param>
        public void AddRemoved(Branch branch)
        {
            Condition.ArgumentIsNotNull(branch, nameof(branch));
            // A branch counts as removed only once it is detached or its root is already recorded
            // as removed.
            Condition.ArgumentIs(branch, b => b.Root == null || _removedRoots.Contains(b.Root), nameof(branch));

            // Duplicates are allowed here and are collapsed by Distinct in the getters.
            _removedBranches.Add(branch);
        }

        /// <summary>
        /// Reiht alle mit dem <see cref="Branch"/>-Objekt verbundenen <see cref="Leaf"/>-Objekte
        /// in die Liste der geänderten <see cref="Leaf"/>-Objekte ein.
        /// </summary>
        /// <param name="branch">Eine Instanz der Klasse <see cref="Branch"/>.</param>
        public void AddUpdated(Branch branch)
        {
            Condition.ArgumentIsNotNull(branch, nameof(branch));
            // Only branches that still belong to a root are accepted. Each of their leaves must in
            // turn be attached to a branch.
            Condition.ArgumentIs(branch, b => b.Root != null, nameof(branch));

            foreach (var leaf in branch.GetLeaves())
                AddUpdated(leaf);
        }

        /// <summary>
        /// Reiht ein <see cref="Leaf"/>-Objekt in die Liste von <see cref="Leaf"/>-Objekten ein, die geändert worden sind.
        /// </summary>
        /// <param name="leaf">Eine Instanz der Klasse <see cref="Leaf"/>.</param>
        public void AddUpdated(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, nameof(leaf));
            Condition.ArgumentIs(leaf, l => l.Branch != null, nameof(leaf));

            // Repeated updates of the same leaf are silently ignored, unlike the create and remove
            // methods, which reject duplicates.
            if (!_updatedLeaves.Contains(leaf))
                _updatedLeaves.Add(leaf);
        }

        /// <summary>
        /// Fügt zwei Objekte der Klasse <see cref="BookingStructureManipulationResult"/>
        /// zusammen.
        /// </summary>
        /// <param name="r1">Eine Instanz dieser Klasse</param>
        /// <param name="r2">Eine Instanz dieser Klasse</param>
        /// <returns>
        /// Eine neue Instanz dieser Klasse, die alle Informationen
        /// der angegebenen Instanzen, beispielsweise durch Vereinigung verschiedener Listen,
        /// enthält.
        /// </returns>
        public static BookingStructureManipulationResult operator +(BookingStructureManipulationResult r1, BookingStructureManipulationResult r2)
        {
            // The new instance starts with Success set to true. Line 501 later sets the final
            // value.
            var result = new BookingStructureManipulationResult();
            // Union removes duplicates and keeps the order from r1 followed by the new items from
            // r2. The cross-list filtering still happens in the getters, so for example a create
            // in r1 and a remove in r2 cancel out.
            result._updatedLeaves.AddRange(r1._updatedLeaves.Union(r2._updatedLeaves));
            result._movedLeaves.AddRange(r1._movedLeaves.Union(r2._movedLeaves));
            result._movedBranches.AddRange(r1._movedBranches.Union(r2._movedBranches));
            result._createdRoots.AddRange(r1._createdRoots.Union(r2._createdRoots));
            result._createdBranches.AddRange(r1._createdBranches.Union(r2._createdBranches));
            result._createdLeaves.AddRange(r1._createdLeaves.Union(r2._createdLeaves));
            result._removedRoots.AddRange(r1._removedRoots.Union(r2._removedRoots));
            result._removedBranches.AddRange(r1._removedBranches.Union(r2._removedBranches));
            result._removedLeaves.AddRange(r1._removedLeaves.Union(r2._removedLeaves));
            result.UnsavedObjects.AddRange(r1.UnsavedObjects.Union(r2.UnsavedObjects));
            result.ObsoleteObjects.AddRange(r1.ObsoleteObjects.Union(r2.ObsoleteObjects));
            // If this is true, the setter sets Success to false, but the next line overwrites that
            // value.
            result.DiscardResultByUser = r1.DiscardResultByUser || r2.DiscardResultByUser;
            // The combined result succeeds only if both inputs succeeded.
            result.Success = r1.Success && r2.Success;
            // A post-validation failure in either input marks the combined result as failed
            // validation.
            result.PostValidationFailed = r1.PostValidationFailed || r2.PostValidationFailed;

            return result;
        }
    }
}
