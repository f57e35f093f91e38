using System;
using System.Collections.Generic;
using Sellezo.MelvaRio.Analysis.AnalysisSteps.ComputeScaleAndDropOff;
using Sellezo.MelvaRio.Analysis.Structures;

namespace Sellezo.MelvaRio.PlugIns.Analysis.AnalysisSteps.EGFR
{
	/// <summary>
	/// The intension for creating seperate analysis step for scale compensation is to calculate the compensation material. The 
	/// log(peakSum) level in the measured and theoretical histograms should be transfered to the different alternative histograms
	/// represented in the out of phase regions.
	/// </summary>
	public class EGFRComputeScaleAndDropOffAnalysis: ComputeScaleAndDropOffAnalysis
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public EGFRComputeScaleAndDropOffAnalysis()
			: base()
		{
		}

		/// <summary>
		/// Calculates scale and drop off, using constant sum stretches of the out of phase regions as additional scale material.
		/// </summary>
		/// <param name="inData">The analysis in data</param>
		/// <param name="parameters">The analysis parameters</param>
		/// <returns>The scale and drop off result</returns>
		public static new ComputeScaleAndDropOffResult Calculate(ComputeScaleAndDropOffInData inData, ComputeScaleAndDropOffParameters parameters)
		{
			int[] scalePeaks;
			double[] theoreticalValues, measuredValues, measuredPeakSums, theoreticalPeakSums, peakSumIndexes;

			//Create intdata from inData
			CreateInData(inData, parameters, out theoreticalValues, out measuredValues, out measuredPeakSums, out theoreticalPeakSums, out peakSumIndexes, out scalePeaks);

			return CalculateScaleAndDropOff(inData.TheoreticalHistogram,
											inData.TheoreticalHistogram.GetDispensationOrder(),
											scalePeaks, 
											theoreticalValues, 
											measuredValues,
											measuredPeakSums,
											theoreticalPeakSums,
											peakSumIndexes,
											inData.RealPeakLevel,
											parameters);
		}

