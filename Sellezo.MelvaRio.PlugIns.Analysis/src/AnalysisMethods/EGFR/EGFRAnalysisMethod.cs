/*
 * Runs the EGFR analysis. Run checks assembly versions and argument types, then PerformAnalysis
 * runs one full pyrogram analysis for each sequence listed in the setup. Before each analysis,
 * SetCurrentSetup rewrites a setup built from the input, so that its wild type and limits of
 * detection are keyed by the alleles at that sequence's polymorphic position. The shared
 * parameters also get that sequence's user-defined quality and scale peaks. PerformSingleAnalysis
 * chains the steps and runs each one only when the results it needs exist. The per-sequence
 * results are named by mutation and sorted by frequency or by pattern.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Text;
using Sellezo.MelvaRio.Analysis.AnalysisMethods;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.AQAnalysis.CalculateQuality;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.ComputeScaleAndDropOff;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.CompensateTheoreticalHistogram;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.CreateTheoreticalHistogram;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.DetermineUseOfPeaks;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.MeasureBaseLine;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.ParseSequence;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.PeakCharacterisation;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.PolymorphismCalculation;
using Sellezo.MelvaRio.Analysis.Calc;
using Sellezo.MelvaRio.Analysis.Structures;
using Sellezo.MelvaRio.Exceptions;
using Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.Utils;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisMethods.EGFR
{
    /// <summary>
    /// Analysis method plug-in whose name comes from the executing assembly and whose version is
    /// supplied by the caller.
    /// </summary>
    public class EGFRAnalysisMethod : BaseAnalysisMethod, IAnalysisMethod
    {
        #region Constructors

        /// <summary>
        /// Registers six required assemblies, each against the version given here. Run calls
        /// VerifyAssemblyVersions with the referenced assemblies before anything else.
        /// </summary>
        public EGFRAnalysisMethod(Version requiredVersion)
        {
            m_name = Assembly.GetExecutingAssembly().GetName().Name;
            m_version = requiredVersion;
            m_requiredAssemblyVersions.Add("MelvaRioAnalysis", Version);
            m_requiredAssemblyVersions.Add("InitialAnalysisSteps", Version);
            m_requiredAssemblyVersions.Add("GeneralAnalysisSteps", Version);
            m_requiredAssemblyVersions.Add("VariablePositionAnalysisSteps", Version);
            m_requiredAssemblyVersions.Add("AQAnalysisSteps", Version);
            m_requiredAssemblyVersions.Add("AQAnalysisMethod", Version);
        }

        /// <summary>
        /// Version property of Analysis method version
        /// </summary>
        Version IAnalysisMethod.Version
        {
            // Explicit interface member that returns the same Version as the class.
            get { return Version; }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Run an EGFR analysis.
        /// Input and output parameters are type dependent.
        /// </summary>
        /// <param name="analysisMethodInData">is of type IEGFRAnalysisMethodInData</param>
        /// <param name="analysisMethodParameters">is of type IEGFRAnalysisMethodParameters</param>
        /// <param name="analysisMethodResult">is of type EGFRAnalysisMethodResult</param>
        /// <returns>The analysis method result filled with the analysis results</returns>
        public IAnalysisMethodResult Run(IAnalysisMethodInData analysisMethodInData, IAnalysisMethodParameters analysisMethodParameters, IAnalysisMethodResult analysisMethodResult)
        {
            VerifyAssemblyVersions(Assembly.GetExecutingAssembly().GetReferencedAssemblies());

            #region checking/checking input parameters
            // These three checks make the casts below valid. Each wrong type throws
            // MelvaRioAnalysisException naming the actual type.
            if (!(analysisMethodResult is EGFRAnalysisMethodResult))
            {
                throw new MelvaRioAnalysisException("Wrong in data type (" + analysisMethodResult.GetType().ToString() +
                                                     ") in EGFR analysis method");
            }

            if (!(analysisMethodInData is IEGFRAnalysisMethodInData))
            {
                throw new MelvaRioAnalysisException("Wrong in data type (" + analysisMethodInData.GetType().ToString() +
                                                     ") in EGFR analysis method");
            }

            if (!(analysisMethodParameters is IEGFRAnalysisMethodParameters))
            {
                throw new MelvaRioAnalysisException("Wrong parameter type (" + analysisMethodParameters.GetType().ToString() +
                                                     ") in EGFR analysis method");
            }

            #endregion

            #region running analysis
            IEGFRAnalysisMethodInData egfrAnalysisMethodInData = (IEGFRAnalysisMethodInData)analysisMethodInData;
            IEGFRAnalysisMethodParameters egfrAnalysisMethodParameters = (IEGFRAnalysisMethodParameters)analysisMethodParameters;
            EGFRAnalysisMethodResult egfrAnalysisMethodResult = (EGFRAnalysisMethodResult)analysisMethodResult;

            // Name and version are stamped before the analysis, so they are on the caller's result
            // object even if PerformAnalysis throws.
            egfrAnalysisMethodResult.AnalysisMethodVersion = Version;
            egfrAnalysisMethodResult.AnalysisMethodName = Name;

            List<IEGFRAnalysisResult> results = PerformAnalysis(egfrAnalysisMethodInData, egfrAnalysisMethodParameters);

            // Replaces the results list; it is empty when the setup has no sequences to analyze.
            egfrAnalysisMethodResult.AnalysisResults = results;

            return egfrAnalysisMethodResult;
            #endregion
        }

        /// <summary>
        /// Runs one single analysis per entry of MutationsAndSequencesToAnalyze and collects the
        /// results. Each entry's key is the sequence to analyze and its value is the mutation name.
        /// </summary>
        private List<IEGFRAnalysisResult> PerformAnalysis(IEGFRAnalysisMethodInData egfrAnalysisMethodInData,
                                                         IEGFRAnalysisMethodParameters parameters)
        {
            IEGFRAssaySetupProvider currentSetup = egfrAnalysisMethodInData.AssaySetup;
            //Preparer the result ...
            List<IEGFRAnalysisResult> res = new List<IEGFRAnalysisResult>();

            //Storing the wild type ...
            string wt = currentSetup.WildType;

            // With no sequences to analyze, an empty list is returned and no sorting is done.
            if (currentSetup.MutationsAndSequencesToAnalyze.Count > 0)
            {
                //Factorize the analysis
                //First: Copy the setup
                EGFRAnalysisAssaySetup newSetup = new EGFRAnalysisAssaySetup(egfrAnalysisMethodInData.AssaySetup);              
                
                //Second: Update the analysis
                foreach (KeyValuePair<string, string> item in newSetup.MutationsAndSequencesToAnalyze)
                {
                    // The key is parsed here only so that SetCurrentSetup can find its polymorphic
                    // position and the flanking text around it.
                    Sequence s = new Sequence(item.Key);
                    // The same newSetup is rewritten on each pass. wt is the input's wild type,
                    // captured before the loop, so comparisons never see an allele stored in
                    // newSetup.WildType on an earlier pass. The lod table passed in is the input
                    // setup's, looked up by full sequence.
                    SetCurrentSetup(wt, s, egfrAnalysisMethodInData.AssaySetup.LimitOfDetection, ref newSetup); //Update the limit of detection

                    //Update the analysis
                    EGFRAnalysisInData egfrInData = new EGFRAnalysisInData(egfrAnalysisMethodInData.Intensities,
                                                                          egfrAnalysisMethodInData.TimeStamps,
                                                                          egfrAnalysisMethodInData.DispMoments,
                                                                          egfrAnalysisMethodInData.DispOrder,
                                                                          newSetup, item.Key);

                    // The parameters object is shared and changed per sequence. When QualityPeaks
                    // or NormalizationPeaks is null, the peaks already set in the parameters stay
                    // in place.
                    if (currentSetup.QualityPeaks != null)
                    {
                        parameters.DetermineUseOfPeaksParameters.UserDefinedQualityPeaks = currentSetup.QualityPeaks[item.Key];
                    }

                    if (currentSetup.NormalizationPeaks != null)
                    {
                        parameters.DetermineUseOfPeaksParameters.UserDefinedScalePeaks = currentSetup.NormalizationPeaks[item.Key];
                    }

                    //Analyze ...
                    IEGFRAnalysisResult a = PerformSingleAnalysis(egfrInData, parameters);
                    // The entry's value labels the result with its mutation name.
                    a.MutationName = item.Value;
                    res.Add(a);
                }

                //Third: Sorting the result ...
                if (egfrAnalysisMethodInData.AssaySetup.ResultSortProperty == ResultSortProperty.FREQUENCY)
                    res.Sort(new EGFRAnalysisResultCompareFrequency());
                else
                    res.Sort(new EGFRAnalysisResultComparePattern());
            }

            // The list is sorted by frequency when ResultSortProperty is FREQUENCY, and by pattern
            // for any other value.
            return res;
        }


        /// <summary>
        /// Reset the setup to conform with the mutation to analzye
        /// </summary>
        /// <param name="wildType">The wild type</param>
        /// <param name="s2a">The mutation to analyze</param>
        /// <param name="lod">The limit of detection</param>
        /// <param name="setup">the current setup </param>
        protected static void SetCurrentSetup(string wildType, Sequence s2a, Dictionary<string, LOD> lod, ref  EGFRAnalysisAssaySetup setup)
        {
            
            // Splits the parsed sequence at its polymorphism. Plain subsequences before it build
            // preMut, those after it build postMut, and the polymorphism supplies the alleles.
            StringBuilder preMut = new StringBuilder(); 
            StringBuilder postMut = new StringBuilder(); 
            bool isPre = true;
            StringCollection mutCollection = null;
            foreach (SubSequence s in s2a.SubSequences)
            {
                if (s is Polymorphism)
                {
                    mutCollection = s.Alleles;
                    isPre = false;
                }
                else if (isPre)
                    preMut.Append(s.Representation);
                else
                    postMut.Append(s.Representation);
            }

            // Without a polymorphism, the setup is left unchanged.
            if (mutCollection != null)
            {
                // Example: preMut "AC", alleles G and T, postMut "TT", wild type "ACGTT". G
                // rebuilds the wild type and becomes setup.WildType; T gives "ACTTT" and stores
                // lod["ACTTT"] under key "T". A full sequence missing from lod throws
                // KeyNotFoundException. If no allele matches the wild type, WildType keeps its
                // previous value.
                setup.LimitOfDetection.Clear();
                foreach (string mut in mutCollection)
                {
                    string analyzeMut = preMut + mut + postMut;
                    if (analyzeMut.Equals(wildType))
                        setup.WildType = mut;
                    else
                        setup.LimitOfDetection.Add(mut, lod[analyzeMut]);
                }
            }
        }
        /// <summary>
        /// Runs the step chain for one sequence. The returned result holds every step that produced
        /// a non-null result. A null argument throws before the try block.
        /// </summary>
        protected IEGFRAnalysisResult PerformSingleAnalysis(EGFRAnalysisInData inData, IEGFRAnalysisMethodParameters parameters)
        {
            EGFRAnalysisResult res = new EGFRAnalysisResult();
            if (inData == null)
            {
                throw new ArgumentNullException("inData");
            }

            try
            {
                // Empty measured data gives a result without step results.
                if ((inData.DispMoments.Length > 0) &&
                    (inData.DispOrder.Length > 0) &&
                    (inData.Intensities.Length > 0) &&
                    (inData.TimeStamps.Length > 0))
                {
                    // Parse the Sequence of the assay to create the theoretical sequence.
                    var prsInData = new ParseSequenceInData(inData);
                    // Parsing only feeds the theoretical histogram; the baseline branch below runs
                    // even when parsing yields null.
                    res.ParseSequenceAnalysisResult = ParseSequenceAnalysis.Calculate(prsInData, parameters.ParseSequenceParameters);

                    if (res.ParseSequenceAnalysisResult != null)
                    {
                        // Create the theoretical histogram based on the parsed S2A of the assay sequence
                        // and the measured data and setup from the Pyrogram.
                        var createTheoHistogramInData = new CreateTheoreticalHistogramInData(inData, res.ParseSequenceAnalysisResult.ParsedS2A);
                        // The EGFR-specific histogram step is used here in place of the shared
                        // one.
                        res.CreateTheoreticalHistogramResult = EGFRCreateTheoreticalHistogramAnalysis.Calculate(createTheoHistogramInData,
                                                                                                               parameters.CreateTheoreticalHistogramParameters);
                    }

                    var measureBaseLineInData = new MeasureBaseLineInData(inData);
                    res.MeasureBaseLineAnalysisResult = MeasureBaseLineAnalysis.Calculate(measureBaseLineInData, parameters.MeasureBaseLineParameters);

                    if (res.MeasureBaseLineAnalysisResult != null)
                    {
                        // PeakCharacterisation need a valid base line
                        var peakCharacterisationInData = new PeakCharacterisationInData(inData, res.MeasureBaseLineAnalysisResult);
                        res.PeakCharacterisationAnalysisResult = PeakCharacterisationAnalysis.Calculate(peakCharacterisationInData, parameters.PeakCharacterisationParameters);
                    }

                    // Peak usage needs both branches: the theoretical histogram and the
                    // characterised peaks.
                    if ((res.CreateTheoreticalHistogramResult != null) && (res.PeakCharacterisationAnalysisResult != null))
                    {
                        var determineUseOfPeaksInData = new DetermineUseOfPeaksInData(res.CreateTheoreticalHistogramResult.TheoreticalHistogram, res.PeakCharacterisationAnalysisResult);
                        res.DetermineUseOfPeaksResult = DetermineUseOfPeaksAnalysis.Calculate(determineUseOfPeaksInData, parameters.DetermineUseOfPeaksParameters);
                    }

                    if (res.CreateTheoreticalHistogramResult != null)
                    {
                        var compensateTheoreticalHistogramInData = new CompensateTheoreticalHistogramInData(res.CreateTheoreticalHistogramResult.TheoreticalHistogram);
                        res.CompensateTheoreticalHistogramResult =
                            CompensateTheoreticalHistogramAnalysis.Calculate(compensateTheoreticalHistogramInData, parameters.CompensateTheoreticalHistogramParameters);
                    }

                    // Use a customized compute scale and drop analysis
                    if ((res.CompensateTheoreticalHistogramResult != null) && res.PeakCharacterisationAnalysisResult != null && (res.DetermineUseOfPeaksResult != null))
                    {
                        // Only the ScalePeaks part of the peak-usage result is passed to this
                        // step.
                        var computeScaleAndDropInData = new ComputeScaleAndDropOffInData(res.CompensateTheoreticalHistogramResult.CompensatedTheoreticalHistogram, res.PeakCharacterisationAnalysisResult, res.DetermineUseOfPeaksResult.ScalePeaks);
                        res.ComputeScaleAndDropOffResult = EGFRComputeScaleAndDropOffAnalysis.Calculate(computeScaleAndDropInData, parameters.ComputeScaleAndDropOffParameters);
                    }

                    // Calculate the frequency with an EGFR specifi description
                    if (res.ComputeScaleAndDropOffResult != null && res.PeakCharacterisationAnalysisResult != null)
                    {
                        // Receives the assay setup that SetCurrentSetup rewrote, with limits of
                        // detection and wild type keyed by allele.
                        var freqInData = new EGFRCalculateFrequencyInData(res.ComputeScaleAndDropOffResult.CompensatedTheoreticalHistogram, res.PeakCharacterisationAnalysisResult, inData.AssaySetup);
                        res.EGFRCalculateFrequencyResult = EGFRCalculateFrequencyAnalysis.Calculate(freqInData, parameters.EGFRCalculateFrequencyParameters);
                        // Also stored under the base result property, which the quality condition
                        // below checks and reads.
                        res.FrequencyCalculationResult = res.EGFRCalculateFrequencyResult;
                    }

                    // Calculate the quality with an EGFR specific description
                    if (res.FrequencyCalculationResult != null && res.MeasureBaseLineAnalysisResult != null && res.PeakCharacterisationAnalysisResult != null && res.ComputeScaleAndDropOffResult != null && res.DetermineUseOfPeaksResult != null)
                    {
                        // Quality runs only when every earlier branch produced a result.
                        var calcQualityInData = new EGFRCalculateQualityInData(inData, res.FrequencyCalculationResult.TheoreticalHistogram, res.MeasureBaseLineAnalysisResult, res.PeakCharacterisationAnalysisResult, res.ComputeScaleAndDropOffResult, res.DetermineUseOfPeaksResult, inData.AssaySetup);
                        res.CalculateQualityResult = EGFRCalculateQualityAnalysis.Calculate(calcQualityInData, parameters.EGFRCalculateQualityParameters);
                    }
                }
                else
                {
                    // We have an empty rundata (very unlikely): the result keeps no step results
                    return res;
                }

            }
            catch (MelvaRioException ex)
            {
                // Only MelvaRio exceptions are kept on the result; any other exception propagates
                // and ends the whole run.
                HandleAnalysisException(res, ex);
            }

            // Reached after normal completion or after a MelvaRio exception was recorded. Steps
            // finished before the exception remain on res.
            return res;
        }

        #endregion Public Methods
    }
}
