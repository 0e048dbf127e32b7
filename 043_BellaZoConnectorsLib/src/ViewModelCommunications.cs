/*
 * Builds the communications list with positions in source order and marks the first entry of each
 * type as the default, so [Phone, Mail, Phone] yields defaults true, true, false.
 */
#region using

using System.Collections.Generic;
using System.Linq;

#endregion

namespace BellaZo.Connectors.Lib
	{
	public sealed class ViewModelCommunications : ViewModelBaseList<Communication, ViewModelCommunication>
		{
		public ViewModelCommunications(IEnumerable<Communication> communications)
			{
			foreach (var communication in communications)
				{
				Add(new ViewModelCommunication(Existing.Count, communication));
				}
			}

		#region protected methods
		protected override void UpdateDefaults()
			{
			foreach (var vm in Existing)
				{
				var type = vm.Type;

				vm.Default = vm == Existing.First(c => c.Type == type);
				}
			}
		#endregion
		}
	}
