/*
 * Holds a journal number window Begin..End that is kept within 1..Max and always has End at or
 * above Begin. Jump operations move the window by its own width or to either end, and four flags
 * report whether a move left or right is still possible. Setting Begin, End or Max triggers the
 * clamping, the pull on the opposite bound, and the refresh of the flags, raising change
 * notifications for the bound controls.
 */
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;
using BellaZo.Base.ReportJournal.Properties;

namespace BellaZo.Base.ReportJournal
{
    public sealed class ViewModelNumericRange : TemplateModel
    {
        public int Begin
        {
            get
            {
                return _begin;
            }

            set
            {
                // Clamped into 1..Max. If Max is 0 or less, the result is still 1.
                int result = Math.Max(1, Math.Min(value, Max));
                if (_begin != result)
                {
                    _begin = result;

                    OnPropertyChanged(nameof(Begin));
                    // Pushes End up when Begin passes it. The End setter then finds End equal to
                    // Begin and does not move Begin again, so the recursion stops.
                    if (End < Begin)
                        End = Begin;

                    UpdateEnabled();
                }
            }
        }

        public bool EnabledJumpLeft
        {
            get
            {
                return _enabledJumpLeft;
            }

            set
            {
                if (_enabledJumpLeft != value)
                {
                    _enabledJumpLeft = value;

                    OnPropertyChanged(nameof(EnabledJumpLeft));
                }
            }
        }

        public bool EnabledJumpMax
        {
            get
            {
                return _enabledJumpMax;
            }

            private set
            {
                if (_enabledJumpMax != value)
                {
                    _enabledJumpMax = value;

                    OnPropertyChanged(nameof(EnabledJumpMax));
                }
            }
        }

        public bool EnabledJumpMin
        {
            get
            {
                return _enabledJumpMin;
            }

            private set
            {
                if (_enabledJumpMin != value)
                {
                    _enabledJumpMin = value;

                    OnPropertyChanged(nameof(EnabledJumpMin));
                }
            }
        }

        public bool EnabledJumpRight
        {
            get
            {
                return _enabledJumpRight;
            }

            private set
            {
                if (_enabledJumpRight != value)
                {
                    _enabledJumpRight = value;

                    OnPropertyChanged(nameof(EnabledJumpRight));
                }
            }
        }

        public int End
        {
            get
            {
                return _end;
            }

            set
            {
                int result = Math.Max(1, Math.Min(value, Max));
                if (_end != result)
                {
                    _end = result;

                    OnPropertyChanged(nameof(End));
                    // This mirrors the Begin setter: lowering End below Begin drags Begin down
                    // with it.
                    if (End < Begin)
                        Begin = End;

                    UpdateEnabled();
                }
            }
        }

        public int Max
        {
            get
            {
                return _max;
            }

            set
            {
                if (_max != value)
                {
                    _max = value;

                    // The window is brought under the new maximum before Max is announced, so
                    // listeners see a range that already fits.
                    UpdateBeginEnd();

                    OnPropertyChanged(nameof(Max));
                    // The boxes bound to the range clamp their values to a maximum of 0 (a client
                    // without journal numbers); above it they show the range again.
                    if (_max > 0)
                    {
                        OnPropertyChanged(nameof(Begin));
                        OnPropertyChanged(nameof(End));
                    }

                    UpdateEnabled();
                }
            }
        }

        public void JumpLeft()
        {
            // Width counts both ends. For 101..200 it is 100, and 1 is greater than 0, so the
            // window becomes 1..100. Begin is lowered first, so End never drops below it on the
            // way.
            int width = End - Begin + 1;

            if (Begin - width > 0)
            {
                Begin -= width;
                End -= width;
            }
            else
                JumpMin();
        }

        public void JumpMax()
        {
            // Here the width is the difference only. With Max 250 and 1..100 it is 99, giving End
            // 250 and Begin 151, a window of the same size.
            int width = End - Begin;

            End = Max;
            Begin = End - width;
        }

        public void JumpMin()
        {
            int width = End - Begin;

            // Begin is set first, then End, which is clamped by Max. A width larger than Max
            // leaves the window at 1..Max.
            Begin = 1;
            End = Begin + width;
        }

        public void JumpRight()
        {
            int width = End - Begin + 1;

            // End is raised before Begin, so Begin never overtakes it. For 1..100 with Max 250,
            // the window moves to 101..200, and a further move would go past 250, so JumpMax is
            // used instead.
            if (End + width <= Max)
            {
                End += width;
                Begin += width;
            }
            else
                JumpMax();
        }

        private void UpdateBeginEnd()
        {
            int width = End - Begin;

            // Keeps the width while sliding the window under Max. For 101..200 with Max 150, the
            // result is 51..150. A window wider than Max starts at 1.
            if (End > Max)
            {
                End = Max;
                Begin = Math.Max(1, End - width);
            }
        }

        private void UpdateEnabled()
        {
            // Left moves are possible while the window does not start at 1, and right moves while
            // it ends below Max.
            EnabledJumpMin = Begin > 1;
            EnabledJumpLeft = Begin > 1;
            EnabledJumpRight = End < Max;
            EnabledJumpMax = End < Max;
        }

        private bool _enabledJumpLeft;
        private bool _enabledJumpMax;
        private bool _enabledJumpMin;
        private bool _enabledJumpRight;
        /// <summary>
        /// Starts as 1..100 with an unbounded Max, so no clamping happens until a real last journal
        /// number arrives.
        /// </summary>
        private int _begin = 1;
        private int _end = 100;
        private int _max = int.MaxValue;
    }
}
