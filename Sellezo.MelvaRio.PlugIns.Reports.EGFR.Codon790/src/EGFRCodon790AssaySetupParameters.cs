/*
 * Supplies the codon 790 assay's dictionary settings and builds each dictionary anew on every
 * read. Each getter starts from a one-entry built-in default, reads a configuration section, and
 * passes both to DefaultDictionaryHandler, whose result replaces the default. If reading, casting
 * or handling the section throws, the default is returned unchanged. The SettingsGroupName
 * attribute ties this partial class's scalar settings to the EGFRCodon790AssaySetup group.
 */
using System.Collections.Generic;
using System.Configuration;
using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;

namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon790
{
	[SettingsGroupName("EGFRCodon790AssaySetup")]
	public partial class EGFRCodon790AssaySetupParameters
	{
		private const string _groupMutations = "applicationSettings/EGFR/S2ACodon790";
		/// <summary>
		/// Amino acid substitutions and codon changes each read their own section.
		/// </summary>
		private const string _groupAminoAcidSubstitutions = "applicationSettings/EGFR/AASubstitutionsCodon790";
		private const string _groupCodonChanges = "applicationSettings/EGFR/CodonChangesCodon790";
		private const string _groupLods = "applicationSettings/EGFR/LODCodon790";
        
		public Dictionary<string, string> MutationsAndSequencesToAnalyze
		{
            get
            {
                var dictionary = new Dictionary<string, string>();
                dictionary.Add("ATCAC/TGCAGC", "Codon 790");

                try
                {
                    // A section that is not an IDictionary throws InvalidCastException here, and
                    // the catch below then returns the default.
                    var collection = (System.Collections.IDictionary)ConfigurationManager.GetSection(_groupMutations);
                    dictionary = DefaultDictionaryHandler.GetS2AValues(dictionary, collection);
                }
                catch { }
                return dictionary;
            }
        }

		public Dictionary<string, string> AminoAcidSubstitutions
		{
			get
			{
                // Each read allocates a new dictionary, so callers may change the returned one
                // without affecting later reads.
                var dictionary = new Dictionary<string, string>
				{
					{ "ATCATGCAGC", "T790M" }
				};

                try
                {
		            var collection = (System.Collections.IDictionary)ConfigurationManager.GetSection(_groupAminoAcidSubstitutions);
                    dictionary = DefaultDictionaryHandler.GetS2AValues(dictionary, collection);
                }
                catch { }
                return dictionary;
            }
		}

		public Dictionary<string, string> CodonChanges
		{
		    get
		    {
                var dictionary = new Dictionary<string, string>
                {           
		            {"ATCATGCAGC", "ACG>ATG" }
		        };



                try
                {
                    var collection = (System.Collections.IDictionary)ConfigurationManager.GetSection(_groupCodonChanges);
                    dictionary = DefaultDictionaryHandler.GetS2AValues(dictionary, collection);
                }
                catch { }

                return dictionary;
            }
		}

		public Dictionary<string, LOD> LOD
        {
            get
            {
                // The values here are LOD objects rather than strings, so GetLodValues is used.
                // The default key is the same sequence used by the substitution and codon-change
                // defaults, so the three lookups line up.
                var dictionary = new Dictionary<string, LOD>
                {            
                    { "ATCATGCAGC", new LOD(0.107M) }
                };

                try
                {
                    var collection = (System.Collections.IDictionary)ConfigurationManager.GetSection(_groupLods);
                    dictionary = DefaultDictionaryHandler.GetLodValues(dictionary, collection);
                }
                catch { }
                return dictionary;
            }
        }
	}
}
