/*
 * Orders labels so that the numbers in them compare by value rather than digit by digit. It works
 * either on the strings themselves or on a string property read by reflection when
 * PropertyToCompare is set. SplitOut breaks a label into its leading non-digit prefix and a
 * zero-padded number part. Compare caches those two pieces per label in a pair of hashtables, so
 * repeated sorting does not split the same label again.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;

namespace Syrofen.Support.Support
{
    public class SmartElementLabelsComparer : IComparer
    {
        #region public constructor
        public SmartElementLabelsComparer()
        {
            m_htPre = new Hashtable();
            m_htNum = new Hashtable();
        }

		#endregion

		#region public properties
		public PropertyInfo PropertyToCompare
		{
			get { return m_propInfo; }
			set { m_propInfo = value; }
		}
        #endregion

        #region IComparer Members
        public int Compare(object x, object y)
        {
	        string sx = null;
	        string sy = null;

	        if (m_propInfo == null)
	        {
		        sx = (string) x;
		        sy = (string) y;
	        }
	        else
	        {
		        sx = (string) m_propInfo.GetValue(x, null);
		        sy = (string) m_propInfo.GetValue(y, null);
	        }

	        if (sx == sy)
	        {
		        return 0;
	        }

            string prefix1 = null;
	        string prefix2  = null;
            string number1  = null;
	        string number2  = null;

	        // A null prefix from the cache means the label has not been split yet; a label with no
	        // prefix characters caches an empty string, which still counts as cached.
	        prefix1 = (string) m_htPre[sx];
	        prefix2 = (string) m_htPre[sy];

	        if (prefix1 == null)
	        {
                SplitOut(sx, out prefix1, out number1);
		        m_htPre[sx]	= prefix1;
		        m_htNum[sx] = number1;
	        }
	        else
	        {
		        number1 = (string) m_htNum[sx];
	        }

	        if (prefix2 == null)
	        {
		        SplitOut(sy, out prefix2, out number2);
		        m_htPre[sy] = prefix2;
		        m_htNum[sy] = number2;
	        }
	        else
	        {
		        number2 = (string) m_htNum[sy];
	        }

	        int c = 0;
	        // Pipe9 and Pipe10 share the prefix Pipe, so their padded numbers 0000000009 and
	        // 0000000010 are compared and Pipe9 comes first. Labels with different prefixes fall
	        // back to comparing the whole labels.
	        if ((prefix1 == prefix2) && (number1 != number2))
	        {
		        c = number1.CompareTo(number2);
	        }
	        else
	        {
		        c = sx.CompareTo(sy);
	        }

	        return c;
        }
        #endregion

        /// <summary>
        /// The number part is the first run of digits left-padded with zeros to ten digits,
        /// followed by everything after that run, so P12a gives prefix P and number 0000000012a.
        /// Runs of ten or more digits are not padded, and a label with no digit is all prefix with
        /// an empty number.
        /// </summary>
        public static string SplitOut(string str, out string prefix, out string number)
        {
	        StringBuilder pre = new StringBuilder(str.Length, str.Length + 1);
	        // The maximum capacity allows for the label plus up to ten added zeros, the longest
	        // the padded number part can get.
	        StringBuilder num = new StringBuilder(str.Length, str.Length + MAXZEROSADDED);

	        int index = -1;
	        for (int x = 0; x < str.Length; x++)
	        {
		        if (System.Char.IsNumber(str, x) == false)
		        {
			        pre.Append(str.Substring(x, 1));
		        }
		        else
		        {
			        index = x;
			        break;
		        }
	        }

	        if (index != -1)
	        {
		        int i = 0;
		        for (int x = index; x < str.Length; x++)
		        {
			        if (System.Char.IsNumber(str, x) == true)
			        {
				        num.Append(str.Substring(x, 1));
				        i++;
			        }
			        else
			        {
				        break;
			        }
		        }

		        if (i < MAXZEROSADDED)
		        {
			        char[] charString = new char[MAXZEROSADDED - i];

			        for (int x = 0; x < charString.Length; x++)
			        {
				        charString.SetValue('0', x);
			        }

			        num.Insert(0, charString);
		        }
		        num.Append(str.Substring(index + i));
	        }

            prefix = pre.ToString();
            number = num.ToString();

	        return prefix + number;
        }

        #region private fields
        private Hashtable m_htPre;
        private Hashtable m_htNum;
        private PropertyInfo m_propInfo;
        private static readonly int MAXZEROSADDED = 10;
        #endregion
    }
}
