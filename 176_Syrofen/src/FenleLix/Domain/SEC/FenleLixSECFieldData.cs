/*
 * Binds one typed value to a 1-based, inclusive column range of a fixed-width line: it reads its
 * text from that range and writes the value back right-aligned to the same width.
 */
using System;
using System.Linq;
using System.Text;
using Syrofen.FenleLix.Domain.SWS;

namespace Syrofen.FenleLix.Domain.SEC
{
    public class FenleLixSECFieldData
    {
        #region Fields
        private SECRowField _RowField;
        private int _StartIndex;
        private int _StopIndex;
        private int _Count;
        private IFenleLixField _DataField;
        private const string SPACE = " ";

        #endregion

        #region Constructor

        public FenleLixSECFieldData(SECRowField secField, int startIndex, int stopIndex, IFenleLixField dataField)
        {
            _RowField = secField;
            _StartIndex = startIndex;
            _StopIndex = stopIndex;
            // The range is inclusive, so columns 42 to 47 give a count of 6.
            _Count = _StopIndex - _StartIndex + 1;
            _DataField = dataField;
        }

        #endregion

        public void SetValue(object value)
        {
            _DataField.SetValue(value);
        }

        public void ReadValFromSource(string lineSource)
        {
            // Converts the 1-based start to a 0-based index; the line must reach the stop column,
            // or Substring throws.
            var source = lineSource.Substring(_StartIndex-1, _Count);
            _DataField.SetText(source);
        }

        public void ApplyToCharArray(char[] chars)
        {
            // Copies exactly _Count characters, a length that ToString guarantees by padding or
            // truncating.
            Array.Copy(this.ToString().ToCharArray(), 0, chars, _StartIndex-1, _Count);
        }

        /// <summary>
        /// Short text is padded on the left, so "12.5" in six columns becomes "  12.5". Text longer
        /// than the range keeps only its leftmost _Count characters.
        /// </summary>
        public override string ToString()
        {
            var stringVal = _DataField.ToString();

            if (_Count >= stringVal.Length)
            {
                return PrependSpacesToString(stringVal, _Count - stringVal.Length);
            }
            else
            {
                return stringVal.Substring(0, _Count);
            }
        }

        private string PrependSpacesToString(string val, int spaceCount)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < spaceCount; i++)
            {
                sb.Append(FenleLixSECFieldData.SPACE);
            }
            return sb.Append(val).ToString();
        }

        public object GetValue()
        {
            return _DataField.GetValue();
        }
    }
}
