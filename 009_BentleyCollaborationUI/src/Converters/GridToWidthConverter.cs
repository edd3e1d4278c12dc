/*
 * Computes the width left for a text element, given a non-zero double at index 0, an available
 * width at index 1 and the element at index 2. For a RichTextBox or TextBlock whose parent is a
 * Grid, it subtracts the grid and element margins, a fixed 21 and the actual widths of every other
 * column. A TextBlock without a Grid parent loses only its own margins and 21. Index 0 only gates
 * the calculation and never enters the result. Every other input, and any exception, gives 0.0.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Bentley.Collaboration.UI.Converters
{
    internal class GridToWidthConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values != null && values.Length >= 3)
                {
                    // A zero or non-double at index 0 fails all three branches, so the result
                    // stays 0.0.
                    if (values[0] != null &&
                        values[0] is double &&
                        (double)values[0] != 0.0 &&
                        values[1] != null &&
                        values[1] is double &&
                        values[2] != null &&
                        values[2] is RichTextBox &&
                        ((RichTextBox)values[2]).Parent != null &&
                        ((RichTextBox)values[2]).Parent is Grid)
                    {
                        RichTextBox richTextBox = (RichTextBox)(values[2]);

                        Grid parentGrid = (Grid)(richTextBox.Parent);
                        double totalPaddingWidth = parentGrid.Margin.Left + parentGrid.Margin.Right + richTextBox.Margin.Left + richTextBox.Margin.Right + 21; //21 the is the left and right padding

                        for (int x = 0; x < parentGrid.ColumnDefinitions.Count; x++)
                        {

                            // Grid.GetColumn gives the element's own column, which is left out
                            // because its width is the one being computed. Example: column widths
                            // 40, 200 and 60 with the box in column 1 and zero margins give 40 +
                            // 60 + 21 = 121, so an available width of 500 returns 379.
                            if (x != Grid.GetColumn(richTextBox))
                            {
                                totalPaddingWidth += parentGrid.ColumnDefinitions[x].ActualWidth;
                            }
                        }

                        // The result is not clamped, so a grid whose other columns and margins
                        // exceed the available width yields a negative number.
                        return (double)(values[1]) - (totalPaddingWidth);
                    }
                    else if (values != null && values.Length >= 3)
                    {
                        if (values[0] != null &&
                        values[0] is double &&
                        (double)values[0] != 0.0 &&
                        values[1] != null &&
                        values[1] is double &&
                        values[2] != null &&
                        values[2] is TextBlock &&
                        ((TextBlock)values[2]).Parent != null &&
                        ((TextBlock)values[2]).Parent is Grid)
                        {
                            TextBlock richTextBox = (TextBlock)(values[2]);

                            Grid parentGrid = (Grid)(richTextBox.Parent);
                            // Same arithmetic as the RichTextBox branch, applied to a TextBlock
                            // whose parent is a Grid.
                            double totalPaddingWidth = parentGrid.Margin.Left + parentGrid.Margin.Right + richTextBox.Margin.Left + richTextBox.Margin.Right + 21; //21 the is the left and right padding

                            for (int x = 0; x < parentGrid.ColumnDefinitions.Count; x++)
                            {

                                if (x != Grid.GetColumn(richTextBox))
                                {
                                    totalPaddingWidth += parentGrid.ColumnDefinitions[x].ActualWidth;
                                }
                            }

                            return (double)(values[1]) - (totalPaddingWidth);
                        }

                        else if (values != null && values.Length >= 3)
                        {
                            // Matches a TextBlock whose parent is missing or is not a Grid; with
                            // no columns to count, only its own margins and 21 are subtracted.
                            if (values[0] != null &&
                            values[0] is double &&
                            (double)values[0] != 0.0 &&
                            values[1] != null &&
                            values[1] is double &&
                            values[2] != null &&
                            values[2] is TextBlock)
                            {
                                TextBlock richTextBox = (TextBlock)(values[2]);
                                double totalPaddingWidth = richTextBox.Margin.Left + richTextBox.Margin.Right + 21;
                                return (double)(values[1]) - (totalPaddingWidth);
                            }
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                Logging.OperationError("execute Convert () in GridToWidthConverter", ex);
            }

            return 0.0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion IMultiValueConverter Members
    }
}
