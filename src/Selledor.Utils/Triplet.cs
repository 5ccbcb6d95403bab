/*
 * Extends Pair with a third read-only value and keeps equality and hashing by value over all
 * three. A and B are held and compared by the base class.
 */
using System;
using System.Collections.Generic;

namespace Selledor.Utils
{
    /// <summary>
    /// Three values held together; equal when all three values are equal.
    /// </summary>
    [Serializable]
    public class Triplet<TA, TB, TC> : Pair<TA, TB>
    {
        private readonly TC c;

        public Triplet(TA a, TB b, TC c)
            : base(a, b)
        {
            this.c = c;
        }

        public TC C
        {
            get { return this.c; }
        }

        public override bool Equals(object obj)
        {
            Triplet<TA, TB, TC> other = obj as Triplet<TA, TB, TC>;
            // Only another Triplet with the same type arguments can match here; base.Equals then
            // compares A and B.
            return other != null && base.Equals(obj) && EqualityComparer<TC>.Default.Equals(this.c, other.c);
        }

        public override int GetHashCode()
        {
            // The hash takes in C as well, so triplets that differ only in C mostly land in
            // different buckets.
            return Tools.NulleableHashCode(this.A, this.B, this.c);
        }
    }
}
