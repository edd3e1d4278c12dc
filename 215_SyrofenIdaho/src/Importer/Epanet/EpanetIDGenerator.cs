/*
 * Assigns integer IDs to EPANET items read from a section, keyed by the string in each item's
 * first public field. Both methods pass that field's name and each string value to
 * EpanetImporterDataSource.GetID to get the integer. As a side effect they fill the caller's
 * strIdToInt32Dic with name-to-integer pairs.
 */
#region Using directives

using Syrofen.Support.Support;
using System;
using System.Collections;
using System.Reflection;

#endregion

namespace Syrofen.Idaho.Importer.Epanet {
    public class EpanetIDGenerator {
        public EpanetIDGenerator() {
            }

        #region Interface Methods

        public virtual IDictionary GetIDDic(IList values, IDictionary strIdToInt32Dic) {
            // Use the first object's first field to reflect for the values
            FieldInfo fieldInfo = values[0].GetType().GetFields()[0];
            string idName = fieldInfo.Name;

            IDictionary intIDToNameDic = new Hashtable(values.Count); // capacity
            for (int i=0; i<values.Count; ++i) {
                string name = (string)fieldInfo.GetValue(values[i]);
                int id = EpanetImporterDataSource.GetID(idName, name);
                // A repeated ID replaces the earlier item in the result, and a repeated name
                // replaces the earlier entry in strIdToInt32Dic.
                intIDToNameDic[id] = values[i];
                strIdToInt32Dic[name] = id;
                }

            return intIDToNameDic;
            }

        public virtual HmIDCollection GetIDList(IList rawValues, IDictionary strIdToInt32Dic, bool checkForDuplicates) {
            // Use the first object's first field to reflect for the values
            FieldInfo fieldInfo = rawValues[0].GetType().GetFields()[0];
            string idName = fieldInfo.Name;

            HmIDCollection hmIDCol = new HmIDCollection(rawValues.Count); // capacity
            // With checkForDuplicates, names A, B, A yield IDs for A and B only, keeping the first
            // occurrence; without it the collection holds three IDs. Only key membership in this
            // table matters, so the stored value is a placeholder.
            IDictionary dup = checkForDuplicates ? new Hashtable(rawValues.Count) : null;

            for (int i=0; i<rawValues.Count; ++i) {
                string name = (string)fieldInfo.GetValue(rawValues[i]);
                if (checkForDuplicates && dup.Contains(name)) {
                    continue; // duplicate row, skip
                    }

                int id = EpanetImporterDataSource.GetID(idName, name);
                hmIDCol.Add(id);
                strIdToInt32Dic[name] = id;

                if (checkForDuplicates) {
                    dup[name] = this;
                    }
                }

            return hmIDCol;
            }

        public virtual bool Cacheable {
            get { return true; }
            }

        #endregion
        }
    }
