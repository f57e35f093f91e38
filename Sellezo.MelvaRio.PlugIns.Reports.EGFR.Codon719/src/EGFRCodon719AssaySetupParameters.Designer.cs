namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon719
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration;
    using Sellezo.MelvaRio.PlugIns.Analysis.EGFR;


    
    /// <summary>
    /// Wrapper for settings needed for configuring and running SNP analysis on 
    /// Codon 719 results. Settings (from app.config) accessed via static singleton .Value property
    /// </summary>
    [global::System.Configuration.SettingsGroupNameAttribute("EGFRCodon719AssaySetup")]
    [global::System.Configuration.SettingsProviderAttribute(typeof(global::System.Configuration.LocalFileSettingsProvider))]
    public class EGFRCodon719AssaySetupParameters : global::System.Configuration.ApplicationSettingsBase {
        
        private static volatile EGFRCodon719AssaySetupParameters _value;

        private static object _syncObject = new object();

        /// <summary>
        /// gets EGFRCodon719AssaySetupParameters singleton object
        /// </summary>
        public static EGFRCodon719AssaySetupParameters Value 
        {
            get
            {
                if (_value == null)
                {
                    lock (_syncObject)
                    {
                        if (_value == null)
                        {
                            _value = new EGFRCodon719AssaySetupParameters();
                        }
                    }
                }
                return _value;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("EGFR")]
        [global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.String)]       
        public string ProductName
        {
            get
            {
                return ((string)(this["ProductName"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("971480 and 970480")]
        [global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.String)]        
        public string CatalogNumber
        {
            get
            {
                return ((string)(this["CatalogNumber"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Exon 18 Codon 719")]
        [global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.String)]
        public string Name
        {
            get
            {
                return ((string)(this["Name"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Analysis of Mutations in Exon 18 Codon 719 of EGFR")]
        [global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.String)]
        public string Description
        {
            get
            {
                return ((string)(this["Description"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("GGCTCCGGTGCGTTCGGCAC")]
        [global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.String)]
        public string WildType
        {
            get
            {
                return ((string)(this["WildType"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ATGTCACTCGTG")]
        [global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.String)]
        public string DispensationOrder
        {
            get
            {
                return ((string)(this["DispensationOrder"]));
            }
        }
        
        public global::System.Collections.Generic.Dictionary<string, string> MutationsAndSequencesToAnalyze
        {
            get 
            { 
                Dictionary<string, string> myList = new Dictionary<string, string>();
                myList.Add("G/A/TGCTCCGGTGCGTTCGGCAC", "Codon 719");
                myList.Add("GG/CCTCCGGTGCGTTCGGCAC", "Codon 719");
                try
                {
                    IDictionary d = (IDictionary)ConfigurationManager.GetSection("applicationSettings/EGFR/S2ACodon719");
                    myList = DefaultDictionaryHandler.GetS2AValues(myList, d);
                }
                catch { }
                return myList; 
            }
        }       

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<ArrayOfDouble xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"" +
            "http://www.w3.org/2001/XMLSchema\"><double>0.0</double><double>0.0</double><double" +
            ">0.0</double><double>0.0</double><double>0.04</double><double>0.0</double><double" +
            ">0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>" +
            "0.0</double><double>0.0</double></ArrayOfDouble>")]
        public global::System.Collections.Generic.List<double> NonspecificSignalSubtraction 
        {
            get
            {
                return ((global::System.Collections.Generic.List<double>)(this["NonspecificSignalSubtraction"]));
            }
        } 
                
        public Dictionary<string, string> CodonChanges
        {
            get 
            { 
                Dictionary<string, string> myList = new Dictionary<string, string>();
                myList.Add("AGCTCCGGTGCGTTCGGCAC", "GGC>AGC");
                myList.Add("TGCTCCGGTGCGTTCGGCAC", "GGC>TGC");
                myList.Add("GCCTCCGGTGCGTTCGGCAC", "GGC>GCC");
                try
                {
                    IDictionary d = (IDictionary)ConfigurationManager.GetSection("applicationSettings/EGFR/CodonChangesCodon719");
                    myList = DefaultDictionaryHandler.GetS2AValues(myList, d);
                }
                catch { }
                return myList; 
            }
        }        

        public Dictionary<string, string> AminoAcidSubstitutions 
        {
            get 
            {
                Dictionary<string, string> myList = new Dictionary<string, string>();
                myList.Add("AGCTCCGGTGCGTTCGGCAC", "G719S");
                myList.Add("TGCTCCGGTGCGTTCGGCAC", "G719C");
                myList.Add("GCCTCCGGTGCGTTCGGCAC", "G719A");
                // try to get from the file first;  input file contents overide defaults given above 
                try
                {
                    IDictionary d = (IDictionary)ConfigurationManager.GetSection("applicationSettings/EGFR/AASubstitutionsCodon719");
                    myList = DefaultDictionaryHandler.GetS2AValues(myList, d);
                }
                catch { }
                
                return myList; 
            }
        }
                
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.String)]
        public int MutationSiteIdx
        {
            get
            {
                return ((int)(this["MutationSiteIdx"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.String)]
        public int ControlSiteIdx
        {
            get
            {
                return ((int)(this["ControlSiteIdx"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<double>0.05</double>")]
        [global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.Xml)]
        public double ControlSiteLimit
        {
            get
            {
                return ((double)(this["ControlSiteLimit"]));
            }
        }

        public Dictionary<string, LOD> LOD
        {
            get 
            { 
                Dictionary<string, LOD> myList = new Dictionary<string, LOD>();
                myList.Add("AGCTCCGGTGCGTTCGGCAC", new LOD(0.015M));
                myList.Add("TGCTCCGGTGCGTTCGGCAC", new LOD(0.016M));
                myList.Add("GCCTCCGGTGCGTTCGGCAC", new LOD(0.091M));
                // try to get from the file first;  input file contents overide defaults given above 
                try
                {
                    IDictionary d = (IDictionary)ConfigurationManager.GetSection("applicationSettings/EGFR/LODCodon719");
                    myList = DefaultDictionaryHandler.GetLodValues(myList, d);
                }
                catch { }
                
                return myList; 
            }
        }
    }
}
