/*
 * Stores attributes attached to time points inside one interval, keyed by point in a dictionary
 * sorted by TimeLinePointComparer. AddAttribute creates a point's list on first use and drops
 * points the interval does not contain. The removal and lookup methods all go through
 * AttributesForPoint, which returns the stored list itself or a fresh empty list that is never
 * stored. AttributedPointsBetween relies on the sorted order to stop scanning once it has passed
 * the queried range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Selledor.Utils;
using System.Windows.Forms;

namespace SelleDor.Components.WinForms.TimeLine
{
    public class AttributedTimeLineInterval
    {
        private TimeLineInterval interval;
        /// <summary>
        /// Keys stay in place after their lists are emptied by removal, which is why
        /// AttributedPointsBetween checks each list for emptiness.
        /// </summary>
        private SortedDictionary<ITimeLinePoint, IList<ITimeLinePointAttribute>> dicAttributesForPoints;

        public AttributedTimeLineInterval(TimeLineInterval interval)
        {
            this.interval = interval;
            this.dicAttributesForPoints = new SortedDictionary<ITimeLinePoint, IList<ITimeLinePointAttribute>>(new TimeLinePointComparer());
        }

        public TimeLineInterval Interval
        {
            get { return interval; }
        }

        public void AddAttribute(ITimeLinePoint point, ITimeLinePointAttribute attribute)
        {
            // The check uses the interval given at construction, so attributes for outside points
            // are discarded without any signal.
            if (!interval.Contains(point, true)) return;

            IList<ITimeLinePointAttribute> list;
            if (!dicAttributesForPoints.TryGetValue(point, out list))
            {
                list = new List<ITimeLinePointAttribute>();
                // The list is stored before the Add, so the attribute lands in the dictionary's
                // copy; the same attribute may be added twice.
                dicAttributesForPoints[point] = list;
            }
            list.Add(attribute);
        }

        /// <summary>
        /// List.Remove takes out only the first occurrence, so a duplicated attribute stays once;
        /// returns false when the point has no such attribute.
        /// </summary>
        public bool RemoveAttribute(ITimeLinePoint point, ITimeLinePointAttribute attribute)
        {
            IList<ITimeLinePointAttribute> list = AttributesForPoint(point);
            if (!list.Contains(attribute)) return false;
            list.Remove(attribute);
            return true;
        }

        /// <summary>
        /// Matches are collected first because removing inside the first foreach would invalidate
        /// its enumerator; type equality is reference identity, and the result is true even when
        /// nothing matched.
        /// </summary>
        public bool RemoveAttribute(ITimeLinePoint point, ITimeLinePointAttributeType attributeType)
        {
            IList<ITimeLinePointAttribute> list = AttributesForPoint(point);
            IList<ITimeLinePointAttribute> toRemoveList = new List<ITimeLinePointAttribute>();
            foreach(ITimeLinePointAttribute att in list)
            {
                if (att.Type == attributeType) toRemoveList.Add(att);
            }

            foreach(ITimeLinePointAttribute att in toRemoveList)
            {
                list.Remove(att);
            }
            return true;
        }

        /// <summary>
        /// Returns a new filtered list, so changing it does not touch the stored attributes.
        /// </summary>
        public IList<ITimeLinePointAttribute> AttributesForPoint(ITimeLinePoint point, ITimeLinePointAttributeType attributeType)
        {
            IList<ITimeLinePointAttribute> allMatches = AttributesForPoint(point);
            List<ITimeLinePointAttribute> result = new List<ITimeLinePointAttribute>();
            foreach (ITimeLinePointAttribute att in allMatches)
            {
                if (att.Type == attributeType) result.Add(att);
            }
            return result;
        }

        /// <summary>
        /// Returning the stored list lets both RemoveAttribute overloads edit stored data directly;
        /// an unknown point yields a throwaway empty list.
        /// </summary>
        public IList<ITimeLinePointAttribute> AttributesForPoint(ITimeLinePoint point)
        {
            IList<ITimeLinePointAttribute> list;
            if (!dicAttributesForPoints.TryGetValue(point, out list))
            {
                list = new List<ITimeLinePointAttribute>();
            }
            return list;
        }

        public IList<ITimeLinePoint> AttributedPointsBetween(TimeLineInterval interval, bool bIncludeLeftBound, bool bIncludeRightBound)
        {
            // A null type means points with any attribute qualify.
            return AttributedPointsBetween(interval, null, bIncludeLeftBound, bIncludeRightBound);
        }

        public IList<ITimeLinePoint> AttributedPointsBetween(TimeLineInterval interval, ITimeLinePointAttributeType type, bool bIncludeLeftBound, bool bIncludeRightBound)
        {
            List<ITimeLinePoint> list = new List<ITimeLinePoint>();
            bool bEnterInterval = false;
            bool bNotEmpty;
            foreach (KeyValuePair<ITimeLinePoint, IList<ITimeLinePointAttribute>> kvp in dicAttributesForPoints)
            {
                bNotEmpty = kvp.Value != null && kvp.Value.Count > 0;
                // Keys come in ascending order, so once a point inside the range has been seen,
                // the first point outside ends the loop; e.g. points 1, 3, 5, 7 with range [3,5]
                // both bounds included: 1 skipped, 3 and 5 added, 7 breaks.
                if (interval.Contains(kvp.Key, bIncludeLeftBound, bIncludeRightBound))
                {
                    // A point with an empty list still counts as entering the range but is not
                    // added.
                    bEnterInterval = true;
                    if (bNotEmpty)
                    {
                        if (type == null)
                            list.Add(kvp.Key);
                        else
                        {
                            foreach (ITimeLinePointAttribute att in kvp.Value)
                            {
                                if (att.Type == type)
                                {
                                    list.Add(kvp.Key);
                                    // Stops at the first matching attribute so a point is listed
                                    // once even if several match.
                                    break;
                                }
                            }                            
                        }
                    }
                }
                else if (bEnterInterval) break;
            }
            return list;
        }
    }

    internal class TimeLinePointComparer : IComparer<ITimeLinePoint>
    {
        public int Compare(ITimeLinePoint x, ITimeLinePoint y)
        {
            // Points that are neither smaller nor greater compare equal and therefore share one
            // dictionary key.
            if (x.SmallerThan(y)) return -1;            
            if (x.GreaterThan(y)) return 1;
            return 0;
        }
    }
}
