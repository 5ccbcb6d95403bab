using Selledor.Utils.Time;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// A result control whose chart has axes: it owns the RulerComponent, created when the
    /// control is built, before the subclass's own initialisation runs.
    /// </summary>
    public class BaselineRuleredControl : GenericBaselineResultControl
    {
        protected RulerComponent _ruler;

        public BaselineRuleredControl()
        {
            InitializeRuler();
        }

        /// <summary>
        /// Creates the ruler; subclasses call this first and then set it up.
        /// </summary>
        protected virtual void InitializeRuler()
        {
            _ruler = new RulerComponent();
            _ruler.WorkingCalendar = _workingCalendar;
        }

        /// <summary>
        /// The ruler labels time values against the calendar.
        /// </summary>
        public override void SetCalendar(WorkingCalendar aCalendar)
        {
            base.SetCalendar(aCalendar);
            _ruler.WorkingCalendar = aCalendar;
        }

        public override bool UseCalendar
        {
            get { return base.UseCalendar; }
            set
            {
                base.UseCalendar = value;
                _ruler.UseCalendar = value;
            }
        }

        /// <summary>
        /// Resets the vertical range to zero before a fill widens it to the data.
        /// </summary>
        protected void InitializeRulerFrequencies()
        {
            _ruler.MaxVerticalFrequency = 0;
            _ruler.MinVerticalFrequency = 0;
        }
    }
}
