using MelnoFen.Source.Controls;
using BellaZo.ContinuousObligations.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.ContinuousObligations.Manage
{
    /// <summary>
    /// Managementprogrammet 'ControlManagement' styr hvilke typer af
    /// løbende forpligtelser der arbejdes med og administrer løbende
    /// forpligtelser.
    /// </summary>
    public partial class ControlManagement : ControlSource
    {
        /// <summary>
        /// Styrer om egenskabsændret hændelser rejses.
        /// </summary>
        private bool
            _raiseEvents = true;

        #region Public Constructors

        /// <summary>
        /// Initierer en ny administration af løbende forpligtelser.
        /// </summary>
        public ControlManagement() : base()
        {
            InitializeComponent();
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Henter eller angiver om specialelementet 'alle tags' ('tag' mærkater)
        /// er valgt.
        /// </summary>
        public Boolean IsSpecialItemAllTagsSelected
        {
            // The 'all' item must stay at index 0. The designer adds it first and ClearListView
            // re-adds it after clearing, and this lookup depends on both.
            get { return GetSpecialItemAllTags().Selected; }

            set
            {
                if (value != IsSpecialItemAllTagsSelected)
                {
                    // Events are held back while the selection is cleared and set, so the list
                    // does not recompute the result for each step. UpdateResult then runs once.
                    _raiseEvents = false;
                    // Clearing first leaves 'all' as the only selected item when set to true, and
                    // leaves nothing selected when set to false.
                    _listView.SelectedIndices.Clear();
                    GetSpecialItemAllTags().Selected = value;
                    _raiseEvents = true;

                    UpdateResult();
                }
            }
        }

        /// <summary>
        /// Henter eller angiver liste med valgte typer af løbende forpligtelser.
        /// </summary>
        public IEnumerable<String> SelectedTags
        {
            get
            {
                // With 'all' selected, this takes every tag in use from the obligations rather
                // than from the list. During a rebuild it can therefore include tags the list does
                // not show yet.
                if (GetSpecialItemAllTags().Selected) return GetTags();

                return _listView.SelectedItems
                    .Cast<ListViewItem>()
                    .Where(IsTagItem)
                    .Select(item => (String)item.Tag);
            }

            set
            {
                if (value == null) throw new ArgumentNullException();

                // A matching set returns before anything is cleared, so no result update runs.
                if (value.SetEquals(SelectedTags)) return;

                _raiseEvents = false;
                _listView.SelectedIndices.Clear();

                // A set naming every tag in use is shown as the 'all' item, not as each tag
                // selected separately.
                if (value.SetEquals(GetTags()))
                    GetSpecialItemAllTags().Selected = true;
                else
                {
                    // Vælg tags som indgår i de angivne tags.
                    foreach (var item in _listView.Items.Cast<ListViewItem>().Where(IsTagItem))
                        item.Selected = value.Contains((String)item.Tag);
                }

                _raiseEvents = true;

                UpdateResult();
            }
        }

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Udføres når en række data er blevet tilføjet.
        /// </summary>
        /// <param name="sender">Kædeelement som udløser hændelse.</param>
        /// <param name="e">Antal tilføjede data.</param>
        private void ChainTail_ToAddRange(Object sender, DataChainEventArgs e)
        {
            // Opdatér visning.
            UpdateView();
        }

        /// <summary>
        /// Udføres når alle data er blevet fjernet.
        /// </summary>
        /// <param name="sender">Kædeelement som udløser hændelse.</param>
        /// <param name="e">Ingen.</param>
        private void ChainTail_ToClear(Object sender, EventArgs e)
        {
            // Opdatér visning.
            UpdateView();
        }

        /// <summary>
        /// Udføres når en række data er blevet fjernet.
        /// </summary>
        /// <param name="sender">Kædeelement som udløser hændelse.</param>
        /// <param name="e">Antal fjernede data.</param>
        private void ChainTail_ToRemove(Object sender, DataChainEventArgs e)
        {
            // Opdatér visning.
            UpdateView();
        }

        /// <summary>
        /// Udføres når en række data er blevet opdateret.
        /// </summary>
        /// <param name="sender">Kædeelement som udløser hændelse.</param>
        /// <param name="e">Antal opdaterede data.</param>
        private void ChainTail_ToUpdate(Object sender, DataChainEventArgs e)
        {
            // Opdatér visning.
            UpdateView();
        }

        /// <summary>
        /// Udføres når valg af elementer er ændret.
        /// </summary>
        /// <param name="sender">Element som udløser hændelse.</param>
        /// <param name="e">Ingen.</param>
        private void ListView_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // Only a non-empty selection updates the result. Clearing the selection by hand keeps
            // the last result.
            if (_raiseEvents && (_listView.SelectedItems.Count > 0))
                UpdateResult();
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Rejser overfør data hændelse.
        /// </summary>
        /// <param name="continuousObligations">Liste med løbende forpligtelser.</param>
        [AddData(AddDataEnum.AddRange)]
        public void AddRange(IEnumerable<ContinuousObligation> continuousObligations)
        {
            // Obligations enter at the head and pass _chainDeleted and _chainUpdate before
            // _chainTail stores them. The tail's events refresh the view.
            _chainHead.Add(continuousObligations);
        }

        /// <summary>
        /// Retunerer løbende forpligtelser.
        /// </summary>
        /// <returns>Løbende forpligtelser.</returns>
        public IEnumerable<ContinuousObligation> GetObligations()
        {
            return _chainTail.GetValues<ContinuousObligation>();
        }

        /// <summary>
        /// Retunerer tags som benyttes i administration af løbende forpligtelser.
        /// </summary>
        /// <returns>Tags.</returns>
        public IEnumerable<String> GetTags()
        {
            // Each tag appears once even when several obligations carry it.
            return GetObligations().
                SelectMany(o => o.GetTags()).
                Distinct();
        }

        /// <summary>
        /// Rydder liste med typer af løbende forpligtelser.
        /// </summary>
        private void ClearListView()
        {
            // Lokalisér specialelementet 'alle tags'.
            ListViewItem item = GetSpecialItemAllTags();

            // Fjern samtlige elementer.
            _listView.Items.Clear();

            // Tilføj specialelementet 'alle tags'.
            _listView.Items.Add(item);
        }

        /// <summary>
        /// Retunerer specialelementet 'alle tags' ('tag' mærkater).
        /// </summary>
        /// <returns>
        /// Specialelementet 'alle tags' ('tag' mærkater).
        /// </returns>
        private ListViewItem GetSpecialItemAllTags()
        {
            // Den første listeelement er 'alle tags' specialen.
            return _listView.Items[0];
        }

        /// <summary>
        /// Retunerer en værdi om varens type er special.
        /// </summary>
        /// <param name="item">Varens type.</param>
        /// <returns>
        /// 'true' hvis varens type er special, ellers 'false'.
        /// </returns>
        private static Boolean IsSpecialItem(ListViewItem item)
        {
            // The image tells the item kinds apart. Image 1 marks the 'all' item from the
            // designer, and image 0 marks the tag items added in PopulateListView.
            return (item.ImageIndex == 1);
        }

        /// <summary>
        /// Retunerer en værdi om varens type er standard.
        /// </summary>
        /// <param name="item">Varens type.</param>
        /// <returns>
        /// 'true' hvis varens type er standard, ellers 'false'.
        /// </returns>
        private static Boolean IsTagItem(ListViewItem item)
        {
            return (item.ImageIndex == 0);
        }

        /// <summary>
        /// Fylder liste med typer af løbende forpligtelser.
        /// </summary>
        private void PopulateListView()
        {
            // Udarbejd tags inklusiv antal af forekomster.
            var tagsAndCounts = GetObligations()
                .SelectMany(o => o.GetTags())   // Udarbejd liste med tags fra de enkelte løbende forpligtelser.
                .GroupBy(t => t, t => t)        // Grupper tags, således at disse fremkommer én gang i listen.
                .OrderBy(g => g.Key);           // Sorter tags i alfabetisk rækkefølge

            // Opret tags.
            foreach (var tag in tagsAndCounts)
            {
                String tags = tag.Key;
                // The tag counts are occurrences across obligations, but 'all' shows the number of
                // obligations. For example, obligations tagged {a, b} and {a} give a = 2, b = 1
                // and 'all' = 2.
                String count = tag.Count().ToString();

                // The display text goes through Util.FixMnemonic, while Tag keeps the raw tag that
                // SelectedTags returns.
                var item = _listView.Items.Add(Lib.Util.FixMnemonic(tags), 0);
                item.SubItems.Add(count);
                item.Tag = tags;
            }

            // Specialelementet 'alle tags' indeholder et antal.
            GetSpecialItemAllTags().SubItems[1].Text = GetObligations().Count().ToString();
        }

        /// <summary>
        /// Opdaterer liste med typer af løbende forpligtelser.
        /// </summary>
        private void UpdateListView()
        {
            // Hent liste med valgte typer af løbende forpligtelser.
            String[] selectedTags = SelectedTags.ToArray();

            // Rud og genopfyld listen med tags.
            _raiseEvents = false;
            // Events stay off while the list is emptied and refilled, so the rebuild cannot
            // trigger a result update halfway through.
            ClearListView();
            PopulateListView();
            // The selection is restored by tag name, so 'all' returns only if the saved names
            // still equal every tag now in use. Otherwise the matching tags are selected one by
            // one.
            _raiseEvents = true;

            // Genskab valg af typer af løbende forpligtelser.
            SelectedTags = selectedTags;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Opdaterer resultat af administration af løbende forpligtelser.
        /// </summary>
        private void UpdateResult()
        {
            // Løbende forpligtelser.
            ContinuousObligation[] obligations;

            // Detaljer.
            String details = String.Empty;

            // With 'all', every obligation is returned. Otherwise an obligation is included when
            // any of its tags is selected, and an empty selection gives an empty result.
            if (IsSpecialItemAllTagsSelected)
            {
                // Resultat er samtlige løbende forpligtelser.
                obligations = GetObligations().ToArray();
                details = Manage.Properties.Resources.CaptionSpecialTagAll;
            }
            else
            {
                // Hent liste med valgte typer af løbende forpligtelser.
                var selectedTags = SelectedTags.ToList();

                // Resultat er udvalgte løbende forpligtelser.
                obligations = GetObligations()
                    .Where(o => (o.GetTags().Any(selectedTags.Contains)))
                    .ToArray();
            }

            // Ryd tidligere resultat.
            Context.Clear();

            // Sammentel de udvalgte løbende forpligtelser.
            if (obligations.Any()) Context.AddRange(obligations);

            // Udfør tilpasninger hvis kun én type af løbende forpligtelser er udvalgt.
            if (SelectedTags.IsSingle())
            {
                // Indstil egenskab til senere brug.
                String tag = SelectedTags.First();
                // The tag is stored in the context and used as the caption only when exactly one
                // tag is selected. This also happens with 'all' selected when only one tag is in
                // use, and then that tag replaces the 'all' caption.
                Context.Set(new TagWrapper(tag));

                // Angiv detaljer for vindue.
                details = tag;
            }

            SetResult(obligations);
            SetDetails(details);
        }

        /// <summary>
        /// Opdaterer visningen.
        /// </summary>
        private void UpdateView()
        {
            // Opdater liste med typer af løbende forpligtelser.
            UpdateListView();

            // Opdater resultat af administration af løbende forpligtelser.
            UpdateResult();
        }

        #endregion Private Methods
    }
}
