/*
 * Supplies the exon 19 assay configuration. Scalar values come from application-scoped settings,
 * each with a built-in default, and a lazily created shared instance serves every reader. The four
 * sequence tables are rebuilt from hard-coded entries on every read and then passed with a
 * matching applicationSettings/EGFR section to DefaultDictionaryHandler, whose result replaces the
 * table only when that call returns. In the built-in entries, each key of LOD, CodonChanges and
 * AminoAcidSubstitutions is the prefix, second bracketed group and suffix of a
 * MutationsAndSequencesToAnalyze key joined together, and the same prefix with the first group and
 * suffix forms the default WildType.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Collections;
using System.Threading;

using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;
using Sellezo.MelvaRio.PlugIns.Analysis.Utils;	

namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR.Exon19
{
    /// <summary>
    /// Settings are read through the local config file provider under the EGFRExon19AssaySetup
    /// group; every property here is application-scoped with only a getter, so nothing in this
    /// class writes values back.
    /// </summary>
    [SettingsProvider("System.Configuration.LocalFileSettingsProvider")]
    [SettingsGroupName("EGFRExon19AssaySetup")]
    public class EGFRExon19AssaySetupParameters : ApplicationSettingsBase
    {
        /// <summary>
        /// Guards only the first creation of _value; once it is set, Value returns the cached
        /// instance without taking the lock.
        /// </summary>
        private static object _syncObject = new object();
        private static EGFRExon19AssaySetupParameters _value;
        public static EGFRExon19AssaySetupParameters Value
        {
            get
            {
                if (_value == null)
                {
                    Monitor.Enter(_syncObject);

                    try
                    {
                        // Checked again under the lock so a thread that waited while another
                        // thread created the instance returns that instance instead of building a
                        // second one.
                        if (_value == null)
                        {
                            _value = new EGFRExon19AssaySetupParameters();
                        }
                    }
                    finally
                    {
                        // The lock is released in finally, so neither a constructor that throws
                        // nor an instance made by another thread meanwhile leaves the monitor held.
                        Monitor.Exit(_syncObject);
                    }
                }
          
                return _value;
            }
        }

        /// <summary>
        /// Each string setting is read from the base indexer; when the config file supplies no
        /// value, the DefaultSettingValue text is used, so ProductName reads EGFR by default.
        /// </summary>
        [ApplicationScopedSettingAttribute()]
        [SettingsSerializeAs(SettingsSerializeAs.String)]
        [DefaultSettingValue("EGFR")]
        public string ProductName
        {
            get { return ((string)(this[ "ProductName" ])); }
        }

        [ApplicationScopedSettingAttribute()]
        [SettingsSerializeAs(SettingsSerializeAs.String)]
        [DefaultSettingValue("971480 and 970480")]
        public string CatalogNumber
        {
            get { return ((string)(this[ "CatalogNumber" ])); }
        }

        [ApplicationScopedSettingAttribute()]
        [SettingsSerializeAs(SettingsSerializeAs.String)]
        [DefaultSettingValue("Exon 19 Deletions")]
        public string Name
        {
            get { return ((string)(this[ "Name" ])); }
        }

        [ApplicationScopedSettingAttribute()]
        [SettingsSerializeAs(SettingsSerializeAs.String)]
        [DefaultSettingValue("Analysis of Deletions in Exon 19 of EGFR")]
        public string Description
        {
            get { return ((string)(this[ "Description" ])); }
        }

        /// <summary>
        /// The default equals TATC, the first bracketed group and the shared suffix of every
        /// MutationsAndSequencesToAnalyze key joined together, so changing one without the other
        /// leaves the two out of step.
        /// </summary>
        [ApplicationScopedSettingAttribute()]
        [SettingsSerializeAs(SettingsSerializeAs.String)]
        [DefaultSettingValue("TATCAAGGAATTAAGAGAAGCAACATCTCCGAAAGCCAACAAGGAAATCCTC")]
        public string WildType
        {
            get { return ((string)(this[ "WildType" ])); }
        }

        #region LOD
        /// <summary>
        /// Builds a new table on every read, so a caller may change the result without affecting
        /// later reads. Each key is a full variant sequence mapped to an LOD built from a decimal.
        /// Add throws ArgumentException on a repeated key, and these calls sit outside the try, so
        /// a duplicate entry makes every read fail.
        /// </summary>
        public Dictionary<string, LOD> LOD
        {
            get
            {
                Dictionary<string, LOD> lods = new Dictionary<string, LOD>();

                // The four tables list the same variants in the same order; a variant added to one
                // table has no entry in the others until it is added there too.
                lods.Add("TATCAAAACATCTCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.018M));		//2235del15
                lods.Add("TATCAAGACATCTCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.012M));		//2236del15
                lods.Add("TATCAAGGAATCGAAAGCCAACAAGGAAATCCTC", new LOD(0.019M));		//2240del18
                lods.Add("TATCAAGGAATCTCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.019M));		//2240del15
                lods.Add("TATCAAGGAACCGAAAGCCAACAAGGAAATCCTC", new LOD(0.015M));		//2239del18
                lods.Add("TATCAAGGCATCTCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.019M));		//2237del15
                lods.Add("TATCAAGGAAGCAACATCTCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.037M));		//2239del9
                lods.Add("TATCGCAACATCTCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.016M));		//2233del15
                lods.Add("TATCAAGGAATCATCTCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.015M));		//2240del12
                lods.Add("TATCAAGGCTCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.017M));		//2237del18
                lods.Add("TATCAAGGATCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.011M));		//2238del18
                lods.Add("TATCAAGGAACCAACATCTCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.024M));		//2239_2248>C
                lods.Add("TATCAAGGTTCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.016M));		//2237_2255>T
                lods.Add("TATCAAGGAACCATCTCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.017M));		//2239_2251>C
                lods.Add("TATCAAGGAACAGAAAGCCAACAAGGAAATCCTC", new LOD(0.039M));		//2239_2258>CA
                lods.Add("TATCAAGGAGCCAACATCTCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.025M));		//2238_2248>GC
                lods.Add("TATCAAAATTCCAACATCTCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.016M));		//2235_2248>AATTC
                lods.Add("TATCAAGGTATCTCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.024M));		//2237_2252>T
                lods.Add("TATCAAAATATCTCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.028M));		//2235_2252>AAT
                lods.Add("TATCAAGGAGCAATCTCCGAAAGCCAACAAGGAAATCCTC", new LOD(0.006M));		//2238_2252>GCA
                
                // Any exception from the section lookup, the cast or the merge is swallowed; lods
                // is reassigned only when GetLodValues returns, so when that call throws, the
                // table built above is returned as it stands.
                try
                {
                    // A null section passes this cast, while a section object of any other type
                    // throws InvalidCastException, which the empty catch absorbs.
                    IDictionary lodDict = (IDictionary)System.Configuration.ConfigurationManager.GetSection("applicationSettings/EGFR/LODExon19");
                    lods = DefaultDictionaryHandler.GetLodValues(lods, lodDict);
                }
                catch { }	
       
                return lods;
            }
        }
        #endregion

        /// <summary>
        /// The default is 33 characters long, the same count as the default
        /// NonspecificSignalSubtraction list has entries.
        /// </summary>
        [ApplicationScopedSettingAttribute()]
        [SettingsSerializeAs(SettingsSerializeAs.String)]
        [DefaultSettingValue( "CTATCACTGTCAGCTCGATCGTCATCGTCACGC" )]
        public string DispensationOrder
        {
            get { return ((string)(this[ "DispensationOrder" ])); }
        }

        #region Mutation Sites
       /// <summary>
       /// The provider converts the stored string to the property type, so the indexer yields a
       /// boxed int and the unboxing cast matches; the defaults put the mutation site at 0 and the
       /// control site at 1.
       /// </summary>
       [ApplicationScopedSettingAttribute()]
       [SettingsSerializeAs(SettingsSerializeAs.String)]
       [DefaultSettingValue("0")]
        public int MutationSiteIdx
        {
            get { return ((int)(this[ "MutationSiteIdx" ])); }
        }

        [ApplicationScopedSettingAttribute()]
        [SettingsSerializeAs(SettingsSerializeAs.String)]
        [DefaultSettingValue("1")]
        public int ControlSiteIdx
        {
            get { return ((int)(this[ "ControlSiteIdx" ])); }
        }
        #endregion

        #region ControlSiteLimit
        /// <summary>
        /// Serialized as XML, so an override must be written as a double element in the same form
        /// as the default; EGFRExon19AssaySetup converts the value to decimal.
        /// </summary>
        [ApplicationScopedSettingAttribute()]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
		[DefaultSettingValue( "<double>0.05</double>" )]
        public double ControlSiteLimit
        {
            get { return (double)(this["ControlSiteLimit"]); }
        }
        #endregion

        #region NonspecificSignalSubtraction
        /// <summary>
        /// The default deserializes to a list of 33 doubles, all 0.0 except 0.07 at zero-based
        /// index 12 and 0.08 at index 18; the getter returns the indexer's object directly, and
        /// EGFRExon19AssaySetup copies it.
        /// </summary>
        [ApplicationScopedSettingAttribute()]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        [DefaultSettingValue("<ArrayOfDouble xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.07</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.08</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.0</double></ArrayOfDouble>")]
        public List<double> NonspecificSignalSubtraction
        {
            get { return (List<double>)(this[ "NonspecificSignalSubtraction" ]); }
        }
        #endregion
        

        #region Mutations And Sequences To Analyze
        /// <summary>
        /// Each key has the form prefix(first)/(second)suffix and maps to a mutation code. For the
        /// first entry, TATC + AAAACATCTCC + GAAAGCCAACAAGGAAATCCTC gives the LOD key on the
        /// 2235del15 line, and TATC + AAGGAATTAAGAGAAGCAACATCTCC + the same suffix gives the
        /// default WildType.
        /// </summary>
        public Dictionary< string, string > MutationsAndSequencesToAnalyze
        {
            get 
            {
                Dictionary<string, string> seqMut = new Dictionary<string,string>();
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAAACATCTCC)GAAAGCCAACAAGGAAATCCTC", "2235del15");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAGACATCTCC)GAAAGCCAACAAGGAAATCCTC", "2236del15");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAGGAATC)GAAAGCCAACAAGGAAATCCTC", "2240del18");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAGGAATCTCC)GAAAGCCAACAAGGAAATCCTC", "2240del15");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAGGAACC)GAAAGCCAACAAGGAAATCCTC", "2239del18");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAGGCATCTCC)GAAAGCCAACAAGGAAATCCTC", "2237del15");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAGGAAGCAACATCTCC)GAAAGCCAACAAGGAAATCCTC", "2239del9");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(GCAACATCTCC)GAAAGCCAACAAGGAAATCCTC", "2233del15");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAGGAATCATCTCC)GAAAGCCAACAAGGAAATCCTC", "2240del12");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAGGCTCC)GAAAGCCAACAAGGAAATCCTC", "2237del18");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAGGATCC)GAAAGCCAACAAGGAAATCCTC", "2238del18");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAGGAACCAACATCTCC)GAAAGCCAACAAGGAAATCCTC", "2239_2248>C");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAGGTTCC)GAAAGCCAACAAGGAAATCCTC", "2237_2255>T");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAGGAACCATCTCC)GAAAGCCAACAAGGAAATCCTC", "2239_2251>C");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAGGAACA)GAAAGCCAACAAGGAAATCCTC", "2239_2258>CA");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAGGAGCCAACATCTCC)GAAAGCCAACAAGGAAATCCTC", "2238_2248>GC");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAAATTCCAACATCTCC)GAAAGCCAACAAGGAAATCCTC", "2235_2248>AATTC");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAGGTATCTCC)GAAAGCCAACAAGGAAATCCTC", "2237_2252>T");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAAATATCTCC)GAAAGCCAACAAGGAAATCCTC", "2235_2252>AAT");
                seqMut.Add("TATC(AAGGAATTAAGAGAAGCAACATCTCC)/(AAGGAGCAATCTCC)GAAAGCCAACAAGGAAATCCTC", "2238_2252>GCA");            

                // Merged through GetS2AValues with the S2AExon19 section; as with LOD, seqMut is
                // replaced only when the call returns, and any exception is swallowed.
                try
                {
                    IDictionary s2aDict = (IDictionary)System.Configuration.ConfigurationManager.GetSection("applicationSettings/EGFR/S2AExon19");
                    seqMut = DefaultDictionaryHandler.GetS2AValues(seqMut, s2aDict);
                }
                catch{}	
        
                return seqMut;
            }
        }
        #endregion

        #region CodonChanges
        /// <summary>
        /// Keyed by the same full sequences as LOD, with values equal to the mutation codes of
        /// MutationsAndSequencesToAnalyze in the built-in entries; because this table is built and
        /// overridden on its own, a config change to one table does not alter the other.
        /// </summary>
        public Dictionary< string, string > CodonChanges
        {
            get 
            {
                Dictionary<string, string> codchg = new Dictionary<string,string>();
                codchg.Add("TATCAAAACATCTCCGAAAGCCAACAAGGAAATCCTC", "2235del15");
                codchg.Add("TATCAAGACATCTCCGAAAGCCAACAAGGAAATCCTC", "2236del15");
                codchg.Add("TATCAAGGAATCGAAAGCCAACAAGGAAATCCTC", "2240del18");
                codchg.Add("TATCAAGGAATCTCCGAAAGCCAACAAGGAAATCCTC", "2240del15");
                codchg.Add("TATCAAGGAACCGAAAGCCAACAAGGAAATCCTC", "2239del18");
                codchg.Add("TATCAAGGCATCTCCGAAAGCCAACAAGGAAATCCTC", "2237del15");
                codchg.Add("TATCAAGGAAGCAACATCTCCGAAAGCCAACAAGGAAATCCTC", "2239del9");
                codchg.Add("TATCGCAACATCTCCGAAAGCCAACAAGGAAATCCTC", "2233del15");
                codchg.Add("TATCAAGGAATCATCTCCGAAAGCCAACAAGGAAATCCTC", "2240del12");
                codchg.Add("TATCAAGGCTCCGAAAGCCAACAAGGAAATCCTC", "2237del18");
                codchg.Add("TATCAAGGATCCGAAAGCCAACAAGGAAATCCTC", "2238del18");
                codchg.Add("TATCAAGGAACCAACATCTCCGAAAGCCAACAAGGAAATCCTC", "2239_2248>C");
                codchg.Add("TATCAAGGTTCCGAAAGCCAACAAGGAAATCCTC", "2237_2255>T");
                codchg.Add("TATCAAGGAACCATCTCCGAAAGCCAACAAGGAAATCCTC", "2239_2251>C");
                codchg.Add("TATCAAGGAACAGAAAGCCAACAAGGAAATCCTC", "2239_2258>CA");
                codchg.Add("TATCAAGGAGCCAACATCTCCGAAAGCCAACAAGGAAATCCTC", "2238_2248>GC");
                codchg.Add("TATCAAAATTCCAACATCTCCGAAAGCCAACAAGGAAATCCTC", "2235_2248>AATTC");
                codchg.Add("TATCAAGGTATCTCCGAAAGCCAACAAGGAAATCCTC", "2237_2252>T");
                codchg.Add("TATCAAAATATCTCCGAAAGCCAACAAGGAAATCCTC", "2235_2252>AAT");
                codchg.Add("TATCAAGGAGCAATCTCCGAAAGCCAACAAGGAAATCCTC", "2238_2252>GCA");

                // Overrides come from the CodonChangesExon19 section.
                try
                {
                    IDictionary codonChangesDict = (IDictionary)System.Configuration.ConfigurationManager.GetSection("applicationSettings/EGFR/CodonChangesExon19");
                    codchg = DefaultDictionaryHandler.GetS2AValues(codchg, codonChangesDict);
                }
                catch{}	
        
                return codchg;
            }
        }
        #endregion

        #region AminoAcidSubstitutions
        /// <summary>
        /// Several keys share a value: the first two entries both map to E746_A750del, and two
        /// others both map to L747_A750&gt;P. The table therefore cannot be inverted into a
        /// value-to-sequence lookup with one sequence per value.
        /// </summary>
        public Dictionary< string, string > AminoAcidSubstitutions
        {
            get 
            {
                Dictionary<string, string> aachg = new Dictionary<string,string>();
                aachg.Add("TATCAAAACATCTCCGAAAGCCAACAAGGAAATCCTC", "E746_A750del");
                aachg.Add("TATCAAGACATCTCCGAAAGCCAACAAGGAAATCCTC", "E746_A750del");
                aachg.Add("TATCAAGGAATCGAAAGCCAACAAGGAAATCCTC", "L747_P753>S");
                aachg.Add("TATCAAGGAATCTCCGAAAGCCAACAAGGAAATCCTC", "L747_T751del");
                aachg.Add("TATCAAGGAACCGAAAGCCAACAAGGAAATCCTC", "L747_S752del");
                aachg.Add("TATCAAGGCATCTCCGAAAGCCAACAAGGAAATCCTC", "E746_T751>A");
                aachg.Add("TATCAAGGAAGCAACATCTCCGAAAGCCAACAAGGAAATCCTC", "L747_E749del");
                aachg.Add("TATCGCAACATCTCCGAAAGCCAACAAGGAAATCCTC", "K745_E749del");
                aachg.Add("TATCAAGGAATCATCTCCGAAAGCCAACAAGGAAATCCTC", "L747_T751>S");
                aachg.Add("TATCAAGGCTCCGAAAGCCAACAAGGAAATCCTC", "E746_S752>A");
                aachg.Add("TATCAAGGATCCGAAAGCCAACAAGGAAATCCTC", "E746_S752>D");
                aachg.Add("TATCAAGGAACCAACATCTCCGAAAGCCAACAAGGAAATCCTC", "L747_A750>P");
                aachg.Add("TATCAAGGTTCCGAAAGCCAACAAGGAAATCCTC", "E746_S752>V");
                aachg.Add("TATCAAGGAACCATCTCCGAAAGCCAACAAGGAAATCCTC", "L747_T751>P");
                aachg.Add("TATCAAGGAACAGAAAGCCAACAAGGAAATCCTC", "L747_P753>Q");
                aachg.Add("TATCAAGGAGCCAACATCTCCGAAAGCCAACAAGGAAATCCTC", "L747_A750>P");
                aachg.Add("TATCAAAATTCCAACATCTCCGAAAGCCAACAAGGAAATCCTC", "E746_A750>IP");
                aachg.Add("TATCAAGGTATCTCCGAAAGCCAACAAGGAAATCCTC", "E746_T751>V");
                aachg.Add("TATCAAAATATCTCCGAAAGCCAACAAGGAAATCCTC", "E746_T751>I");
                aachg.Add("TATCAAGGAGCAATCTCCGAAAGCCAACAAGGAAATCCTC", "L747_T751>Q");

                try
                {
                    // Overrides come from AASubstitutionsExon19; when the lookup or merge throws,
                    // aachg is returned as built above.
                    IDictionary aaSubstitutionsDict = (IDictionary)System.Configuration.ConfigurationManager.GetSection("applicationSettings/EGFR/AASubstitutionsExon19");
                    aachg = DefaultDictionaryHandler.GetS2AValues(aachg, aaSubstitutionsDict);
                }
                catch{}	
        
                return aachg;

            }
        }
        #endregion
    }
}
