// Part of the stand-in of the host program (see shared/host-standin.md): analysis methods, their in
// data and results.
using System;
using System.Collections.Generic;
using System.Reflection;
using Sellezo.MelvaRio.Exceptions;

namespace Sellezo.MelvaRio.Analysis.AnalysisMethods
{
    /// <summary>
    /// An analysis method the host runs on a well.
    /// </summary>
    public interface IAnalysisMethod
    {
        /// <summary>The version of the method.</summary>
        Version Version { get; }

        /// <summary>Runs the method on the in data and fills the result.</summary>
        IAnalysisMethodResult Run(IAnalysisMethodInData analysisMethodInData, IAnalysisMethodParameters analysisMethodParameters, IAnalysisMethodResult analysisMethodResult);
    }

    /// <summary>
    /// In data of an analysis method.
    /// </summary>
    public interface IAnalysisMethodInData
    {
    }

    /// <summary>
    /// Parameters of an analysis method.
    /// </summary>
    public interface IAnalysisMethodParameters
    {
    }

    /// <summary>
    /// The result of an analysis method.
    /// </summary>
    public interface IAnalysisMethodResult
    {
    }

    /// <summary>
    /// The result of a method that characterises a pyrogram by regions and sites.
    /// </summary>
    public interface IPyrogramCharacterisationMethodResult : IAnalysisMethodResult
    {
        /// <summary>The number of regions of the scaled theoretical histogram.</summary>
        int GetNrOfRegions();

        /// <summary>The expected heights (trace units) of the dispensations of a region.</summary>
        decimal[] GetRegionCompensatedTheoreticalHistograms(int region);

        /// <summary>The quality of each site.</summary>
        List<Sellezo.MelvaRio.Analysis.Structures.Quality> GetSiteQualites();
    }

    /// <summary>
    /// The measured data of one well.
    /// </summary>
    public class AnalysisInData : IAnalysisMethodInData, IRunDataProvider
    {
        /// <summary>
        /// Keeps the trace and the dispensations (order with E and S, one moment per letter).
        /// </summary>
        public AnalysisInData(double[] intensities, int[] timeStamps, int[] dispMoments, string dispOrder)
        {
            Intensities = intensities;
            TimeStamps = timeStamps;
            DispMoments = dispMoments;
            DispOrder = dispOrder;
        }

        /// <summary>The trace: one intensity per time stamp.</summary>
        public double[] Intensities { get; private set; }

        /// <summary>The times of the trace samples (ms).</summary>
        public int[] TimeStamps { get; private set; }

        /// <summary>The moment of each letter of the dispensation order (ms).</summary>
        public int[] DispMoments { get; private set; }

        /// <summary>The whole dispensation order, E and S included.</summary>
        public string DispOrder { get; private set; }
    }

    /// <summary>
    /// The measured data of one well and the sequence to analyze in it.
    /// </summary>
    public class VarablePositionAnalysisMethodInData : AnalysisInData
    {
        /// <summary>
        /// Keeps the data and the sequence to analyze (text, see Structures.Sequence).
        /// </summary>
        public VarablePositionAnalysisMethodInData(double[] intensities, int[] timeStamps, int[] dispMoments, string dispOrder, string sequenceToAnalyze)
            : base(intensities, timeStamps, dispMoments, dispOrder)
        {
            SequenceToAnalyze = sequenceToAnalyze;
        }

        internal string SequenceToAnalyze { get; private set; }
    }

    /// <summary>
    /// Base of the analysis methods: name, version, and the check of the assemblies the method
    /// needs.
    /// </summary>
    public abstract class BaseAnalysisMethod
    {
        /// <summary>The method's name.</summary>
        protected string m_name;

        /// <summary>The method's version.</summary>
        protected Version m_version;

        /// <summary>Required version per assembly name.</summary>
        protected Dictionary<string, Version> m_requiredAssemblyVersions = new Dictionary<string, Version>();

        /// <summary>
        /// The method's name.
        /// </summary>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// The method's version.
        /// </summary>
        public Version Version
        {
            get { return m_version; }
        }

        /// <summary>
        /// Keeps a failed analysis on its result, where the host reads it.
        /// </summary>
        protected static void HandleAnalysisException(IAnalysisMethodResult result, MelvaRioException exception)
        {
            AQAnalysis.AQAnalysisMethodResult aqResult = result as AQAnalysis.AQAnalysisMethodResult;
            if (aqResult != null)
            {
                aqResult.AnalysisError = exception;
            }
        }

        /// <summary>
        /// Checks every referenced assembly whose name is listed in
        /// <see cref="m_requiredAssemblyVersions"/>: its major, minor and build numbers must be the
        /// required ones (the revision is not compared).
        /// </summary>
        /// <exception cref="MelvaRioAnalysisException">A listed assembly has another version.</exception>
        protected void VerifyAssemblyVersions(AssemblyName[] referencedAssemblies)
        {
            foreach (AssemblyName assembly in referencedAssemblies ?? new AssemblyName[0])
            {
                Version required;
                if (assembly != null && m_requiredAssemblyVersions.TryGetValue(assembly.Name, out required) && required != null)
                {
                    Version actual = assembly.Version;
                    if (actual == null || actual.Major != required.Major || actual.Minor != required.Minor || actual.Build != required.Build)
                    {
                        throw new MelvaRioAnalysisException("Assembly " + assembly.Name + " has version " + actual + ", " + Name + " needs " + required);
                    }
                }
            }
        }
    }
}
