/*
 * Maps a DATEV format type to one of three import translators held in properties marked with the
 * Requirement attribute. GetTranslator creates nothing and returns the matching property as it
 * stands, so an unassigned property yields null.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.IO.Datev.Lib;
using System;

namespace BellaZo.IO.Datev.ImportTranslatorSelector {
    public sealed class PluginImportTanslatorSelector : Plugin, IPluginImportTranslatorSelector {

        /// <summary>
        /// Each of these three properties backs exactly one case of GetTranslator below.
        /// </summary>
        [Requirement]
        public IPluginImportTranslatorBookStack 
            PluginImportTranslatorBookStack { get; set; }
        [Requirement]
        public IPluginImportTranslatorImpersonalAccounts 
            PluginImportTranslatorImpersonalAccounts { get; set; }
        [Requirement]
        public IPluginImportTranslatorPersonalAccounts 
            PluginImportTranslatorPersonalAccounts { get; set; }

        public IPluginImportTranslator<IIORowDatev> GetTranslator(
            FormatType formatType) {
            switch (formatType) {
                case FormatType.ImpersonalAccounts:
                    return PluginImportTranslatorImpersonalAccounts;
                case FormatType.PersonalAccounts:
                    return PluginImportTranslatorPersonalAccounts;
                case FormatType.BookStack:
                    return PluginImportTranslatorBookStack;
                default:
                    // Any other FormatType value lands here; the message passed is the parameter
                    // name.
                    throw new ArgumentException("formatType");
            }
        }
    }
}