		private static void CreateInData(ComputeScaleAndDropOffInData inData, ComputeScaleAndDropOffParameters parameters, out double[] theoreticalValues, out double[] measuredValues, out double[] measuredPeakSums, out double[] theoreticalPeakSums, out double[] peakSumIndexes, out int[] scalePeaks)
		{
			// the data may come in completely out of phase aka "Constant sum" regions, the found peaks will be used as scale peaks.
			List<double> measuredPeakSumsList = new List<double>();
			List<double> theoreticalPeakSumsList = new List<double>();
			List<double> peakSumIndexesList = new List<double>();
			List<double> theoreticalValuesList = new List<double>();
			List<double> measuredValuesList = new List<double>();
			double theoreticalPeakSum;

			foreach(SequenceRegion sub in inData.TheoreticalHistogram.Regions)
			{
				if(sub is OutOfPhaseRegion)
				{
					theoreticalPeakSum = sub.GetPeakSum();

					if(sub is ConstantSumRegion)
					{
						// The index is the region midpoint plus a half step. For example, start 10
						// and length 4 give 10 + 2 + 0.5 = 12.5.
						peakSumIndexesList.Add(sub.GetDispensationStartPosition() + sub.Length * 0.5 + 0.5);
						theoreticalPeakSumsList.Add(theoreticalPeakSum);
						// The measured sum is taken over the same dispensation range as the
						// region, so it pairs one to one with the theoretical sum added just
						// before.
						measuredPeakSumsList.Add(inData.MeasuredIntensities.GetRange(sub.GetDispensationStartPosition(), sub.Length).GetPeakSum());
					}
					else
					{
						// The stretch search runs only for out-of-phase regions with no scale
						// peak, so these regions still add scale material.
						int nrOfScalepeaksInRegion = GetNrOfScalePeaksInRegion(inData, sub);
						
						if(nrOfScalepeaksInRegion == 0)
						{
							Histogram intensitiesInRegion = inData.MeasuredIntensities.GetRange(sub.GetDispensationStartPosition(), sub.Length);
							List<double> regionMeasuredPeakSums, regionTheoreticalPeakSums, regionPeakSumIndexes;
							FindConstantSumStretch(intensitiesInRegion, sub as OutOfPhaseRegion, out regionMeasuredPeakSums, out regionTheoreticalPeakSums, out regionPeakSumIndexes);
							measuredPeakSumsList.AddRange(regionMeasuredPeakSums);
							theoreticalPeakSumsList.AddRange(regionTheoreticalPeakSums);
							peakSumIndexesList.AddRange(regionPeakSumIndexes);
						}
					}
				}
			}

			List<int> scalePeaksList = new List<int>();

			// keep only scale peaks belonging to the "real peaks"
			for(int i = 0; i < inData.MeasuredIntensities.Length; i++)
			{
				// Positions past the end of UsedAsScalePeaks are skipped, so scalePeaks is never
				// longer than that array.
				if(i < inData.UsedAsScalePeaks.Length)
				{
					scalePeaksList.Add(inData.UsedAsScalePeaks[i]? 1: 0);

					// theoreticalValues and measuredValues stay index-aligned because both are
					// added only for positions flagged as scale peaks.
					if(inData.UsedAsScalePeaks[i])
					{
						theoreticalValuesList.Add(inData.TheoreticalHistogram[i].GetCompensatedIntensity());
						measuredValuesList.Add(inData.MeasuredIntensities[i]);
					}
				}
			}

			// The lists are copied to arrays here because CalculateScaleAndDropOff takes arrays.
			scalePeaks = new int[scalePeaksList.Count];
			scalePeaksList.CopyTo(scalePeaks);
			theoreticalValues = new double[theoreticalValuesList.Count];
			theoreticalValuesList.CopyTo(theoreticalValues);
			measuredValues = new double[measuredValuesList.Count];
			measuredValuesList.CopyTo(measuredValues);
			measuredPeakSums = new double[measuredPeakSumsList.Count];
			measuredPeakSumsList.CopyTo(measuredPeakSums);
			theoreticalPeakSums = new double[theoreticalPeakSumsList.Count];
			theoreticalPeakSumsList.CopyTo(theoreticalPeakSums);
			peakSumIndexes = new double[peakSumIndexesList.Count];
			peakSumIndexesList.CopyTo(peakSumIndexes);
		}

		/// <summary>
		/// This function returns the number of dispensations within the region that are used as scale peaks.
		/// </summary>
		/// <param name="inData">The analysis in data</param>
		/// <param name="region">The region to analyse</param>
		/// <returns>
		/// The number of scale peaks in the region
		/// </returns>
		private static int GetNrOfScalePeaksInRegion(ComputeScaleAndDropOffInData inData, SequenceRegion region)
		{
			int nrOfScalePeaks = 0;

			for(int i = 0; i < region.Length; i++)
			{
				int globalPosition = region[i].GlobalPosition;

				if(globalPosition < inData.UsedAsScalePeaks.Length && inData.UsedAsScalePeaks[globalPosition])
				{
					nrOfScalePeaks++;
				}
			}

			return nrOfScalePeaks;
		}

