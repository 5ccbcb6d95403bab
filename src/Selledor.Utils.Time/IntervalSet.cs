/*
 * Holds values as an array of intervals kept in ascending, non-overlapping order, which the binary
 * search in Find relies on. AddInterval merges a new interval with entries it overlaps or touches.
 * RemoveInterval rebuilds the array, keeping the uncut parts of any interval it cuts. Three
 * delegates decide when two values touch and what lies just after or before a value.
 */
using System;
using System.Collections.Generic;

namespace Selledor.Utils.Time
{
  public class IntervalSet<T> where T: IComparable
  {
    private Interval<T>[] values;
    private int count;
    private MinimalDistance<T> isMinimalDist;
    private NextValue<T> nextValue;
    private PreviousValue<T> previousValue;

    public int Count
    {
      get
      {
        return count;
      }
    }

    /// <summary>
    /// With these defaults only equal values touch, and next/previous return the value itself, so
    /// removing [3, 4] from [1, 6] keeps [1, 3] and [4, 6].
    /// </summary>
    public IntervalSet()
      : this(
      delegate(T a, T b)
      {
        return 0 == a.CompareTo(b);
      },
      delegate(T v)
      {
        return v;
      },
      delegate(T v)
      {
        return v;
      }
      ) { }

    public IntervalSet(MinimalDistance<T> minDistDelegate, NextValue<T> nextValue, PreviousValue<T> previousValue)
    {
      this.values = new Interval<T>[10];
      this.count = 0;
      this.isMinimalDist = minDistDelegate;
      this.nextValue = nextValue;
      this.previousValue = previousValue;
    }

    /// <summary>
    /// On a hit, pos is the containing entry. On a miss, pos is the insertion index: 0 before the
    /// first entry, count after the last, otherwise the first entry lying after v. Here imax is the
    /// lower bound and imin the upper one.
    /// </summary>
    private bool Find(T v, out int pos)
    {
      pos = 0;
      if (count == 0)
        return false;
      if (v < values[0])
      {
        pos = 0;
        return false;
      }
      if (v > values[count - 1])
      {
        pos = count;
        return false;
      }

      int imax = 0;
      int imin = count - 1;
      while (imax <= imin)
      {
        int imid = (imin - imax) / 2 + imax;
        if (values[imid].IsInInterval(v))
        {
          pos = imid;
          return true;
        }
        else if (v < values[imid])
          imin = imid - 1;
        else
          imax = imid + 1;
      }
      pos = imax;
      return false;
    }

    private void InsertValue(int pos, Interval<T> v)
    {
      // Capacity doubles below 128 slots and then grows by 100 at a time: 10, 20, 40, 80, 160,
      // 260.
      if (count >= values.Length)
      {
        //ampliamos el arreglo 
        int newLength = (values.Length < 128) ? values.Length * 2 : values.Length + 100;
        Array.Resize<Interval<T>>(ref values, newLength);
      }
      for (int i = count - 1; i >= pos; i--)
        values[i + 1] = values[i];
      values[pos] = v;
      count++;
    }

    private void RemoveValues(int since, int to)
    {
      int diff = to - since + 1;
      for (int i = to + 1; i < count; i++)
        values[i - diff] = values[i];
      count = count - diff;
    }

    /// <summary>
    /// Collapses entries since..to into slot since holding v; since 1 to 3 turns three entries into
    /// one and lowers count by 2.
    /// </summary>
    private void ReplaceValues(int since, int to, Interval<T> v)
    {
      int diff = to - since;
      for (int i = to + 1; i < count; i++)
        values[i - diff] = values[i];
      count = count - diff;
      values[since] = v;
    }

    public void AddInterval(Interval<T> v)
    {
      int start;
      int to;

      bool startFound = Find(v.Start, out start);
      bool toFound = Find(v.End, out to);
      // A miss right after an interval that ends next to v.Start joins that interval, so with day
      // delegates [1, 4] absorbs a new [5, 7].
      if (!startFound && start > 0 && isMinimalDist(values[start - 1].End, v.Start))
      {
        start--;
        startFound = true;
      }
      if (!toFound && to < count && isMinimalDist(v.End, values[to].Start))
      {
        toFound = true;
      }

      // When both ends fall in the same existing interval, no branch applies and the set stays as
      // it is.
      if (startFound && toFound && start != to)
        ReplaceValues(start, to, new Interval<T>(values[start].Start, values[to].End));
      else if (startFound && !toFound)
        ReplaceValues(start, to - 1, new Interval<T>(values[start].Start, v.End));
      else if (!startFound && toFound)
        ReplaceValues(start, to, new Interval<T>(v.Start, values[to].End));
      else if (!startFound && !toFound)
      {
        if (start != to)
          ReplaceValues(start, to - 1, new Interval<T>(v.Start, v.End));
        else
          InsertValue(start, v);
      }
    }

    /// <summary>
    /// Takes every value of v out of the set; an interval that v cuts keeps the parts on either
    /// side of it.
    /// </summary>
    public void RemoveInterval(Interval<T> v)
    {
      // Each overlapped entry keeps its part before v, ending at previousValue(v.Start), and its
      // part after v, starting at nextValue(v.End). With day delegates, removing [5, 5] from [3,
      // 8] keeps [3, 4] and [6, 8].
      List<Interval<T>> kept = new List<Interval<T>>();
      for (int i = 0; i < count; i++)
      {
        Interval<T> current = values[i];
        if (!current.Overlap(v))
        {
          kept.Add(current);
          continue;
        }
        if (current.Start.CompareTo(v.Start) < 0)
          kept.Add(new Interval<T>(current.Start, previousValue(v.Start)));
        if (current.End.CompareTo(v.End) > 0)
          kept.Add(new Interval<T>(nextValue(v.End), current.End));
      }
      // Kept intervals are already in order, so they are appended at count. A split can leave one
      // more entry than before, and InsertValue grows the array for it.
      count = 0;
      foreach (Interval<T> interval in kept)
        InsertValue(count, interval);
    }

    public bool Contains(T v)
    {
      int i;
      return Find(v, out i);
    }

    /// <summary>
    /// Returns a read-only copy, so later changes to the set do not show in it.
    /// </summary>
    public IList<Interval<T>> GetIntervalList()
    {
      List<Interval<T>> list = new List<Interval<T>>();
      for (int i = 0; i < count; i++)
        list.Add(values[i]);
      return list.AsReadOnly();
    }

    public Interval<T> this[int i]
    {
      get
      {
        if (i < 0 || i >= count)
          throw new IndexOutOfRangeException();
        return values[i];
      }
    }

    public override string ToString()
    {
      if (count == 0)
        return "{}";
      string result = "{";
      for (int i = 0; i < count - 1; i++)
        result += values[i] + ", ";
      result += values[count - 1] + "}";
      return result;
    }

    public override bool Equals(object obj)
    {
      if (!(obj is IntervalSet<T>))
        return false;
      IntervalSet<T> iset = (IntervalSet<T>)obj;

      if (this.count != iset.count)
        return false;

      for (int i = 0; i < count; i++)
      {
        if (!values[i].Equals(iset.values[i]))
          return false;
      }
      return true;
    }


    public override int GetHashCode()
    {
      int result = 0;

      for (int i = 0; i < count - 1; i++)
      {
        result += values[i].GetHashCode();
      }
      return result;
    }
  }
}
