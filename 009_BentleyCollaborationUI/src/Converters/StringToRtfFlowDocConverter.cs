/*
 * Turns a string with <b> and </b> markers into a FlowDocument of bold and regular runs and puts
 * it straight into a RichTextBox passed as the second binding value. A second converter joins all
 * bound values into one string. The formatting converter works only through that side effect and
 * returns null to the binding target.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;

namespace Bentley.Collaboration.UI.Converters
{
    public class StringToRtfFlowDocumentConverter : IMultiValueConverter
    {
        /// <summary>
        /// Takes a string and computes a styled flow document
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values != null)
                {
                    // Nothing happens unless the first value is a string and the second a
                    // RichTextBox. Extra values are ignored, and the method still returns null.
                    if (values.Length >= 2 && values[0] is string && values[1] is System.Windows.Controls.RichTextBox)
                    {
                        // A new document replaces whatever the box showed, so each conversion
                        // rebuilds the text from scratch, all inside one paragraph.
                        FlowDocument doc = new FlowDocument();
                        ((System.Windows.Controls.RichTextBox)values[1]).Document = doc;

                        Paragraph p = new Paragraph();
                        doc.Blocks.Add(p);

                        string str = values[0].ToString();
                        string[] splits = str.Split(new string[] { "<b>" }, StringSplitOptions.RemoveEmptyEntries);

                        // Only the first piece can start plain. For example, "a<b>b</b>c" splits
                        // into "a" and "b</b>c", giving regular a, bold b, regular c. Text with no
                        // <b> but a </b> also alternates: "x</b>y" gives regular x, then bold y.
                        bool leadingPlain = !str.StartsWith("<b>", StringComparison.Ordinal);
                        foreach (string s in splits)
                        {
                            int idx = leadingPlain ? 1 : 0;
                            leadingPlain = false;
                            // idx restarts for every piece between <b> markers, so the first part
                            // of each piece that follows a <b> is bold, text before the first <b>
                            // is regular, and parts alternate from there. Empty parts
                            // are dropped, e.g. "<b>x</b>y" gives bold x, then regular y.
                            string[] subSplits = s.Split(new string[] { "</b>" }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string ss in subSplits)
                            {
                                Run r = new Run(ss);
                                if (idx % 2 == 0)
                                    r.FontWeight = FontWeights.Bold;
                                p.Inlines.Add(r);
                                idx++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, and runs added before the failure stay in the
                // box.
                Bentley.Collaboration.UI.Logging.OperationError("execute Convert () in StringToRtfFlowDocumentConverter", ex);
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Concatenates the ToString of each non-null value in order. A null array or all-null values
    /// yields an empty string, never null.
    /// </summary>
    class StringAppenderConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string str = string.Empty;
            try
            {
                if (values != null)
                {
                    foreach (object o in values)
                    {
                        if (o != null)
                            str += o.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Bentley.Collaboration.UI.Logging.OperationError("execute Convert () in StringAppenderConverter", ex);
            }
            return str;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
