// The rest of InRoadsElementProcessor (see InRoadsElementProcessor.cs), used by the cross-section
// processor: the value lists of a processor's enumerated fields. Each field the
// processor took gets a vector whose value list holds the values its field may take, filled from the
// enumeration that holds them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.StormSewer.Support.InRoads
{
    public abstract partial class InRoadsElementProcessor
    {
        /// <summary>A field's value list: the values it may take.</summary>
        protected class FieldVector
        {
            public readonly ArrayList valueList = new ArrayList();
        }

        /// <summary>The value-list vectors of the fields this processor took, by field name.</summary>
        protected Dictionary<string, FieldVector> fieldVectors;

        /// <summary>
        /// Gives each field the processor has taken an empty value list.
        /// </summary>
        protected void InitializeCxFieldsValueLists()
        {
            fieldVectors = new Dictionary<string, FieldVector>();
            foreach (string fieldLabel in ElementFieldMap.Keys)
            {
                fieldVectors[fieldLabel] = new FieldVector();
            }
        }

        /// <summary>
        /// Fills a value list with the values of the given enumeration, in their order.
        /// </summary>
        protected static void SetupValueList(ArrayList valueList, Type enumType)
        {
            valueList.Clear();
            foreach (object value in Enum.GetValues(enumType))
            {
                valueList.Add(value);
            }
        }
    }
}
