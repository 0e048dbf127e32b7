/*
 * Describes one report column on a class; the attribute may be repeated and is inherited. It holds
 * a caption, the name of a method that supplies the column's value, and display and export
 * settings. Each read of Caption checks ResourceType: if it is set, the caption text is looked up
 * there, otherwise the constructor's text is returned.
 */
using System;
using System.Reflection;
using System.Resources;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class ReportAccountingCircleColumnAttribute : System.Attribute
    {
        /// <summary>
        /// Holds the constructor's text, which is either shown as is or used as a property name on
        /// ResourceType.
        /// </summary>
        private string _caption;


        /// <summary>
        /// Both strings must be non-empty. The other settings start at object type, empty format,
        /// zero rank and widths and no resource type, and can be changed through named attribute
        /// arguments.
        /// </summary>
        public ReportAccountingCircleColumnAttribute(string caption, string getValueMethod)
        {
            if (string.IsNullOrEmpty(caption))
            {
                throw new ArgumentException("caption");
            }

            if (string.IsNullOrEmpty(getValueMethod))
            {
                throw new ArgumentException("getValueMethod");
            }

            Caption = caption;
            GetValueMethod = getValueMethod;
            Type = typeof(object);
            Format = string.Empty;
            ResourceType = null;

            Rank = 0;
            Width = 0;
            WidthExcelExport = 0;
            DocumentExportMethod = null;
        }


        public string Caption
        {
            get
            {
                return GetCaption();
            }

            private set
            {
                _caption = value;
            }
        }

        public string Format
        {
            get;
            set;
        }

        public string DocumentExportMethod
        {
            get;
            set;
        }

        public string GetValueMethod
        {
            get;
            set;
        }

        public uint Rank
        {
            get;
            set;
        }


        public System.Type ResourceType
        {
            get;
            set;
        }

        public Type Type
        {
            get;
            set;
        }

        public int Width
        {
            get;
            set;
        }


        public int WidthExcelExport
        {
            get;
            set;
        }

        public string DefaultContextFunctionRank
        {
            get;
            set;
        }

        private string GetCaption()
        {
            // The choice is made on every read, so setting ResourceType after construction changes
            // what Caption returns.
            if (ResourceType.IsNotNull())
            {
                return GetCaptionFromResource();
            }
            else
            {
                return _caption;
            }
        }

        private string GetCaptionFromResource()
        {

            try
            {
                // Looks for a static property, public or not, named by the caption. For caption
                // "ColTotal", a ColTotal property's string value is returned; with no such
                // property, "ColTotal" itself is returned.
                return ResourceType.GetProperty(_caption, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public).IsNotNull() ? (string)ResourceType.GetProperty(_caption, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public).GetValue(null, null) : _caption;
            }
            catch (Exception)
            {                
                // Any failure, such as a property value that is not a string, falls back to the
                // caption text.
                return _caption;
            }          
        }


    }


}
