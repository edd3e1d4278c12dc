using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Syrofen.Domain.AceDaoInterop
{
	public class DaoLibrary
	{
		private DaoLibrary()
		{
		}

		/// <summary>
		/// Wraps the default "D" format in braces, producing a 38-character string.
		/// </summary>
		public static string GetPersistableGuid(Guid guid)
		{
			StringBuilder sb = null;
			
			sb=new StringBuilder();
			sb.Append("{");
			sb.Append(guid.ToString());
			sb.Append("}");
			string result = sb.ToString();

			return result;
		}

		/// <summary>
		/// Removes 7 leading characters and 2 trailing ones before parsing. The input must be at
		/// least 9 characters long, or Remove throws.
		/// </summary>
		public static Guid GetGuid(string guid)
		{
			StringBuilder sb = null;
			
			sb=new StringBuilder(guid);
			sb.Remove(0,7);
			sb.Remove(sb.Length-2,2);
			Guid result = new Guid(sb.ToString());

			return result;
		}
	}
}
