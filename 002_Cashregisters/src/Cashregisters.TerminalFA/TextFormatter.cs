/*
 * Turns print fragments into text lines for TerminalFADevice: text fragments are joined, and any
 * fragment of another type ends the current line.
 */
using System.Collections.Generic;
using hardware.Common.Printers.Formatting;

namespace Cashregisters.TerminalFA
{
    static class TextFormatter
    {
        public static List<string> Format(List<PrintFragment> fragments)
        {
            var lines = new List<string>();

            string line = string.Empty;
            foreach (var fragment in fragments)
            {
                if (fragment.FragmentType == FragmentType.Text)
                {
                    line += fragment.FragmentText.Replace("₽", "р.");
                } else
                {
                    // An empty line is still added here. For example, Text A, Text B, a break,
                    // then Text C yield the lines AB and C.
                    lines.Add(line);
                    line = string.Empty;
                }
            }

            if (line.Length > 0)
                lines.Add(line);

            return lines;
        }
    }
}
