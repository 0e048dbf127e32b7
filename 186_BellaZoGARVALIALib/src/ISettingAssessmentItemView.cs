/*
 * Settable current assessment item view, observable through property-change notification.
 */
using System.ComponentModel;

namespace BellaZo.GARVALIA.Lib
{
	public interface ISettingAssessmentItemView : INotifyPropertyChanged
	{
		AssessmentItemView CurrentView { get; set; }
	}
}
