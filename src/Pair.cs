/*
 * Keeps two read-only values and bases both equality and hashing on them, using the default
 * comparer of each type argument.
 */
using System.Collections.Generic;

namespace Assets.Game.Scripts.Helpers
{
    /// <summary>
    /// Two values compared by value, so a new pair finds the same Dictionary entry.
    /// </summary>
    public class Pair<T1, T2>
    {
        private readonly T1 first;
        private readonly T2 second;

        public Pair(T1 first, T2 second)
        {
            this.first = first;
            this.second = second;
        }

        public override bool Equals(object obj)
        {
            Pair<T1, T2> other = obj as Pair<T1, T2>;
            // The as cast yields null for any other type, including a Pair with other type
            // arguments, so such objects are never equal.
            return other != null && EqualityComparer<T1>.Default.Equals(first, other.first) && EqualityComparer<T2>.Default.Equals(second, other.second);
        }

        public override int GetHashCode()
        {
            // Multiplying the first hash by 31 makes order count: hashes 2 and 5 give 2 * 31 + 5 =
            // 67, while 5 and 2 give 157.
            return EqualityComparer<T1>.Default.GetHashCode(first) * 31 + EqualityComparer<T2>.Default.GetHashCode(second);
        }
    }
}
