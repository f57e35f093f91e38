/*
 * Checks that the installer's custom action lets both install and the before-uninstall step pass
 * while no process of its watched name runs. It also checks that both are refused with an
 * InstallException naming that process while one runs. A copy of /bin/sleep renamed to that name
 * stands as the running process, so the test needs that program on the machine.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using PyroMark.EGFRInstallCA;
using Xunit;

namespace Sellezo.MelvaRio.PlugIns.Tests
{
    public class InstallerTests
    {
        [Fact]
        public void InstallAndUninstallAreRefusedOnlyWhileTheApplicationRuns()
        {
            // The name comes by reflection from the action's private static field, so the test
            // watches whatever name the action checks.
            string processName = (string)typeof(CustomAction)
                .GetField("PyroMarkProcessName", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            UninstallingAction action = new UninstallingAction();

            // While nothing of that name runs, neither step may throw.
            action.Install(new Hashtable());
            action.BeforeUninstall(new Hashtable());

            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string program = Path.Combine(folder, processName);
            // A copy started with the argument 60 runs long enough to be found by name.
            File.Copy("/bin/sleep", program);
            using (Process running = Process.Start(new ProcessStartInfo(program, "60") { UseShellExecute = false }))
            {
                try
                {
                    // Waits up to 50 × 100 ms, 5 seconds, for the process to be listed by name.
                    for (int i = 0; i < 50 && Process.GetProcessesByName(processName).Length == 0; i++)
                    {
                        System.Threading.Thread.Sleep(100);
                    }

                    InstallException install = Assert.Throws<InstallException>(() => action.Install(new Hashtable()));
                    Assert.Contains(processName, install.Message);
                    InstallException uninstall = Assert.Throws<InstallException>(() => action.BeforeUninstall(new Hashtable()));
                    Assert.Contains(processName, uninstall.Message);
                }
                finally
                {
                    // Cleanup sits in finally, so the copy is stopped and its folder removed even
                    // when an assertion fails.
                    running.Kill();
                    running.WaitForExit();
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>
        /// Mono's Installer.Uninstall does not call OnBeforeUninstall; its installutil calls that
        /// step itself, and so does this test.
        /// </summary>
        private class UninstallingAction : CustomAction
        {
            public void BeforeUninstall(IDictionary savedState)
            {
                OnBeforeUninstall(savedState);
            }
        }
    }
}
