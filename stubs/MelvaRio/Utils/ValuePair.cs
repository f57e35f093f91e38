// Part of the stand-in of the host program (see shared/host-standin.md): a mutable pair of values.
namespace Sellezo.MelvaRio.Utils
{
    /// <summary>
    /// Two values kept together, e.g. a check limit and a fail limit, or the least and the greatest
    /// ideal peak height of a dispensation. A class, so list elements can be changed in place.
    /// </summary>
    public class ValuePair<T1, T2>
    {
        /// <summary>
        /// Creates the pair.
        /// </summary>
        public ValuePair(T1 value1, T2 value2)
        {
            Value1 = value1;
            Value2 = value2;
        }

        /// <summary>
        /// The first value.
        /// </summary>
        public T1 Value1 { get; set; }

        /// <summary>
        /// The second value.
        /// </summary>
        public T2 Value2 { get; set; }
    }
}
