/*
 * Accepts a unit only if it belongs to one dimension, and offers that dimension's sorted units as
 * the only choices.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Support
{
	public class UnitChoiceValidater: IChoiceValidater
	{
		private Dimension m_dimension;

		public UnitChoiceValidater(Dimension adimension)
		{
			this.m_dimension = adimension;
		}

		#region IChoiceValidater Members

		public bool ChoicesOnly
		{
			get
			{
				return true;
			}
		}

		public bool IsValid(object aobject)
		{
			if (aobject == null) { return false; }
			// Valid means non-null and no message from Value, that is, the unit's dimension equals
			// this one.
			return (Value(aobject) == null);
		}

		public ChoiceMapping Mapping()
		{
			return new ChoiceMapping(CollectionLibrary.ToObjectArray(m_dimension.AvailableUnitsSorted));
		}

		public string Value(object aobject)
		{
			if (((Unit)aobject).Dimension.Equals(m_dimension)) {
				return null;
			} else {
                return TextManager.Current["hfs.UnitChoiceValidatorValueNotADimension", aobject.ToString(), m_dimension.Label];
			}
		}

		public string Value(object aobject, double adoubleFactor)
		{
			// The factor is ignored; only the unit's dimension matters.
			return Value(aobject);
		}

		#endregion
	}
}
