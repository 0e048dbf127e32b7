using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using MelnoFen.Kernel.Classes;
using Dymo;
using BellaZo.MelnoFen.Lib;
using System.IO;
using System.Runtime.InteropServices;

namespace BellaZo.MelnoFen.ServicePrintDymoLabel
{
    /// <summary>
    /// Print Dymo Label
    /// </summary>
    public sealed class PluginServicePrintDymoLabel : Plugin, IPluginServicePrintLabel
    {
        readonly  private object _lock = new Object();

        public override void Init()
        {
            try
            {
                IDymoAddIn addIn = new DymoAddInClass();

                //check for the dymo label printer
                if (addIn.GetDymoPrinters().Length == 0)
                    throw new ApplicationException("Kein Dymo-Drucker angeschlossen.");
            }
            catch (COMException e)
            {
                // Any COM failure while creating the add-in or listing printers is reported as the
                // printer not being ready, keeping the original as inner exception.
                throw new ApplicationException("Dymo-Drucker nicht einsatzbereit.", e);
            }
        }

        /// <summary>
        /// Print label with a dictionary
        /// </summary>
        public void Print(string path, IDictionary<string, string> mapping)
        {
            //start a new Dymo-Instance, because the dymo addin has no context
            IDymoAddIn5 addIn = new DymoAddInClass();
            IDymoLabels labels = new DymoLabelsClass();

            //open the label
            if (!addIn.Open(path))
            {
                MessageBox.Show("Die Vorlage konnte nicht geladen werden.");
                return;
            }

            //show the label template, when ctrl is hold
            if (Control.ModifierKeys == Keys.Control)
            {
                // Fields are filled before showing, so the preview reflects the mapping rather
                // than the bare template.
                this.SetFields(mapping, labels);
                addIn.Show();
                return;
            }

            // Printing runs on a pool thread so the caller returns at once; the addIn and labels
            // objects are captured and used there, not on the calling thread.
            ThreadPool.QueueUserWorkItem(param =>
                {
                    // Serializes background jobs so fields set for one label cannot interleave
                    // with another job's print sequence.
                    lock (_lock)
                    {
                        try
                        {
                            this.SetFields(mapping, labels);
                            addIn.StartPrintJob();
                            // Prints one copy.
                            addIn.Print(1, true);
                            addIn.EndPrintJob();
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("Das Etikett konnte nicht gedruckt werden.");
                        }
                    }
                });
        }

        /// <summary>
        /// Print label from a  file
        /// </summary>
        public void Print(byte[] file, IDictionary<string, string> mapping)
        {
            // The ".label" suffix is appended to a name GetTempFileName already created, so two
            // files exist on disk and both are deleted below.
            string tempBase = Path.GetTempFileName();
            string tempPath = tempBase + ".label";

            //save the temp file
            var binWriter = new BinaryWriter(new FileStream(tempPath, FileMode.Create));
            binWriter.Write(file);
            binWriter.Close();

            //print the file
            this.Print(tempPath, mapping);

            //clean up
            File.Delete(tempPath);
            File.Delete(tempBase);
        }

        /// <summary>
        /// Later duplicate keys cannot occur in a dictionary; each key is written once in
        /// enumeration order.
        /// </summary>
        void SetFields(IDictionary<string, string> mapping, IDymoLabels dymoLabels)
        {
            //sets the fields
            foreach (var map in mapping)
            {
                dymoLabels.SetField(map.Key, map.Value);
            }
        }
    }
}
