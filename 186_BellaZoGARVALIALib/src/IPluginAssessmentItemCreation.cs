/*
 * Plugin factory for assessment items and their subordinates, each created under a proceeding and
 * a parent item from a number, name, description, account class and container type.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;

namespace BellaZo.GARVALIA.Lib
{
	/// <summary>
	/// Plugin zur Erzeugung von Bestandsnachweis-Objekten und Nachträgen.
	/// </summary>
	public interface IPluginAssessmentItemCreation : IPlugin
	{  
        IAssessmentItem CreateAssessmentItem(IProceeding proceeding, IAssessmentItem parent, string number, string name, string description,
			AccountClass accountClass, ContainerType containerType, bool isExclusiveAssessmentItem);

        /// <summary>
        /// Unlike CreateAssessmentItem, this takes no exclusivity flag.
        /// </summary>
        IAssessmentItemSubordinate CreateAssessmentItemSubordinate(IProceeding proceeding, IAssessmentItem parent, string number, string name, string description,
			AccountClass accountClass, ContainerType containerType);
    }
}
