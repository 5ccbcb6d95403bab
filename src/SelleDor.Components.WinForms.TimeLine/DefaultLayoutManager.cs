/*
 * Implements ITimeLineLayouterManager with zooming turned off: both capability checks report
 * false, and every zoom or fit request returns the layouter it was given, so the layout never
 * changes.
 */
namespace SelleDor.Components.WinForms.TimeLine
{
    public class DefaultLayoutManager : ITimeLineLayouterManager
    {
        public bool CanZoomIn(TimeLineInterval interval, TimeLineLayouter currentLayouter)
        {
            return false;
        }

        public bool CanZoomOut(TimeLineInterval interval, TimeLineLayouter currentLayouter)
        {
            return false;
        }

        public TimeLineLayouter ZoomIn(TimeLineInterval Interval, TimeLineLayouter currentLayouter)
        {
            return currentLayouter;
        }

        public TimeLineLayouter ZoomOut(TimeLineInterval Interval, TimeLineLayouter currentLayouter)
        {
            return currentLayouter;
        }

        /// <summary>
        /// The width and the from/to points are ignored, so fitting cannot change the layouter
        /// either.
        /// </summary>
        public TimeLineLayouter FitZoomTo(TimeLineInterval interval, TimeLineLayouter currentLayouter, int iWidth, ITimeLinePoint from, ITimeLinePoint to)
        {
            return currentLayouter;
        }
    }
}
