// Part of the stand-in of the host program (see shared/host-standin.md): constraints a theoretical
// histogram can be checked against.
using System.Collections.Generic;

namespace Sellezo.MelvaRio.Analysis.Structures
{
    /// <summary>
    /// Something that can be checked against constraints.
    /// </summary>
    public interface IConstrainable<T>
    {
        /// <summary>
        /// Checks every constraint; <paramref name="error"/> describes the failures.
        /// </summary>
        bool Validate(out ConstraintError error, params T[] constraints);

        /// <summary>
        /// Checks every constraint.
        /// </summary>
        bool Validate(params T[] constraints);
    }

    /// <summary>
    /// A rule an item must keep.
    /// </summary>
    public interface IConstraint<T>
    {
        /// <summary>
        /// Checks <paramref name="item"/>; on failure <paramref name="result"/> says why.
        /// </summary>
        bool Validate(T item, ref ConstraintResult result);
    }

    /// <summary>
    /// What a failed constraint reports: a message and the sequence areas concerned.
    /// </summary>
    public abstract class ConstraintResult
    {
        /// <summary>
        /// Creates the result.
        /// </summary>
        protected ConstraintResult(string message, List<SequenceArea> areas)
        {
            ErrorMessage = message;
            Areas = areas ?? new List<SequenceArea>();
        }

        /// <summary>
        /// The sequence areas concerned.
        /// </summary>
        public List<SequenceArea> Areas { get; private set; }

        /// <summary>
        /// The message.
        /// </summary>
        public string ErrorMessage { get; private set; }
    }

    /// <summary>
    /// A constraint failure that forbids the item.
    /// </summary>
    public class ConstraintError : ConstraintResult
    {
        /// <summary>
        /// Creates the error.
        /// </summary>
        public ConstraintError(string message, List<SequenceArea> areas)
            : base(message, areas)
        {
        }
    }

    /// <summary>
    /// A constraint failure that only warns.
    /// </summary>
    public class ConstraintWarning : ConstraintResult
    {
        /// <summary>
        /// Creates the warning.
        /// </summary>
        public ConstraintWarning(string message, List<SequenceArea> areas)
            : base(message, areas)
        {
        }
    }
}
