/*
 * Turns a list of print fragments into WPF flow-document paragraphs. The output always starts with
 * a paragraph holding a single line break. A new paragraph opens whenever a fragment's
 * justification differs from the current one. Each fragment is then appended either as a line
 * break or as a text run styled from its attribute flags.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows;
using hardware.Common.Printers.Fonts;

namespace hardware.Common.Printers.Formatting
{
    public static class Converter
    {
        const string SEPARATOR = "---------------------------------------------------";

        public static IEnumerable<Paragraph> Format(List<PrintFragment> fragments)
        {
            var result = new List<Paragraph>();
            // Null or empty input returns an empty list, without the leading blank paragraph.
            if (fragments != null && fragments.Count != 0)
            {
                var print = new Paragraph();
                print.Inlines.Add(new LineBreak());
                result.Add(print);
                // Clearing print forces the first fragment to open a fresh paragraph with its own
                // alignment.
                print = null;
                var curJustify = PrintJustify.Left;

                foreach (PrintFragment fragment in fragments)
                {
                    #region Начинаем новый абзац для новой justify
                    if (print == null || fragment.Justify != curJustify)
                    {
                        if (print!=null)
                        {
                            result.Add(print);
                        }
                        print = new Paragraph();
                        // A justify value outside these three leaves the paragraph's alignment at
                        // its default.
                        switch (fragment.Justify)
                        {
                            case PrintJustify.Left:
                                print.TextAlignment = TextAlignment.Left;
                                break;
                            case PrintJustify.Center:
                                print.TextAlignment = TextAlignment.Center;
                                break;
                            case PrintJustify.Right:
                                print.TextAlignment = TextAlignment.Right;
                                break;
                        }
                        curJustify = fragment.Justify;
                    }
                    #endregion

                    if (fragment.FragmentType == FragmentType.Enter)
                    {
                        print.Inlines.Add(new LineBreak());
                    }
                    else
                    {
                        // Text fragments print their own text, Space prints one blank, and every
                        // other type prints the fixed dashed SEPARATOR line.
                        var str = fragment.FragmentType == FragmentType.Text ? fragment.FragmentText : fragment.FragmentType == FragmentType.Space ? " " : SEPARATOR;
                        var fontWeight = FontWeights.Normal;
                        var fontStyle = FontStyles.Normal;
                        // The base size is 15; DoubleWidth and DoubleHeight each add 3, so both
                        // together give 21.
                        var fontSize = 15d;
                        if ((fragment.Attributes & FontAttributes.Bold) > 0)
                        {
                            fontWeight = FontWeights.Bold;
                        }
                        if ((fragment.Attributes & FontAttributes.Italic) > 0)
                        {
                            fontStyle = FontStyles.Italic;
                        }
                        if ((fragment.Attributes & FontAttributes.DoubleWidth) > 0)
                        {
                            fontSize += 3;
                        }
                        if ((fragment.Attributes & FontAttributes.DoubleHeight) > 0)
                        {
                            fontSize += 3;
                        }

                        var run = new Run() { Text = str, FontWeight = fontWeight, FontStyle = fontStyle, FontSize = fontSize };

                        // Underline wraps the styled run instead of being set as a run property.
                        if ((fragment.Attributes & FontAttributes.Underline) > 0)
                        {
                            print.Inlines.Add(new Underline(run));
                        }
                        else
                        {
                            print.Inlines.Add(run);
                        }
                    }
                }
                // The paragraph still open after the loop holds the last fragments and would
                // otherwise be lost.
                result.Add(print);
            }
            return result;
        }
    }
}
