/*
 * Declares the codon 790 assay's scalar settings as application-scoped entries of an
 * ApplicationSettingsBase subclass. Each getter looks up its value by name through the base
 * indexer and casts it to the property type. The value comes from the application configuration,
 * and when no entry is present the DefaultSettingValue attribute is parsed instead. These
 * properties have no setters and application-scoped settings are not written back, so the values
 * stay fixed for the life of the loaded settings object.
 */
namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon790
{
	
	
	public partial class EGFRCodon790AssaySetupParameters : global::System.Configuration.ApplicationSettingsBase {
		

		
		[global::System.Configuration.ApplicationScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("EGFR")]
		[global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.String)]
		public string ProductName {
			get {
				// The indexer key must match the property name exactly, and a mismatch fails at
				// run time rather than at compile time.
				return ((string)(this["ProductName"]));
			}
		}
		
		[global::System.Configuration.ApplicationScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("971480 and 970480")]
		[global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.String)]
		public string CatalogNumber {
			get {
				return ((string)(this["CatalogNumber"]));
			}
		}
		
		[global::System.Configuration.ApplicationScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("Exon 20 Codon 790")]
		[global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.String)]
		public string Name {
			get {
				return ((string)(this["Name"]));
			}
		}
		
		[global::System.Configuration.ApplicationScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("Analysis of Mutations in Exon 20 Codon 790 of EGFR")]
		[global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.String)]
		public string Description {
			get {
				return ((string)(this["Description"]));
			}
		}
		
		[global::System.Configuration.ApplicationScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("ATCACGCAGC")]
		[global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.String)]
		public string WildType {
			get {
				return ((string)(this["WildType"]));
			}
		}	
		
		[global::System.Configuration.ApplicationScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("CATCGACTGCA")]
		[global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.String)]
		public string DispensationOrder {
			get {
				return ((string)(this["DispensationOrder"]));
			}
		}
		
		/// <summary>
		/// No SerializeAs attribute is given, and a List&lt;double&gt; cannot be converted from a
		/// plain string, so the default is written in the XML form of the list: eleven values, the
		/// same count as the characters in the default DispensationOrder.
		/// </summary>
		[global::System.Configuration.ApplicationScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("<ArrayOfDouble xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w" +
			"3.org/2001/XMLSchema\"><double>0.0</double><double>0.0</double><double>0.0</double><double>" +
			"0.0</double><double>0.0</double><double>0.0</double><double>0.0</double><double>0.03</doubl" +
			"e><double>0.0</double><double>0.0</double><double>0.0</double></ArrayOfDouble>")]
		public global::System.Collections.Generic.List<double> NonspecificSignalSubtraction {
			get {
				// The settings base returns the same list object on repeated reads, and the assay
				// setup copies it into an array before handing it out.
				return ((global::System.Collections.Generic.List<double>)(this["NonspecificSignalSubtraction"]));
			}
		}
		
		[global::System.Configuration.ApplicationScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0")]
		[global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.String)]
		public int MutationSiteIdx {
			get {
				return ((int)(this["MutationSiteIdx"]));
			}
		}
		
		[global::System.Configuration.ApplicationScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("1")]
		[global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.String)]
		public int ControlSiteIdx {
			get {
				return ((int)(this["ControlSiteIdx"]));
			}
		}
		
		/// <summary>
		/// Unlike the string-serialized settings, this one is serialized as XML, so both its
		/// default and any configured value are written as an XML double element rather than a bare
		/// number.
		/// </summary>
		[global::System.Configuration.ApplicationScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("<double>0.05</double>")]
		[global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.Xml)]
		public double ControlSiteLimit {
			get {
				return ((double)(this["ControlSiteLimit"]));
			}
		}
	}
}
