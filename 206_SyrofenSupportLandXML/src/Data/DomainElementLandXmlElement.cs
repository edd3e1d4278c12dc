/*
 * Keeps a table of labelled network elements, with "name" and "networkname" columns, and a map
 * from label to row so rows can be found by label. Labels are stored with each apostrophe doubled
 * by InputLabel and handed back through OutputLabel, which collapses them again, so every lookup
 * method converts its argument first. AddElement makes a repeated label unique by appending a
 * suffix and a running number before it adds the row, which keeps the map keys and the name column
 * in step. Reads and writes go to the base table's current row, which AddElement and SetCurrentRow
 * move.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syrofen.Support.Support;
using System.Globalization;



namespace Syrofen.Support.LandXML.Data
{
    public class DomainElementLandXmlElement : LandXmlDataTableElement
    {
        /// <summary>
        /// Maps each stored, apostrophe-doubled label to its row index; keys are unique, and
        /// ElementCount reports the map's size.
        /// </summary>
        private Dictionary<string, int> m_ElementMap = new Dictionary<string, int>();
        /// <summary>
        /// Shared by all labels of this instance and never reset, so the numbers keep rising across
        /// different duplicated labels instead of restarting for each label.
        /// </summary>
        private uint m_uDupLabelIndex = 1;
        private string m_strDupLabelSuffix = string.Empty;

        public DomainElementLandXmlElement(string elementName)
            : base(elementName)
        {
        }

        protected override void InitializeTable()
        {
            this.AddColumn("name", typeof(string), string.Empty);
            this.AddColumn("networkname", typeof(string), string.Empty);
        }

        public string Label
        {
            get
            {
                // Reads the current row, so the result depends on the last AddElement or
                // SetCurrentRow call.
                return this.OutputLabel(this.GetValue("name").ToString());
            }
        }

        public string NetworkName
        {
            get
            {
                return this.GetValue("networkname").ToString();
            }
            set
            {
                this.SetValue("networkname", value);
            }
        }

        public string InputLabel(string label)
        {
            // the input label should replace a single apostrophe with
            // two single apostophes since during output (see OutputLabel() )
            // we look for two single apostrophes and replace it with a single
            // apostrophe.
            //
            if (label.Contains("\'"))
            {
                return label.Replace("\'", "\'\'");
            }
            else
            {
                return label;
            }
        }

        /// <summary>
        /// Inverse of InputLabel: a stored "O''Brien" comes back as "O'Brien".
        /// </summary>
        public string OutputLabel(string label)
        {
            if (label.Contains("\'\'"))
            {
                return label.Replace("\'\'", "\'");
            }
            else
            {
                return label;
            }
        }

        public string AddElement(string label)
        {
            return this.AddElement(label, null);
        }

        public string AddElement(string label, string networkName)
        {

            // Hash table can only contain unique labels.  There is no easy way to make
            // the table contain a duplicate label.  One workaround would be to hash by
            // all network data.  This workaround is too costly for performance
            //
            // Instead we add a suffix to make the label unique.
            //

            label = this.InputLabel(label);

            string validLabel = label;
            // Each pass takes the next counter value. With "MH" already stored and the counter at
            // 1, a second "MH" becomes "MH" + suffix + "1"; if that is also taken, the loop tries
            // "2", and so on.
            while (m_ElementMap.ContainsKey(validLabel))
            {
                validLabel = this.GetNewLabelWithSuffix(label);
            }

            // The new row becomes current, which is why the SetValue calls below write into it.
            int rowIndex = this.AddElement();

            this.SetValue("name", validLabel);
            // A null or empty network name leaves the column's empty-string default in place.
            if (!string.IsNullOrEmpty(networkName))
                this.SetValue("networkname", networkName);
            
            
            m_ElementMap.Add(validLabel, rowIndex);

            // Returns the label actually stored, with apostrophes collapsed, so the caller learns
            // any suffix that was added.
            return this.OutputLabel(validLabel);
        }

        public void SetCurrentRow(string elementLabel)
        {
            elementLabel = this.InputLabel(elementLabel);
            // The Dictionary indexer throws KeyNotFoundException when the label was never added.
            int rowIndex = m_ElementMap[elementLabel];
            this.SetCurrentRow(rowIndex);
        }

        public override int ElementCount
        {
            get
            {
                // Counts labelled entries, not table rows. Exporters use this count as the index
                // range for SetCurrentRow(int), which lines up with the rows while each row is
                // added through the labelled AddElement.
                return m_ElementMap.Count;
            }
        }

        public bool ElementExists(string label)
        {
            label = this.InputLabel(label);
            return m_ElementMap.ContainsKey(label);
        }

        private string GetNewLabelWithSuffix(string label)
        {
            return label + this.DuplicateLabelSuffix + this.GetDuplicateLabelIndex().ToString();
        }

        private string GetDuplicateLabelIndex()
        {
            return m_uDupLabelIndex++.ToString(CultureInfo.CurrentCulture);
        }

        private string DuplicateLabelSuffix
        {
            get
            {
                // The suffix is read from TextManager on first use and cached; an empty lookup
                // result is fetched again on the next call.
                if (m_strDupLabelSuffix == string.Empty)
                {
                    m_strDupLabelSuffix = TextManager.Current["LandXMLExport_Duplicate_Label_Suffix"];
                }

                return m_strDupLabelSuffix;
            }
        }

    }
}
