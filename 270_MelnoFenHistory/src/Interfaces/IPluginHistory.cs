using System;
using System.Collections.Generic;
using System.Drawing;
using MelnoFen.History.Classes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.MelnoFen.Lib;

namespace MelnoFen.History.Interfaces
{
    /// <summary>
    /// A history source. Handle decides whether the plugin applies to a data object, and Search
    /// returns that object's modifications. Start, end and user are nullable because the settings
    /// control passes its date pickers and user combo as they stand: a picker may hold no date, and
    /// the combo may have no selection.
    /// </summary>
    public interface IPluginHistory : IPlugin
    {
        /// <summary>
        /// Das Icon des Verlaufs.
        /// </summary>
        Image Image { get; }

        /// <summary>
        /// Der Titel des Verlaufs.
        /// </summary>
        string Caption { get; }

        /// <summary>
        /// Beschreibung des Verlaufs.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Verweis, ob der aktuelle Benutzer den Verlauf aufrufen darf.
        /// </summary>
        bool Access { get; }

        /// <summary>
        /// Event beim Ändern des Access Verweises
        /// </summary>
        event EventHandler AccessChanged;

        /// <summary>
        /// Überprüfung, ob das Plugin die entsprechenden Objekte verarbeiten kann.
        /// </summary>
        /// <param name="related"></param>
        /// <returns></returns>
        bool Handle(object related);

        /// <summary>
        /// Veränderungen aus dem Verlauf suchen.
        /// </summary>
        /// <param name="start">Start des Zeitraums für die Suche.</param>
        /// <param name="end">Ende des Zeitraums für die Suche.</param>
        /// <param name="user">Der Benutzer, nach dem gefiltert werden soll.</param>
        /// <param name="related">Datenobjekt</param>
        /// <returns></returns>
        List<Modification> Search(DateTime? start, DateTime? end, User user, object related);
    }
}
