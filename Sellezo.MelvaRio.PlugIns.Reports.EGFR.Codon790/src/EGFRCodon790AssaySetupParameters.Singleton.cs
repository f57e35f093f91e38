/*
 * Gives the codon 790 settings a single shared instance. The first read of Value creates it under
 * a lock and rechecks inside so that concurrent first readers create only one; later reads return
 * that instance.
 */
namespace Sellezo.MelvaRio.PlugIns.Reports.EGFR.Codon790
{
	using System.Configuration;

	[System.Configuration.SettingsProviderAttribute("System.Configuration.LocalFileSettingsProvider")]
	public partial class EGFRCodon790AssaySetupParameters : global::System.Configuration.ApplicationSettingsBase
	{
		private static object _syncObject = new object();

		private static EGFRCodon790AssaySetupParameters _value;

		public static EGFRCodon790AssaySetupParameters Value
		{
			get
			{
				if (null == _value)
				{
					lock (_syncObject)
					{
						if (null == _value)
						{
							_value = new EGFRCodon790AssaySetupParameters();
						}
					}
				}

				return _value;
			}
		}
	}
}
