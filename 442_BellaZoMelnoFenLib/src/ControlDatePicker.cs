/*
 * Text entry for a date that parses loose input in TryParse and shows TextNotAssigned in gray
 * while the box is empty and unfocused. The placeholder is written into the text box itself, so
 * _showingPlaceholder tells it apart from real input. EntryText is empty while the placeholder
 * shows, and TextChanged raises OnChanged only for real text. Leaving the box rewrites a valid
 * entry in Format and restores the placeholder. Date and IsDateValid parse the current text on
 * every read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Entry of a day as text (dd.MM.yyyy; a day alone or day and month complete it from today);
    /// an empty entry is no date and shows TextNotAssigned.
    /// </summary>
    public class ControlDatePicker : ControlStandard
    {
        private readonly TextBox _textBox;
        private string _textNotAssigned = string.Empty;
        private bool _showingPlaceholder;

        public ControlDatePicker()
        {
            _textBox = new TextBox { Name = "_textBox", Dock = DockStyle.Fill };
            _textBox.TextChanged += (sender, e) =>
            {
                // Writing the placeholder sets the flag first, so that write doesn't count as a
                // change. HidePlaceholder clears the flag first, so emptying the box does count.
                if (!_showingPlaceholder)
                {
                    OnChanged();
                }
            };
            _textBox.Enter += (sender, e) => HidePlaceholder();
            _textBox.Leave += (sender, e) =>
            {
                // Only a parseable, non-empty entry is rewritten, so "5" is replaced by the full
                // day text; invalid text is left as typed.
                if (IsDateValid && Date != null)
                {
                    SetText(Date.Value.ToString(Format, CultureInfo.InvariantCulture));
                }
                ShowPlaceholder();
            };
            _textBox.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    EnterPressed?.Invoke(this, EventArgs.Empty);
                }
                OnKeyDown(e);
            };
            Controls.Add(_textBox);
            Height = _textBox.PreferredHeight;
        }

        /// <summary>
        /// Raised when the user presses Enter in the entry.
        /// </summary>
        public event EventHandler EnterPressed;

        /// <summary>
        /// The day entered; null for an empty or invalid entry.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime? Date
        {
            // A day before MinDate yields null, just like unparseable text.
            get { return TryParse(EntryText, out var date) && date >= MinDate ? date : null; }
            set
            {
                // Null gives an empty entry, which ShowPlaceholder then fills with the placeholder
                // when the box isn't focused.
                SetText(value?.ToString(Format, CultureInfo.InvariantCulture) ?? string.Empty);
                ShowPlaceholder();
                // Raised every time, also when the text written is the same as before.
                OnChanged();
            }
        }

        /// <summary>
        /// True for an empty entry or a valid day.
        /// </summary>
        [Browsable(false)]
        public bool IsDateValid => EntryText.Trim().Length == 0 || (TryParse(EntryText, out var date) && date >= MinDate);

        /// <summary>
        /// The earliest day that counts as a valid entry.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime MinDate { get; set; } = DateTime.MinValue;

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return _textBox.ReadOnly; }
            set { _textBox.ReadOnly = value; }
        }

        /// <summary>
        /// Shown while no date is entered.
        /// </summary>
        /// <summary>
        /// The date with the time of day ("dd.MM.yyyy HH:mm").
        /// </summary>
        [DefaultValue(false)]
        public bool ShowTime { get; set; }

        [DefaultValue("")]
        public string TextNotAssigned
        {
            get { return _textNotAssigned; }
            set
            {
                // The old placeholder is taken out before the text changes, so the box never keeps
                // stale placeholder text.
                HidePlaceholder();
                _textNotAssigned = value ?? string.Empty;
                ShowPlaceholder();
            }
        }

        private string EntryText => _showingPlaceholder ? string.Empty : _textBox.Text;

        private string Format => ShowTime ? "dd.MM.yyyy HH:mm" : "dd.MM.yyyy";

        private bool TryParse(string text, out DateTime? date)
        {
            date = null;
            var trimmed = (text ?? string.Empty).Trim();
            if (trimmed.Length == 0)
            {
                return false;
            }
            // With ShowTime, the text before the first space is parsed as the day and the rest as
            // a TimeSpan. "5.3 14:30" gives day 5 of month 3 in the current year at 14:30. Without
            // a space, the entry is parsed as a day alone, at midnight.
            var space = trimmed.IndexOf(' ');
            if (ShowTime && space > 0)
            {
                if (TryParse(trimmed.Substring(0, space), out var day) && TimeSpan.TryParse(trimmed.Substring(space + 1).Trim(), CultureInfo.InvariantCulture, out var time))
                {
                    date = day.Value.Add(time);
                    return true;
                }
                return false;
            }
            var today = DateTime.Today;
            var parts = trimmed.Split('.');
            try
            {
                // Accepts one to three dot-separated numbers as day, month and year, and takes
                // missing parts from today. "5" means day 5 of the current month and year.
                if (parts.Length >= 1 && parts.Length <= 3 && parts[0].Length > 0)
                {
                    var day = int.Parse(parts[0], CultureInfo.InvariantCulture);
                    var month = parts.Length > 1 && parts[1].Length > 0 ? int.Parse(parts[1], CultureInfo.InvariantCulture) : today.Month;
                    var year = parts.Length > 2 && parts[2].Length > 0 ? int.Parse(parts[2], CultureInfo.InvariantCulture) : today.Year;
                    // Years below 100 get 2000 added, so "5.3.7" gives year 2007.
                    if (year < 100)
                    {
                        year += 2000;
                    }
                    // The DateTime constructor rejects impossible days such as 31.2. The exception
                    // is caught below, and parsing falls through to the culture parser.
                    date = new DateTime(year, month, day);
                    return true;
                }
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            // Last resort: the current culture's parser, with any time of day dropped.
            if (DateTime.TryParse(trimmed, CultureInfo.CurrentCulture, DateTimeStyles.None, out var parsed))
            {
                date = parsed.Date;
                return true;
            }
            return false;
        }

        private void HidePlaceholder()
        {
            if (_showingPlaceholder)
            {
                _showingPlaceholder = false;
                _textBox.Text = string.Empty;
                _textBox.ForeColor = SystemColors.WindowText;
            }
        }

        private void SetText(string text)
        {
            HidePlaceholder();
            _textBox.Text = text;
        }

        private void ShowPlaceholder()
        {
            // The placeholder appears only when the box isn't focused, holds no text and a
            // placeholder is set.
            if (!_textBox.Focused && _textBox.Text.Length == 0 && _textNotAssigned.Length > 0)
            {
                _showingPlaceholder = true;
                _textBox.ForeColor = SystemColors.GrayText;
                _textBox.Text = _textNotAssigned;
            }
        }
    }
}
