/*
 * One unit of formatted print text, with its kind, alignment and font flags.
 */
using hardware.Common.Printers.Fonts;
using System.Windows;
namespace hardware.Common.Printers.Formatting
{
    public class PrintFragment
    {
        public FontAttributes Attributes { get; set; }
        public PrintJustify Justify { get; set; }
        public string FragmentText { get; set; }
        public FragmentType FragmentType { get; set; }

        public override string ToString()
        {
            return string.Format("[{0}] {1}", Attributes, FragmentText);
        }

        /// <summary>
        /// True only when every flag in attr is also set in Attributes, not just some of them.
        /// </summary>
        public bool attrApplied(FontAttributes attr)
        {
            return ((this.Attributes & attr) == attr);
        }


    }
}
