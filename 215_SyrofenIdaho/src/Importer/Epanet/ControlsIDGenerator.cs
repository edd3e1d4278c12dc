/*
 * Turns control records into integer IDs by formatting the controls type, each record's link ID
 * and its list position as "type_link_index" and passing that string to
 * EpanetImporterDataSource.GetID with an empty first argument. GetIDDic maps each ID to its
 * record, and GetIDList collects the IDs in list order; both read the link ID by reflection. The
 * static GetControlID builds one ID from the same three parts, so a caller that knows a record's
 * position gets the matching value.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.Importer.Epanet
{
    public class ControlsIDGenerator: EpanetIDGenerator
    {
        /// <summary>
        /// The IDs it gives are those of the controls of the given support element type name.
        /// </summary>
        public ControlsIDGenerator(string controlsType)
        {
            m_controlsType = controlsType;
        }

        public override IDictionary GetIDDic(IList values, IDictionary strIdToInt32Dic)
        {
            int count = values.Count;
            // The second public field reported by GetFields is taken as the link ID and must be a
            // string. The first element fixes that field for every record, and an empty list fails
            // here.
            FieldInfo linkIDField = values[0].GetType().GetFields()[1];
            IDictionary idDic = new Hashtable(count);

            for (int i = 0; i < count; i++)
            {
                string indexString = i.ToString(CultureInfo.InvariantCulture);
                string linkID = (string)linkIDField.GetValue(values[i]);
                string controlStringID = GetControlStringID(m_controlsType, linkID, indexString);

                int controlID = EpanetImporterDataSource.GetID(string.Empty, controlStringID);
                // If two strings give the same ID, the later record replaces the earlier one.
                idDic[controlID] = values[i];
            }

            return idDic;
        }

        public override HmIDCollection GetIDList(IList rawValues, IDictionary strIdToInt32Dic, bool checkForDuplicates)
        {
            int count = rawValues.Count;
            FieldInfo linkIDField = rawValues[0].GetType().GetFields()[1];
            HmIDCollection idList = new HmIDCollection(rawValues.Count);

            for (int i = 0; i < count; i++)
            {
                string indexString = i.ToString(CultureInfo.InvariantCulture);
                string linkID = (string)linkIDField.GetValue(rawValues[i]);
                string controlStringID = GetControlStringID(m_controlsType, linkID, indexString);

                int controlID = EpanetImporterDataSource.GetID(string.Empty, controlStringID);

                idList.Add(controlID);
            }

            return idList;
        }

        public static int GetControlID(string type, string linkID, string index)
        {
            string controlStringID = GetControlStringID(type, linkID, index);

            return EpanetImporterDataSource.GetID(string.Empty, controlStringID);
        }

        public override bool Cacheable
        {
            get { return false; }
        }

        private static string GetControlStringID(string type, string linkID, string index)
        {
            // With type "Pipe", link "P7" and index "3" this yields "Pipe_P7_3"; the index keeps
            // two controls on one link apart.
            string controlStringID = string.Format(
                CultureInfo.InvariantCulture, "{0}_{1}_{2}", 
                new string[] { type, linkID, index });

            return controlStringID;
        }
        
        private string m_controlsType;
    }
}
