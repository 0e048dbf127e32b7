/*
 * Keeps the letter salutation of the main view model in line with a suggestion built from contact
 * type, gender, salutation, degree and names, but only as long as the user has not written their
 * own. _auto stores, for each view model, whether its current text counts as automatic, meaning
 * blank or equal to the current suggestion. The full Complete first regenerates the text if that
 * flag is set and then recomputes the flag; an edit of SalutationLetter itself only recomputes the
 * flag.
 */
using System.Collections.Generic;

namespace BellaZo.Connectors.Lib
{
    public sealed class AssistantLetterSalutation : Assistant<ViewModelMain>
    {
        /// <summary>
        /// Entries are added in Start and removed in Stop; UpdateSalutationLetter reads the entry
        /// directly, so Start must run first, which StartAssisting ensures.
        /// </summary>
        private readonly Dictionary<ViewModelMain, bool> _auto = new Dictionary<ViewModelMain, bool>();

        protected override void Complete(ViewModelMain viewModel, string changedPropertyName)
        {
            if (changedPropertyName == nameof(ViewModelMain.SalutationLetter))
            {
                UpdateAutoSalutationLetter(viewModel);
            }
        }

        public override void Complete(ViewModelMain viewModel)
        {
            // The order matters: after a surname change the flag still reflects the old
            // suggestion, so the text is regenerated; recomputing the flag first would compare the
            // old text with the new suggestion and turn automatic updates off.
            UpdateSalutationLetter(viewModel);
            UpdateAutoSalutationLetter(viewModel);
        }

        protected override void Start(ViewModelMain viewModel)
        {
            UpdateAutoSalutationLetter(viewModel);
        }

        protected override void Stop(ViewModelMain viewModel)
        {
            _auto.Remove(viewModel);
        }

        private static bool GetAutoSalutationLetter(ViewModelMain viewModel)
        {
            // If the suggestion is "Sehr geehrter Herr Roe" and the text still matches it, or is
            // blank, the flag is true; any other text makes it false.
            return viewModel.SalutationLetter == GetSalutationLetterSuggestion(viewModel) || string.IsNullOrWhiteSpace(viewModel.SalutationLetter);
        }

        private static string GetSalutationLetterSuggestion(ViewModelMain viewModel)
        {
            return SuggesterSalutation.SuggestSalutationLetter(GetSelectedType(viewModel), GetSelectedGender(viewModel),
                viewModel.Salutation, viewModel.AcademicDegree, viewModel.Surname, viewModel.Forename);
        }

        private static Gender? GetSelectedGender(ViewModelMain viewModel)
        {
            // Gender is passed only for individuals; organisations get null.
            return viewModel.IsIndividual ? (Gender?) viewModel.GetSelectedGender() : null;
        }

        private static ContactType GetSelectedType(ViewModelMain viewModel)
        {
            return viewModel.IsOrganisation ? ContactType.Organisation : ContactType.Individual;
        }

        private void UpdateAutoSalutationLetter(ViewModelMain viewModel)
        {
            _auto[viewModel] = GetAutoSalutationLetter(viewModel);
        }

        private void UpdateSalutationLetter(ViewModelMain viewModel)
        {
            if (_auto[viewModel])
            {
                viewModel.SalutationLetter = GetSalutationLetterSuggestion(viewModel);
            }
        }
    }
}
