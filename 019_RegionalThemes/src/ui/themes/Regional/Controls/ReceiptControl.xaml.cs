/*
 * Shows a receipt in a rich text box, and replaces the box's whole document with the paragraphs
 * assigned to ReceiptText.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ui.themes.Regional.Controls
{
    /// <summary>
    /// Interaction logic for ReceiptControl.xaml
    /// </summary>
    public partial class ReceiptControl : UserControl
    {
        public ReceiptControl()
        {
            InitializeComponent();
        }

        public IEnumerable<Paragraph> ReceiptText
        {
            set
            {
                // Clearing first makes each assignment replace the earlier receipt rather than
                // append to it.
                ReceiptRichTextBox.Document.Blocks.Clear();
                ReceiptRichTextBox.Document.Blocks.AddRange(value);
            }
        }
    }
}
