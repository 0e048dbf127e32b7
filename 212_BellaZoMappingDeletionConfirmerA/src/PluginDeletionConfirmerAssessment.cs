/*
 * Decides whether assessments may be deleted by checking every available column for a reference to
 * one of them, and names the first such column in the result message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Mapping.DeletionConfirmerAssessment.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.Mapping.Lib;

namespace BellaZo.Mapping.DeletionConfirmerAssessment
{
    /// <summary>
    /// Implementierung von ITemplatePluginDeletionConfirmer
    /// </summary>
    public sealed class PluginDeletionConfirmerAssessment : TemplatePluginDeletionConfirmer<Base.Lib.Assessment>
    {
        /// <summary>
        ///     Kann gelöscht werden?
        /// </summary>
        /// <param name="objects">Die zu löschenden Bewertungen.</param>
        /// <returns>CanDelete ist false, wenn: Es mindestens eine Spalte gibt, die eine der zu löschenden Bewertungen verwendet.</returns>
        public override DeletionConfirmationResult CanDelete(params Assessment[] objects)
        {
           // Takes every available column without filtering and materializes it once, because it
           // is scanned again when a message is needed.
           List<IColumn> columnsWithAssessment = PluginModelFacade.GetAvailable<IColumn>().ToList();

           // Tests each column's Assessment against the assessments to be deleted.
           bool allowDeleting = columnsWithAssessment .None(c=> objects .Contains(c.Assessment));

           // All requested objects go into the result, whether or not deleting is allowed.
           var result = new DeletionConfirmationResult(objects.Cast<IUserDeletableObject>().ToArray())
            {
                CanDelete = allowDeleting
            };
            
            if (!allowDeleting)
            {
                // Finds the first column whose Assessment is one of the assessments being deleted.
                var cf = columnsWithAssessment.First(c => objects.Contains(c.Assessment));

                var a = cf.Assessment;
                // Resources.Message gets the assessment as argument 0 and the column as argument
                // 1.
                result.Message = string.Format(Resources.Message, a, cf);
            }

            return result;
        }
    }
}
