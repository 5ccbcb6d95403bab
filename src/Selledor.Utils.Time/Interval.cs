/*
 * Represents a closed range of comparable values whose bounds are fixed at construction. It offers
 * membership, overlap and containment tests, plus union, intersection and before/after operators.
 * IntervalSet stores these ranges and binary-searches them with the comparison operators, and the
 * working calendar uses them for day ranges.
 */
using System;

namespace Selledor.Utils.Time
{
  public struct Interval<T> where T : IComparable
  {
    private T start;
    private T end;

    public T Start
    {
      get
      {
        return start;
      }
    }

    public T End
    {
      get
      {
        return end;
      }
    }



    public Interval(T start, T end)
    {
      // Equal bounds are allowed and give a single-value range such as [5, 5]; a start after the
      // end throws.
      if (start.CompareTo(end) > 0)
        throw new ArgumentException(String.Format("The start date must be smaller or equal than the end date: [{0},{1}]", start, end));
      this.start = start;
      this.end = end;
    }

    public Interval(Interval<T> interval)
    {
      this.start = interval.start;
      this.end = interval.end;
    }


    public bool IsInInterval(T value)
    {
      return (start.CompareTo(value) <= 0) && end.CompareTo(value) >= 0;
    }

    public bool Overlap(Interval<T> b)
    {
      // Checking all four endpoints catches partial overlap and either interval enclosing the
      // other. Because bounds are inclusive, [1, 3] and [3, 5] overlap at 3, while [1, 3] and [4,
      // 5] do not.
      return IsInInterval(b.start) || IsInInterval(b.end) || b.IsInInterval(start) || b.IsInInterval(end);
    }

    public bool Includes(Interval<T> b)
    {
      return IsInInterval(b.start) && IsInInterval(b.end);
    }

    //Interval union
    public static Interval<T> operator |(Interval<T> a, Interval<T> b)
    {
      if (!a.Overlap(b))
        throw new ArgumentException(String.Format("Intervals must overlap: {0} | {1}", a, b));
      // The union spans the smaller start to the larger end, so [1, 3] | [2, 6] gives [1, 6].
      // Disjoint inputs throw instead of covering the gap between them.
      return new Interval<T>(min(a.start, b.start), max(a.end, b.end));
    }

    //Interval intersection
    public static Interval<T> operator &(Interval<T> a, Interval<T> b)
    {
      if (!a.Overlap(b))
        throw new ArgumentException(String.Format("Intervals must overlap: {0} & {1}", a, b));
      return new Interval<T>(max(a.start, b.start), min(a.end, b.end));
    }

    //Compare an interval with a value
    public static bool operator >(Interval<T> interval, T b)
    {
      // These operators compare position, not membership: interval > v means the whole interval
      // lies after v. A v inside the interval makes every one of the four operators false.
      return interval.start.CompareTo(b) > 0;
    }

    //Compare an interval with a value
    public static bool operator <(Interval<T> interval, T b)
    {
      return interval.end.CompareTo(b) < 0;
    }

    //Compare an interval with a value
    public static bool operator >(T b, Interval<T> interval)
    {
      return interval.end.CompareTo(b) < 0;
    }

    //Compare an interval with a value
    public static bool operator <(T b, Interval<T> interval)
    {
      return interval.start.CompareTo(b) > 0;
    }



    private static T max(T a, T b)
    {
      if (a.CompareTo(b) < 0)
        return b;
      else
        return a;
    }

    private static T min(T a, T b)
    {
      if (a.CompareTo(b) < 0)
        return a;
      else
        return b;
    }

    public override bool Equals(object obj)
    {
      if (!(obj is Interval<T>))
        return false;
      Interval<T> a = (Interval<T>)obj;
      return start.CompareTo(a.start) == 0 && end.CompareTo(a.end) == 0;
    }

    public override int GetHashCode()
    {
      return start.GetHashCode() + end.GetHashCode();
    }

    public override string ToString()
    {
      return string.Format("[{0}, {1}]", start, end);
    }
  }
}
