/*
 * Factories that create portfolio serializers and deserializers. Each deserializer receives the
 * factory's current default calendar and calendar factory, and the interval-based subclass fills
 * in both when it is constructed.
 */
using Selledor.Utils.Time;
using Selledor.Baseline.Parsers.XMLExport;

namespace Selledor.Baseline.Parsers
{
	public class PortfolioSerializationFactory : IPortfolioSerializationFactory
	{
		private WorkingCalendarFactory calendarFactory;
		public WorkingCalendarFactory CalendarFactory { get { return calendarFactory; } set { calendarFactory = value; } }
		private WorkingCalendar defaultCalendar;
		public WorkingCalendar DefaultCalendar { get { return defaultCalendar; } set { defaultCalendar = value; } }

		public PortfolioSerializer NewSerializer()
		{
			return new PortfolioSerializer();
		}
		public PortfolioDeserializer NewDeserializer()
		{
			return new PortfolioDeserializer(defaultCalendar, calendarFactory);
		}
	}
	public class IntervalBasedCalendarPortfolioSerializationFactory : PortfolioSerializationFactory
	{
		public IntervalBasedCalendarPortfolioSerializationFactory()
		{
			CalendarFactory = new IntervalBasedWorkingCalendarFactory();
			// The default calendar comes from the factory assigned on the line above, so these two
			// assignments must stay in this order.
			DefaultCalendar = CalendarFactory.NewCalendar();
		}
	}
}
