/*
 * Holds a single in-memory boolean that stands for every element id, starting as false. SetValue
 * ignores any value that is not a bool, and the bulk get and set members throw
 * NotSupportedException. The label is looked up in TextManager by the fixed name, and writes to
 * Label, Notes and Category are discarded.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance
{
    public class IncludeSystemHeadCurvesField : IEditField
    {
        private bool _value;
        
        #region Constructors
        public IncludeSystemHeadCurvesField()
        {
            
        }
        #endregion
        
        #region IEditField Members
        public object GetValue(int id)
        {
            // The id is ignored; every id shares the one value.
            return _value;
        }

        public IDictionary GetValues()
        {
            throw new NotSupportedException();
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            throw new NotSupportedException();
        }

        public void SetValue(int id, object value)
        {
            // A null or a non-boolean value returns early and leaves the current value as it is.
            if(!(value is bool)) 
                return;
            _value = (bool) value;
        }

        public void SetValues(SetValuesOperation operation, object value)
        {
            throw new NotSupportedException();
        }

        public object DefaultValue
        {
            get { return false; }
        }

        public int Id
        {
            get
            {
                // A fixed id of 0, which matches the id that PerformanceStudy passes when it reads
                // and writes this field.
                return 0;
            }
        }

        public string Name
        {
            get
            {
                return "PerformanceStudy_IncludeSystemHeadCurves";
            }
        }

        public string Label
        {
            get
            {
                return TextManager.Current[Name];
            }
            set
            {
            }
        }

        public string Notes
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }

        public string Category
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }

        public FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Boolean;
            }
        }
        #endregion
    }
}
