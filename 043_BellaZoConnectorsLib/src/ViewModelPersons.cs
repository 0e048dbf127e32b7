/*
 * Keeps one ViewModelPerson per person and shares a list of tag assistants with all of them. Each
 * newly registered assistant is handed to the existing persons, and Init gives the whole list to
 * any person view model passed through it.
 */
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Connectors.Lib
{
    public sealed class ViewModelPersons : ViewModelBaseList<Person, ViewModelPerson>
    {
        private readonly List<Assistant<ViewModelTag>> _tagAssistants = new List<Assistant<ViewModelTag>>();

        public ViewModelPersons(IEnumerable<Person> persons)
        {
            foreach (Person person in persons)
            {
                // The number of existing entries before this one is added becomes its position.
                ViewModelPerson vmPerson = new ViewModelPerson(Existing.Count, person);
                Init(vmPerson);
                base.Add(vmPerson);
            }
        }

        protected override void Init(ViewModelPerson vm)
        {
            foreach (Assistant<ViewModelTag> assistant in _tagAssistants)
                vm.Add(assistant);
        }

        public void Add(Assistant<ViewModelTag> assistant)
        {
            _tagAssistants.Add(assistant);
            // Only the new assistant is handed to every existing person; earlier ones were added
            // to each person already.
            Existing.ToList().ForEach(vm =>
            {
                vm.Add(assistant);
            });
        }
    }
}
