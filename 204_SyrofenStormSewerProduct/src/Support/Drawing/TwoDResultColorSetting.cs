/*
 * Holds the colour list and band bounds (depths or velocity values) that TwoDResultAnimation reads
 * to pick a colour for each node value.
 */
using Syrofen.Framework.Application;

namespace Syrofen.StormSewerProduct.Support.Drawing
{
    /// <summary>
    /// Deciedes which min max range for each color
    /// </summary>
    public class TwoDResultColorSetting
    {
        IProject m_project;
        double[] m_depths;
        int[] m_colors;
        int m_numOfColors = 20;

        public TwoDResultColorSetting(IProject project, int[] colorIDs,double[] compareValues)
        {
            m_project = project;
            SetColorsAndDepths(colorIDs,compareValues);
        }
       
        public void SetColorsAndDepths(int[] colorIDs, double[] compareValues)
        {
            // Both arrays are kept by reference, so later changes to the caller's arrays show
            // through here.
            m_colors = colorIDs;
            m_numOfColors = m_colors.Length;
            m_depths = compareValues;
        }

        /// <summary>
        /// Returns the first band whose bound is above the value, with no low-value cutoff; values
        /// at or above every bound get the last colour index.
        /// </summary>
        public int GetCorlorIndex(double depth)
        {
            for (int i = 0; i < m_depths.Length; i++)
            {
                if (depth < m_depths[i])
                {
                    return i;
                }
            }
            return m_colors.Length - 1;
        }

        public int GetColorForIndex(int index)
        {
            return m_colors[index];
        }

        public double[] Depths
        {
            get { return m_depths; }
        }

        public int[] Colors
        {
            get { return m_colors; }
        }
    }
}
