// Part of the stand-in of the host program (see shared/host-standin.md): string helpers.
using System;
using System.Collections.Generic;

namespace Sellezo.MelvaRio.Utils
{
    /// <summary>
    /// Extension methods on configured texts.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Reads a list of flags, one per dispensation, from a configured text: the items are
        /// separated by spaces, commas or semicolons and each is "1"/"0" or "true"/"false" (any
        /// case). For example "1 0 1" and "true,false,true" both give { true, false, true }.
        /// </summary>
        /// <exception cref="FormatException">An item is neither a number nor a boolean.</exception>
        public static bool[] ToBooleans(this string s)
        {
            List<bool> flags = new List<bool>();
            if (s == null)
            {
                return flags.ToArray();
            }

            foreach (string item in s.Split(new[] { ' ', ',', ';', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                bool flag;
                int number;
                if (bool.TryParse(item, out flag))
                {
                    flags.Add(flag);
                }
                else if (int.TryParse(item, out number))
                {
                    flags.Add(number != 0);
                }
                else
                {
                    throw new FormatException("Not a flag: " + item);
                }
            }

            return flags.ToArray();
        }
    }
}
