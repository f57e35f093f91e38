namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR
{
    using System;
    using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis;
    using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;

    /// <summary>
    /// Mutation detection method analysis result.
    /// </summary>
    [Serializable]
    public class MutationSiteAnalysisResult : AQAnalysisResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MutationSiteAnalysisResult"/> class.
        /// </summary>
        public MutationSiteAnalysisResult()
            : this(new FrequencyResult(), MutationSiteResultFlag.None, string.Empty, string.Empty, 0, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MutationSiteAnalysisResult"/> class.
        /// </summary>
        /// <param name="frequencyResult">Result.</param>
        /// <param name="result">Mutation detection result.</param>
        /// <param name="wildType">Wild type sequence.</param>
        /// <param name="mutation">Mutation.</param>
        /// <param name="scaleFactor">The scale factor.</param>
        /// <param name="lod">Limit of detection for the site.</param>
        public MutationSiteAnalysisResult(FrequencyResult frequencyResult, MutationSiteResultFlag result, string wildType, string mutation, double scaleFactor, LOD lod)
            : base(frequencyResult, scaleFactor)
        {
            // Every value is kept as given, with no null or range checks.
            this.Result = result;
            this.WildTypeSequence = wildType;
            this.MutatedSequence = mutation;
            // The limit of detection may be null, as the parameterless constructor passes.
            this.LimitOfDetection = lod;
        }

        /// <summary>
        /// Mutation detection result.
        /// </summary>
        public MutationSiteResultFlag Result { get; private set; }
        
        /// <summary>
        /// Wild type sequence.
        /// </summary>
        public string WildTypeSequence { get; private set; }

        /// <summary>
        /// Mutated sequence.
        /// </summary>
        public string MutatedSequence { get; private set; }

        /// <summary>
        /// Limit of detection for the site.
        /// </summary>
        public LOD LimitOfDetection { get; private set; }

        /// <summary>
        /// Serves as a hash function for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer between Int32.MinValue and Int32.MaxValue inclusive that represents the value of this instance.</returns>
        /// <see cref="System.Object.Equals(Object)"/>
        public override int GetHashCode()
        {
            // Only the base hash is used, which keeps equal objects hashing alike because the
            // extra fields compared in Equals can only narrow equality.
            return base.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">Object to compare with.</param>
        /// <returns>true if the specified object is equal to the current object, otherwise false.</returns>
        /// <see cref="System.Object.GetHashCode"/>
        public override bool Equals(object obj)
        {
            MutationSiteAnalysisResult other = obj as MutationSiteAnalysisResult;
            if (other != null)
            {
                // Equality compares the frequency result, flag and both sequences, but not the
                // scale factor or the limit of detection, so two results differing only there
                // count as equal.
                return (other.FrequencyResult == this.FrequencyResult &&
                        other.Result == this.Result &&
                        other.MutatedSequence == this.MutatedSequence &&
                        other.WildTypeSequence == this.WildTypeSequence);
            }

            return false;
        }

        /// <summary>
        /// Returns wildtype frequency in percent.
        /// </summary>
        /// <returns>Wild type frequency in percent.</returns>
        public decimal GetWildTypeFrequency()
        {
            // The first entry whose key equals the wild type sequence wins; comparison is ordinal
            // and case sensitive.
            foreach (var entry in this.FrequencyResult)
            {
                if (entry.Key == this.WildTypeSequence)
                {
                    // Stored frequencies are fractions; a value of 0.125 is returned as 12.5
                    // percent.
                    return entry.Value * 100;
                }
            }

            // A missing wild type entry yields -1 rather than 0, so callers can tell "not found"
            // apart from a measured zero frequency.
            return -1;
        }

        /// <summary>
        /// Returns wildtype frequency in percent.
        /// </summary>
        /// <param name="nrOfDecimals">Number of decimals to show.</param>
        /// <returns>Wild type frequency in percent.</returns>
        public decimal GetWildTypeFrequency(int nrOfDecimals)
        {
            foreach (var entry in this.FrequencyResult)
            {
                if (entry.Key == this.WildTypeSequence)
                {
                    // Rounding follows Math.Round's default banker's rounding, so 12.345 at two
                    // decimals gives 12.34; a negative decimal count throws.
                    return Math.Round(entry.Value * 100, nrOfDecimals);
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns mutation frequency in percent.
        /// </summary>
        /// <returns>Mutation frequency in percent.</returns>
        public decimal GetMutationFrequency()
        {
            // The first entry whose key equals the mutated sequence wins; with a null sequence
            // only a null key could match.
            foreach (var entry in this.FrequencyResult)
            {
                if (entry.Key == this.MutatedSequence)
                {
                    return entry.Value * 100;
                }
            }

            // A missing mutation entry yields 0, unlike the wild type getter's -1, so an absent
            // mutation reads as no mutated signal.
            return 0;
        }

        /// <summary>
        /// Returns mutation frequency in percent.
        /// </summary>
        /// <param name="nrOfDecimals">Number of decimals to show.</param>
        /// <returns>Mutation frequency in percent.</returns>
        public decimal GetMutationFrequency(int nrOfDecimals)
        {
            foreach (var entry in this.FrequencyResult)
            {
                if (entry.Key == this.MutatedSequence)
                {
                    // Same rounding as the wild type overload; 0.04567 with one decimal gives 4.6.
                    return Math.Round(entry.Value * 100, nrOfDecimals);
                }
            }

            return 0;
        }
    }
}