		/// <summary>
		/// Finds dispensation combinations in the out of phase region that give a constant peak sum for all theoretical alternatives
		/// and returns their peak sums and positions.
		/// </summary>
		/// <param name="measuredIntensitiesInRegion">The measured intensities of the region</param>
		/// <param name="region">The analysed out of phase region</param>
		/// <param name="measuredPeakSumsList">The measured peak sums of the found stretches</param>
		/// <param name="theoreticalPeakSumsList">The theoretical peak sums of the found stretches</param>
		/// <param name="peakSumIndexesList">The dispensation positions of the found stretches</param>
		protected static void FindConstantSumStretch(Histogram measuredIntensitiesInRegion, OutOfPhaseRegion region, out List<double> measuredPeakSumsList, out List<double> theoreticalPeakSumsList, out List<double> peakSumIndexesList)
		{
			measuredPeakSumsList = new List<double>();
			theoreticalPeakSumsList = new List<double>();
			peakSumIndexesList = new List<double>();
			// Rows are theoretical alternatives and columns are dispensations in the region. Each
			// alternative is read for region.Length positions.
			double[,] idealTheoreticalHistograms = new double[region.TheoreticalAlternatives.Length, region.Length];
			int iAlt;

			//Build a matrix representing all theoretical alternatives
			for(iAlt = 0; iAlt < region.TheoreticalAlternatives.Length; iAlt++)
			{
				for(int iDisp = 0; iDisp < region.Length; iDisp++)
				{
					idealTheoreticalHistograms[iAlt, iDisp] = region.TheoreticalAlternatives[iAlt][iDisp];
				}
			}

			// multiply the ideal matrix with all possible dispensation combinations to create theoretical combinations.
			List<int[]> combinationMatrix = CreateMatrix(region.Length);
			// The result has one row per alternative and one column per selector. Each cell is
			// that alternative's peak sum over the selected dispensations.
			double[,] combination = EGFRComputeScaleAndDropOffAnalysis.MultiplyMatrices(idealTheoreticalHistograms, combinationMatrix);

			// Now we search for all constant sum pairs. These should be exclusive in our algorithm
			// and are used as scale peaks in out of phase calibration.
			bool[] constantSumPairs = EGFRComputeScaleAndDropOffAnalysis.GetConstantSumPairs(combination);

			// Go through the result vector and feed it into the peaksum calculations.
			if(constantSumPairs.Length == combinationMatrix.Count)
			{
				for(int i = 0; i < constantSumPairs.Length; i++)
				{
					if(constantSumPairs[i] == true)
					{
						int[] current = combinationMatrix[i];

						// The selector, the region and the measured range must have the same
						// length so that i2 indexes all three.
						if(current.Length == region.Length && current.Length == measuredIntensitiesInRegion.Length)
						{
							double measuredPeakSum = 0.0;
							double theoreticalPeakSum = 0.0;
							double peakSumIndex = 0.0;
							int nrOfPeaksUsed = 0;
							bool allPeaksAreOutOfPhase = true;

							for(int i2 = 0; i2 < current.Length; i2++)
							{
								if(current[i2] == 1)
								{
									double theoreticalPeakSumCurrent = 0.0;

									foreach(TheoreticalAlternative alternative in region.TheoreticalAlternatives)
									{
										theoreticalPeakSumCurrent += alternative[i2];
									}

									// Dispensations with zero signal in every alternative are left
									// out of the sums, the mean index and the peak count.
									if(theoreticalPeakSumCurrent > 0.0)
									{
										theoreticalPeakSum += theoreticalPeakSumCurrent;
										measuredPeakSum += measuredIntensitiesInRegion[i2];
										peakSumIndex += i2;
										nrOfPeaksUsed++;
										// A single constant peak among the used ones clears the
										// flag for the whole selector.
										allPeaksAreOutOfPhase &= !region[i2].IsConstantPeak();
									}
								}
							}

							// Only the all-ones selector can use more than two peaks, so pairs are
							// kept only when every used peak is out of phase. A selector of peaks
							// that no alternative incorporates has no index and is left out.
							if(nrOfPeaksUsed > 0 && (allPeaksAreOutOfPhase || nrOfPeaksUsed > 2))
							{
								// The length compensation is reflected in the peak index
								peakSumIndexesList.Add(region.GetDispensationStartPosition() + ((peakSumIndex / nrOfPeaksUsed)));

								// devide by number of alternatives since a pair are identified as constant sum
								theoreticalPeakSumsList.Add(theoreticalPeakSum / region.TheoreticalAlternatives.Length);
								// The measured sum is not divided, because the instrument measures
								// only one of the alternatives.
								measuredPeakSumsList.Add(measuredPeakSum);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Searcn for constant sum pairs in the peak sum matrix
		/// </summary>
		/// <param name="peakSums">
		/// The peak sum matrix
		/// </param>
		/// <returns>
		/// A bool array indicating position of constant sums.
		/// </returns>
		protected static bool[] GetConstantSumPairs(double[,] peakSums)
		{
			// Rows are alternatives and columns are combinations, so the flag array has one entry
			// per combination.
			int iAlternatives = peakSums.GetLength(0);
			int iCombinations = peakSums.GetLength(1);
			bool[] constantSum = new bool[iCombinations];

			for(int i = 0; i < iCombinations; i++)
			{
				double peaksum0 = peakSums[0, i];
				double peaksumi = 0;
				bool allPairsConstant = true;

				// Each alternative is compared with the one before it. Exact equality across the
				// chain means every alternative has the same sum.
				for(int i1 = 1; i1 < iAlternatives; i1++)
				{
					peaksumi = peakSums[i1, i];
					// This is an exact double comparison, so sums that differ by rounding do not
					// count as constant.
					allPairsConstant = allPairsConstant && (peaksumi == peaksum0);
					peaksum0 = peaksumi;
				}

				// With a single alternative the inner loop never runs, and every combination is
				// flagged constant.
				constantSum[i] = allPairsConstant;
			}

			return constantSum;
		}

		/// <summary>
		/// Do multiplication of a number of ideal theoretical histogram with a selctor vector
		/// </summary>
		/// <param name="idealTheoreticalHistograms">
		/// Ideal histogram matrix: (alternative * dispensation)
		/// </param>
		/// <param name="combinationMatrix">
		/// Selection matrix with all possible combinations: (combination * dispensation) 
		/// </param>
		/// <returns>
		/// The peak sum matrix: (alternative * combination)
		/// </returns>
		protected static double[,] MultiplyMatrices(double[,] idealTheoreticalHistograms, List<int[]> combinationMatrix)
		{
			int nIdealRows = idealTheoreticalHistograms.GetLength(0);
			int nIdealCols = idealTheoreticalHistograms.GetLength(1);

			double[,] result = new double[nIdealRows, combinationMatrix.Count];

			// If the list is empty or the selector width differs from the dispensation count, the
			// matrix stays all zeros at the expected size.
			if(combinationMatrix.Count > 0 && nIdealCols == combinationMatrix[0].Length)
			{
				for(int iComb = 0; iComb < combinationMatrix.Count; iComb++)
				{
					for(int iIdeal = 0; iIdeal < nIdealRows; iIdeal++)
					{
						double resultElement = 0;

						for(int iElement = 0; iElement < nIdealCols; iElement++)
						{
							// Selector entries are 0 or 1, so this adds the alternative's values
							// at the selected dispensations.
							resultElement += idealTheoreticalHistograms[iIdeal, iElement] * combinationMatrix[iComb][iElement];
						}

						result[iIdeal, iComb] = resultElement;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Function to create a mtarix for all different varible dispensation combinations
		/// </summary>
		/// <param name="nrOfVarDisp">
		/// Nr of variable dispensations in the matrix
		/// </param>
		/// <returns>
		/// A list containing a binary vector for each varible dispensation combination e.g. 0 1 0 0 1 0 0
		/// </returns>
		protected static List<int[]> CreateMatrix(int nrOfVarDisp)
		{
			List<int[]> combinationMatrix = new List<int[]>();
			// The all-ones selector comes first, at index 0, so combination 0 always corresponds
			// to the whole region.
			int[] all = new int[nrOfVarDisp];

			//Create first combination that will be comparable to the given theoretical histogram
			for(int n = 0; n < nrOfVarDisp; n++)
			{
				all[n] = 1;
			}

			// Add this combination to the result
			combinationMatrix.Add(all);

			// Build all combinations selecting two of the dispensations
			for(int i = 0; i < nrOfVarDisp - 1; i++)
			{
				// Each unordered pair appears once, with i below i1, so no selector is repeated.
				for(int i1 = i + 1; i1 < nrOfVarDisp; i1++)
				{
					int[] combination = new int[nrOfVarDisp];

					combination[i] = 1;
					combination[i1] = 1;

					//all other dispensations in the histogram was created with dispensation factor 0.
					combinationMatrix.Add(combination);
				}
			}

			return combinationMatrix;
		}
	}
}
