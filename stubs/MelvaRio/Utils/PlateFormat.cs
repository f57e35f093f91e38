// Part of the stand-in of the host program (see stubs/): names of the wells of the instrument's plates.
namespace Sellezo.MelvaRio.Utils
{
    /// <summary>
    /// The plate layouts the host knows.
    /// </summary>
    public enum PlateFormats
    {
        /// <summary>96 wells: rows A to H of 12 wells.</summary>
        Format96,

        /// <summary>384 wells: rows A to P of 24 wells.</summary>
        Plate384PolarityReversed
    }

    /// <summary>
    /// Names of wells on a plate.
    /// </summary>
    public static class PlateFormat
    {
        /// <summary>
        /// The name of a well: its row letter and its column number, counting row by row from 0
        /// (0 is A1, 1 is A2, and on a 96-well plate 12 is B1). A number outside the plate is
        /// written as it is.
        /// </summary>
        /// <param name="format">The plate layout.</param>
        /// <param name="well">The well's number, from 0.</param>
        public static string WellName(PlateFormats format, int well)
        {
            int columns = format == PlateFormats.Format96 ? 12 : 24;
            int rows = format == PlateFormats.Format96 ? 8 : 16;

            if (well < 0 || well >= rows * columns)
            {
                return well.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            return ((char)('A' + well / columns)).ToString() + (well % columns + 1);
        }
    }
}
