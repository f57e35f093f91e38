/*
 * Holds the codon 768 assay settings, read through the .NET application settings system with a
 * local file provider and the "EGFRCodon768AssaySetup" group name. A single lazily created
 * instance is shared through Value. Scalar settings fall back to their DefaultSettingValue
 * attributes. The dictionary properties start from one built-in entry and then merge in an
 * optional configuration section. If reading or merging that section fails, they return only the
 * built-in entry.
 */
namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon768
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Configuration;
	using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;

	[SettingsGroupName("EGFRCodon768AssaySetup")]
	[SettingsProvider(typeof(System.Configuration.LocalFileSettingsProvider))]
	public class EGFRCodon768AssaySetupParameters : ApplicationSettingsBase
	{
		/// <summary>
		/// Lock object that guards creation of the shared instance, so two threads cannot each
		/// build one.
		/// </summary>
		static object _syncObject = new object();
		private static EGFRCodon768AssaySetupParameters _value;

		public static EGFRCodon768AssaySetupParameters Value
		{
			get
			{
				// This first check skips the lock on every call after the instance exists.
				if (_value == null)
				{
					System.Threading.Monitor.Enter(_syncObject);
					// Exit is in a finally block, so the lock is released even if the
					// constructor throws or another thread has already created the instance.
					try
					{
						// Checked again inside the lock because another thread may have created
						// the instance while this one was waiting.
						if (_value == null)
						{
							_value = new EGFRCodon768AssaySetupParameters();
						}
					}
					finally
					{
						System.Threading.Monitor.Exit(_syncObject);
					}
				}
				return _value;
			}
		}

		[SettingsSerializeAs(System.Configuration.SettingsSerializeAs.String)]
		[ApplicationScopedSetting]
		[DefaultSettingValue("EGFR")]
		public string ProductName
		{
			get
			{
				return (string)this["ProductName"];
			}
		}
		[SettingsSerializeAs(System.Configuration.SettingsSerializeAs.String)]
		[ApplicationScopedSetting]
		[DefaultSettingValue("971480 and 970480")]
		public string CatalogNumber
		{
			get
			{
				return (string)this["CatalogNumber"];
			}
		}
		[SettingsSerializeAs(System.Configuration.SettingsSerializeAs.String)]
		[ApplicationScopedSetting]
		[DefaultSettingValue("Exon 20 Codon 768")]
		public string Name
		{
			get
			{
				return (string)this["Name"];
			}
		}
		[SettingsSerializeAs(System.Configuration.SettingsSerializeAs.String)]
		[ApplicationScopedSetting]
		[DefaultSettingValue("Analysis of Mutations in Exon 20 Codon 768 of EGFR")]
		public string Description
		{
			get
			{
				return (string)this["Description"];
			}
		}
		[SettingsSerializeAs(System.Configuration.SettingsSerializeAs.String)]
		[ApplicationScopedSetting]
		[DefaultSettingValue("CAGCGTG")]
		public string WildType
		{
			get
			{
				return (string)this["WildType"];
			}
		}
		[SettingsSerializeAs(System.Configuration.SettingsSerializeAs.String)]
		[ApplicationScopedSetting]
		[DefaultSettingValue("TCGAGTCGAT")]
		public string DispensationOrder
		{
			get
			{
				return (string)this["DispensationOrder"];
			}
		}
		public Dictionary<string, string> MutationsAndSequencesToAnalyze
		{
			get
			{
				// A new dictionary is built on each read; the built-in entry is the fallback when
				// no configuration section adds to or replaces it.
				Dictionary<string, string> retVal = new Dictionary<string, string>();
				retVal.Add("CAG/TCGTG", "Codon 768");

				try
				{
					IDictionary rawVals = (IDictionary)ConfigurationManager.GetSection("applicationSettings/EGFR/S2ACodon768");
					// retVal is reassigned only if GetS2AValues returns, so any exception from the
					// section lookup, the cast or the merge leaves the dictionary holding just the
					// built-in entry.
					retVal = DefaultDictionaryHandler.GetS2AValues(retVal, rawVals);
				}
				catch
				{ }

				return retVal;
			}
		}
		public Dictionary<string, string> AminoAcidSubstitutions
		{
			get
			{
				Dictionary<string, string> retVal = new Dictionary<string, string>();
				retVal.Add("CATCGTG", "S768I");
				try
				{
					IDictionary rawVals = (IDictionary)ConfigurationManager.GetSection("applicationSettings/EGFR/AASubstitutionsCodon768");
					retVal = DefaultDictionaryHandler.GetS2AValues(retVal, rawVals);
				}
				catch
				{ }

				return retVal;
			}
		}
		/// <summary>
		/// Uses the same default-then-merge pattern as the other dictionaries, here for the
		/// "CodonChangesCodon768" section.
		/// </summary>
		public Dictionary<string, string> CodonChanges
		{
			get
			{
				Dictionary<string, string> retVal = new Dictionary<string, string>();
				retVal.Add("CATCGTG", "AGC>ATC");
				try
				{
					IDictionary rawVals = (IDictionary)ConfigurationManager.GetSection("applicationSettings/EGFR/CodonChangesCodon768");
					retVal = DefaultDictionaryHandler.GetS2AValues(retVal, rawVals);
				}
				catch
				{ }

				return retVal;
			}
		}
		[SettingsSerializeAs(System.Configuration.SettingsSerializeAs.String)]
		[ApplicationScopedSetting]
		[DefaultSettingValue("0")]
		public int MutationSiteIdx
		{
			get
			{
				return (int)this["MutationSiteIdx"];
			}
		}
		[SettingsSerializeAs(System.Configuration.SettingsSerializeAs.String)]
		[ApplicationScopedSetting]
		[DefaultSettingValue("1")]
		public int ControlSiteIdx
		{
			get
			{
				return (int)this["ControlSiteIdx"];
			}
		}
		/// <summary>
		/// Serialized as XML, so the stored value needs the double element wrapper shown in the
		/// default rather than a bare number.
		/// </summary>
		[SettingsSerializeAs(System.Configuration.SettingsSerializeAs.Xml)]
		[ApplicationScopedSetting]
		[DefaultSettingValue("<double>0.05</double>")]
		public double ControlSiteLimit
		{
			get
			{
				return (double)this["ControlSiteLimit"];
			}
		}
		public Dictionary<string, LOD> LOD
		{
			get
			{
				// The key matches the AminoAcidSubstitutions and CodonChanges defaults. The LOD
				// values are merged through GetLodValues instead of GetS2AValues, and a failure
				// again leaves only the 0.05M default.
				Dictionary<string, LOD> retVal = new Dictionary<string, LOD>();
				retVal.Add("CATCGTG", new LOD(0.05M));

				try
				{
					IDictionary rawVals = (IDictionary)ConfigurationManager.GetSection("applicationSettings/EGFR/LODCodon768");
					retVal = DefaultDictionaryHandler.GetLodValues(retVal, rawVals);
				}
				catch
				{ }

				return retVal;
			}
		}

	}
}
