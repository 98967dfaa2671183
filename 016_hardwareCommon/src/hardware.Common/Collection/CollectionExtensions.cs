using System;
using System.Collections.Generic;
using System.Linq;

namespace hardware.Common.Collection
{
    public static class CollectionExtensions
    {
        /// <summary>
        ///     Определяет, равны ли две последовательности по значениям элементов, используя компаратор по умолчанию.
        /// </summary>
        /// <param name="left">Последовательность элементов для сравнения.</param>
        /// <param name="right">Последовательность элементов для сравнения.</param>
        /// <returns>true, если обе последовательности равны, в противном случае - false.</returns>
        public static bool AreEqual(IEnumerable<object> left, IEnumerable<object> right)
        {
            if (ReferenceEquals(left, right) || left == null && right == null)
            {
                return true;
            }

            if (left == null || right == null)
            {
                return false;
            }

            return left.SequenceEqual(right);
        }

        /// <summary>
        ///     Determines whether two sequences are equal by their elements using the default comparer.
        /// </summary>
        /// <typeparam name="TElement">The type of the elements of source.</typeparam>
        /// <param name="left">The left sequence.</param>
        /// <param name="right">The right sequence.</param>
        /// <returns>True if both sequences are equal, false otherwise.</returns>
        public static bool AreEqual<TElement>(IEnumerable<TElement> left, IEnumerable<TElement> right)
        {
            if (ReferenceEquals(left, right) || left == null && right == null)
            {
                return true;
            }

            if (left == null || right == null)
            {
                return false;
            }

            return left.SequenceEqual(right);
        }

        [Obsolete("Use ToStringHex extenstion method instead to be more consise.")]
        public static string ToHexString(IEnumerable<byte> bytes, string separator)
        {
            if (bytes == null)
            {
                return string.Empty;
            }
            var list = new List<byte>(bytes);
            return string.Join(separator, list.ConvertAll(item => item.ToString("X2")).ToArray());
        }

        public static string ToStringHex(this IEnumerable<byte> bytes, string separator)
        {
            return ToHexString(bytes, separator);
        }

        public static IEnumerable<T[]> Split<T>(this IEnumerable<T> source, int size)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source can't be null.");
            }
            if (size == 0)
            {
                throw new ArgumentOutOfRangeException("Splice size can't be 0.");
            }

            var array = new List<T>(size);
            using (var enumerator = source.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    T item = enumerator.Current;
                    array.Add(item);
                    if (array.Count != size)
                    {
                        continue;
                    }
                    yield return array.ToArray();
                    array = new List<T>(size);
                }
                if (array.Count > 0)
                {
                    yield return array.ToArray();
                }
            }
        }
    }
}
