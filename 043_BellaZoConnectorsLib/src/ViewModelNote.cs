/*
 * Edits a single note text against its original and shows the note only when it has text or can be
 * edited. Every notification that passes through OnPropertyChanged recomputes IsVisible, and the
 * IsVisible notification itself recomputes to the same value and stops.
 */
using System;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Connectors.Lib
{
    public sealed class ViewModelNote : ViewModel
    {
        private bool _isVisible;
        private string _original;
        private string _text;

        public ViewModelNote(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");
            _original = text;
            // Assigning through the property raises the first notification, which makes IsVisible
            // true for a non-blank text.
            Text = text;
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        public override void Fix()
        {
            _original = Text;
            UpdateIsModified();
        }

        protected override bool GetIsModified()
        {
            return _original != Text;
        }

        protected override bool GetIsValid()
        {
            // Any text, an empty one included, is valid.
            return true;
        }

        public override bool IsMatch(string filter)
        {
            return HaveMatchIn(filter, Text);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            IsVisible = !string.IsNullOrWhiteSpace(Text) || IsEditable;
        }

        public override void Reset()
        {
            // Reset goes through the setter, so visibility is recomputed too.
            Text = _original;
        }
    }
}
