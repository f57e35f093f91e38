// Part of the stand-in of the host program (see stubs/): a run read from a run file (XML, see
// shared/host-standin.md "Run file"), answering as the host's run data does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Sellezo.MelvaRio.Interfaces;

namespace Sellezo.MelvaRio.Host
{
    /// <summary>
    /// A run read from a run file: its attributes, its events and its wells, in file order.
    /// </summary>
    [XmlRoot("Run")]
    public class RunFile : IRun
    {
        /// <summary>
        /// Reads a run file.
        /// </summary>
        /// <param name="path">The run file.</param>
        public static RunFile Load(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return (RunFile)new XmlSerializer(typeof(RunFile)).Deserialize(stream);
            }
        }

        /// <summary>The name of the run.</summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>The operator.</summary>
        [XmlAttribute]
        public string CreatedBy { get; set; }

        /// <summary>When the run started.</summary>
        [XmlAttribute]
        public DateTime StartDate { get; set; }

        /// <summary>The plate ID.</summary>
        [XmlAttribute]
        public string PlateID { get; set; }

        /// <summary>The plate's barcode.</summary>
        [XmlAttribute]
        public string Barcode { get; set; }

        /// <summary>The reagent lot.</summary>
        [XmlAttribute]
        public string ReagentID { get; set; }

        /// <summary>The run note.</summary>
        [XmlAttribute]
        public string Note { get; set; }

        /// <summary>The analysis note.</summary>
        [XmlAttribute]
        public string AnalysisNote { get; set; }

        /// <summary>The name of the instrument method.</summary>
        [XmlAttribute("InstrumentSetup")]
        public string InstrumentSetupName { get; set; }

        /// <summary>The events of the run.</summary>
        [XmlElement("Event")]
        public List<RunEvent> Events { get; set; } = new List<RunEvent>();

        /// <summary>The wells of the run, in file order.</summary>
        [XmlElement("Well")]
        public List<RunWell> Wells { get; set; } = new List<RunWell>();

        /// <summary>The events of the run.</summary>
        public IEvent[] GetEvents()
        {
            return Events.ToArray();
        }

        /// <summary>The instrument method, or null when the file names none.</summary>
        public IInstrumentSetup GetInstrumentSetup()
        {
            return String.IsNullOrEmpty(InstrumentSetupName) ? null : new InstrumentSetup(InstrumentSetupName);
        }

        /// <summary>The measured data of a well.</summary>
        public IWellData GetWellData(int well)
        {
            return Well(well);
        }

        /// <summary>The sample ID of a well.</summary>
        public string GetWellInfoSampleNote(int well)
        {
            return Well(well).SampleId;
        }

        /// <summary>The note of a well.</summary>
        public string GetWellInfoNote(int well)
        {
            return Well(well).Note;
        }

        /// <summary>The assay setup name of a well.</summary>
        public string GetWellSetupName(int well)
        {
            return Well(well).Setup;
        }

        /// <summary>The baseline at each nucleotide dispensation of a well.</summary>
        public double[] GetBaseLineOffsets(int well)
        {
            return Well(well).GetBaseLineOffsets();
        }

        /// <summary>The peak height of each nucleotide dispensation of a well.</summary>
        public double[] GetSignalValues(int well)
        {
            return Well(well).GetSignalValues();
        }

        private RunWell Well(int well)
        {
            RunWell found = Wells.FirstOrDefault(w => w.Id == well);
            if (found == null)
            {
                throw new ArgumentOutOfRangeException("well", well, "The run has no such well.");
            }

            return found;
        }

        /// <summary>
        /// An instrument method known by its name.
        /// </summary>
        private class InstrumentSetup : IInstrumentSetup
        {
            public InstrumentSetup(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }
        }
    }

    /// <summary>
    /// An event of a run file.
    /// </summary>
    public class RunEvent : IEvent
    {
        /// <summary>How severe the event is.</summary>
        [XmlAttribute]
        public EventSeverity Severity { get; set; }

        /// <summary>What happened.</summary>
        [XmlAttribute]
        public string Message { get; set; }
    }
}
