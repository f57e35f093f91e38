// Part of the stand-in of the host program (see stubs/): the console start that plays the host. It
// reads a run file, loads a report plug-in by its type name, hands it the run's wells and has it
// write its report.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Sellezo.MelvaRio.Interfaces;

namespace Sellezo.MelvaRio.Host
{
    /// <summary>
    /// The console start of the host stand-in.
    /// </summary>
    public static class Program
    {
        private const string Usage =
            "usage: Host.exe <plug-in assembly> <report type> <run file> <output path> [<setup assembly> <setup type>]\n" +
            "  The assembly is a path or a name found beside Host.exe; a type is its full or simple name.\n" +
            "  A report without a parameterless constructor is created as (setup, name, description) from\n" +
            "  an instance of the named assay setup type.";

        /// <summary>
        /// Runs a report plug-in on a run file.
        /// </summary>
        /// <returns>0 when the report file was written, 1 when not, 2 on wrong arguments.</returns>
        public static int Main(string[] args)
        {
            if (args.Length != 4 && args.Length != 6)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            RunFile run = RunFile.Load(args[2]);
            Type reportType = FindType(args[0], args[1]);
            Type setupType = args.Length == 6 ? FindType(args[4], args[5]) : null;
            string output = Path.GetFullPath(args[3]);

            DateTime before = DateTime.Now.AddSeconds(-1);
            using (IPlugInReport report = CreateReport(reportType, setupType))
            {
                RunReport(report, run, output);
            }

            // A report may change the extension of the path it is given (the results report writes .html).
            string written = Directory.Exists(Path.GetDirectoryName(output))
                ? Directory.GetFiles(Path.GetDirectoryName(output), Path.GetFileNameWithoutExtension(output) + ".*")
                    .FirstOrDefault(f => File.GetLastWriteTime(f) >= before)
                : null;

            if (written == null)
            {
                Console.Error.WriteLine("No report was written.");
                return 1;
            }

            Console.WriteLine(written);
            return 0;
        }

        /// <summary>
        /// Does the host's part for a report plug-in: sets itself as the plug-in's host, serving the
        /// wells of the run in file order, initializes the plug-in and has it write its report.
        /// </summary>
        /// <param name="report">The report plug-in.</param>
        /// <param name="run">The run.</param>
        /// <param name="path">Where the report goes.</param>
        public static void RunReport(IPlugInReport report, RunFile run, string path)
        {
            report.Host = new ReportHost(run.Wells.Select(w => w.Id).ToArray());
            report.Initialize();
            report.GeneratePdfReport(run, path);
        }

        /// <summary>
        /// Creates a report plug-in through its parameterless constructor or, given a setup type,
        /// through a (setup, name, description) constructor that takes an instance of it.
        /// </summary>
        /// <param name="reportType">The report plug-in's type.</param>
        /// <param name="setupType">The assay setup's type, or null.</param>
        public static IPlugInReport CreateReport(Type reportType, Type setupType)
        {
            if (setupType == null)
            {
                return (IPlugInReport)Activator.CreateInstance(reportType);
            }

            ConstructorInfo constructor = reportType.GetConstructors().FirstOrDefault(c =>
            {
                ParameterInfo[] p = c.GetParameters();
                return p.Length == 3 && p[0].ParameterType.IsAssignableFrom(setupType)
                    && p[1].ParameterType == typeof(string) && p[2].ParameterType == typeof(string);
            });

            if (constructor == null)
            {
                throw new ArgumentException(reportType + " has no (setup, name, description) constructor taking " + setupType + ".");
            }

            object setup = Activator.CreateInstance(setupType);
            return (IPlugInReport)constructor.Invoke(new[] { setup, "Analysis Results Report", "Quality, warnings and frequencies of the wells" });
        }

        /// <summary>
        /// Finds a type, by its full or simple name, in an assembly given by path or by name.
        /// </summary>
        /// <param name="assembly">A path of an assembly file, or an assembly name.</param>
        /// <param name="typeName">The type's full or simple name.</param>
        public static Type FindType(string assembly, string typeName)
        {
            Assembly loaded = File.Exists(assembly) ? Assembly.LoadFrom(assembly) : Assembly.Load(assembly);
            Type type = loaded.GetType(typeName) ?? loaded.GetExportedTypes().FirstOrDefault(t => t.Name == typeName);

            if (type == null)
            {
                throw new ArgumentException(loaded.GetName().Name + " has no type " + typeName + ".");
            }

            return type;
        }
    }
}
