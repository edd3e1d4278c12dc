/*
 * Presents a text field whose value is "=" for any id passed in; both GetValues overloads return
 * null, Id is 0, and the Notes, Label and Category setters discard what they are given.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.NumericalMethods;
using Syrofen.Framework;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
	public class ControlConditionOperatorField 
	{
		public ControlConditionOperatorField()
		{}

		public object GetValue(int id)
		{
			return "=";
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			return null;
		}

		public IDictionary GetValues()
		{
			return null;
		}

		public int Id
		{
			get {return 0;}
		}

		public string Notes
		{
			get {return null;}
			set { }
		}

		public string Name
		{
			get {return "ControlConditionOperatorField";}
		}

		public FieldDataType FieldDataType
		{
			get {return FieldDataType.Text;}
		}

		public string Label
		{
			// Name is the lookup key in TextManager.Current, so the label is whatever text is
			// registered under "ControlConditionOperatorField".
			get {return TextManager.Current[Name];}
			set { }
		}

		public string Category
		{
			get {return "";}
			set { }
		}
	}
}
