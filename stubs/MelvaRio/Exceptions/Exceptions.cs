// Part of the stand-in of the host program (see shared/host-standin.md): the host's exception types
// that the plug-ins throw and catch.
using System;

namespace Sellezo.MelvaRio.Exceptions
{
    /// <summary>
    /// Base of the host's own exceptions; the plug-ins catch it to keep a failed analysis on its
    /// result or to report a failed page.
    /// </summary>
    [Serializable]
    public class MelvaRioException : Exception
    {
        /// <summary>
        /// Creates the exception with its message.
        /// </summary>
        public MelvaRioException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// An analysis method refused its input or a version check failed.
    /// </summary>
    [Serializable]
    public class MelvaRioAnalysisException : MelvaRioException
    {
        /// <summary>
        /// Creates the exception with its message.
        /// </summary>
        public MelvaRioAnalysisException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// An analysis step could not work on its data.
    /// </summary>
    [Serializable]
    public class AnalysisException : MelvaRioException
    {
        /// <summary>
        /// Creates the exception with its message.
        /// </summary>
        public AnalysisException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// A sequence broke a constraint of the theoretical histogram.
    /// </summary>
    [Serializable]
    public class SequenceConstraintException : MelvaRioException
    {
        /// <summary>
        /// Creates the exception with its message.
        /// </summary>
        public SequenceConstraintException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// A sequence has more allele sequences than the allele combinations may follow at once.
    /// </summary>
    [Serializable]
    public class ToManyAllelesException : MelvaRioException
    {
        /// <summary>
        /// Creates the exception with its message.
        /// </summary>
        public ToManyAllelesException(string message)
            : base(message)
        {
        }
    }
}
