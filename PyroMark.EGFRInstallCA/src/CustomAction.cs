using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using System.Configuration.Install;

namespace PyroMark.EGFRInstallCA
{
    /// <summary>
    /// RunInstaller(true) lets the setup's custom-action host find and run this installer class.
    /// </summary>
    [RunInstaller(true)]
    public class CustomAction : Installer
	{
        #region Constants

        /// <summary>
        /// Must be the process name without the ".exe" extension, as GetProcessesByName compares
        /// it. It also fills the {0} slot of both error messages.
        /// </summary>
        private const string PyroMarkProcessName = "PyroMark Q24";

		#endregion

		#region Properties

        private global::System.ComponentModel.IContainer components;

		#endregion

		#region Constructor/destructor

        public CustomAction()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#endregion

		#region Override Methods

        #region Installer methods

		/// <summary>
		/// Performs the custom action when installing: aborts the installation if the
		/// application is running.
		/// </summary>
		/// <param name="stateSaver">See MSDN documentation.</param>
		/// <exception cref="InstallException">In case the application is running.
		/// </exception>
		public override void Install(IDictionary stateSaver)
		{
			// The base runs first; an InstallException afterwards makes the installer roll back
			// what was installed.
			base.Install(stateSaver);

			if (IsPyroMarkApplicationRunning())
			{
				// Check if application is running.
			    var errorMessage =
			        string.Format(Messages.PlugInInstallation_ApplicationInUse_ErrorMessage,
			            PyroMarkProcessName);

				// Installer will rolls back the failed changes.
				throw new InstallException(errorMessage);
			}
		}

		/// <summary>
		/// Performs the custom action when uninstalling.
		/// </summary>
		/// <param name="savedState">See MSDN documentation.</param>
		/// <exception cref="InstallException">In case the application is running.
		/// </exception>
		protected override void OnBeforeUninstall(IDictionary savedState)
		{
			// Checked before uninstall proceeds, so nothing is removed while the application holds
			// files.
			base.OnBeforeUninstall(savedState);

			if (IsPyroMarkApplicationRunning())
			{
                // Check if application is running.
			    var errorMessage =
			        string.Format(Messages.PlugInUninstallation_ApplicationInUse_ErrorMessage,
			            PyroMarkProcessName);

				// Installer will rolls back the failed changes.
				throw new InstallException(errorMessage);
			}
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed;
        /// otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed parts are disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

		#region Non-public methods

        private static bool IsPyroMarkApplicationRunning()
        {
            Process[] processes = Process.GetProcessesByName(PyroMarkProcessName);
            // Any one running instance, in any session, blocks setup.
            return processes.Length != 0;
        }

        /// <summary>
        /// This method is required by Windows.Forms Designer.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
        }

        #endregion
    }
}
