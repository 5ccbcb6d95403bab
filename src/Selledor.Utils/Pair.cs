/*
 * Holds two read-only values fixed at construction and compares pairs by value. Equals and
 * GetHashCode agree, so two pairs built from equal values find the same entry in a dictionary or
 * set.
 */
using System;
using System.Collections.Generic;

namespace Selledor.Utils
{
    /// <summary>
    /// Two values held together; equal when both values are equal, so a pair can key a dictionary.
    /// </summary>
    [Serializable]
    public class Pair<TA, TB>
    {
        private readonly TA a;
        private readonly TB b;

        public Pair(TA a, TB b)
        {
            this.a = a;
            this.b = b;
        }

        public TA A
        {
            get { return this.a; }
        }

        public TB B
        {
            get { return this.b; }
        }

        public override bool Equals(object obj)
        {
            // A null, an object of another type, or a pair with different type arguments fails the
            // cast and so compares unequal.
            Pair<TA, TB> other = obj as Pair<TA, TB>;
            return other != null
                && EqualityComparer<TA>.Default.Equals(this.a, other.a)
                && EqualityComparer<TB>.Default.Equals(this.b, other.b);
        }

        public override int GetHashCode()
        {
            // Nulls are passed through as they are, so a pair holding a null can still be hashed.
            return Tools.NulleableHashCode(this.a, this.b);
        }

        public override string ToString()
        {
            return "(" + this.a + ", " + this.b + ")";
        }
    }
}
