/*
 * Checks whether a string can be used as a column name. The name must be 1 to 64 characters long,
 * must not start with a digit, and must contain none of a fixed set of punctuation characters or a
 * space.
 */
using System;

namespace Syrofen.UserDataExtensions.Support
{
	/// <summary>
	/// Summary description for UDXFieldLibrary.
	/// </summary>
	public class UDXFieldLibrary
	{
		public UDXFieldLibrary()
		{
		}

		public static bool IsValidColumnName(string name)
		{
			if (name == null || name.Length == 0 || name.Length > 64)
			{
				return false;
			}

			if (char.IsDigit(name, 0))
			{
				return false;
			}
			
			// The underscore is not in this list, so "Unit_Cost" passes, while "Unit Cost" and
			// "2ndRate" fail.
			char[] disallowedCharacters = { '?', '@', '!', '[', ']', '=', '+', '/', '\\', '*', '-', '&', '%', '$', '#', '(', ')', '~', '{', '}', '<', '>', '`', ',', '.', ';', ':', '"', '\'', ' ' };
			
			if (name.IndexOfAny(disallowedCharacters) > -1)
			{
				return false;
			}
			
			return true;
		}
    } // eofc UDXFieldLibrary
}
