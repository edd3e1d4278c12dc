/*
 * Exposes element properties of a list manager as named, typed columns that are read and written
 * by list position. Each class keeps the manager passed to its constructor and looks the element
 * up through ElementAt on every call, so values follow the current list order. The ID field only
 * reads. Label, Visible, Active, ElementTypeID and Expanded also write and supply a default value.
 * Visible and Active cast the element to ElementSymbology, ElementTypeID and Expanded cast to
 * ElementSymbologyChild, and Label and ID use the element interface directly.
 */
#region Using Directives

using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

#endregion

namespace Syrofen.Mapping.Support
{
	#region ElementSymbologyIDField
	/// <summary>
	/// Read-only: it derives from ElementListManagerFieldBase rather than the edit base and defines
	/// no SetValue, so IDs cannot be changed through this field.
	/// </summary>
	public class ElementSymbologyIDField : ElementListManagerFieldBase
	{
		#region Constructors
		#region Public
		/// <summary>
		/// Creates a new instance
		/// </summary>
		public ElementSymbologyIDField(IElementListManager manager)
			: base(manager)
		{ }
		#endregion
		#endregion

		#region Properties
		#region Public Overrides
		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Integer; }
		}

		public override String Name
		{
			get { return "ID"; }
		}
		#endregion
		#endregion

		#region Methods
		#region Public Overrides
		public override object GetValue(Int32 position)
		{
			// Position must be a valid index in the manager; the ID is returned boxed.
			return Manager.ElementAt(position).ID;
		}
		#endregion
		#endregion
	}
	#endregion

	#region ElementSymbologyLabelField
	public class ElementSymbologyLabelField : ElementListManagerEditFieldBase
	{
		#region Constructors
		#region Public
		/// <summary>
		/// Creates new instance
		/// </summary>
		public ElementSymbologyLabelField(IElementListManager manager)
			: base(manager)
		{ }
		#endregion
		#endregion

		#region Properties
		#region Public Overrides
		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Text; }
		}

		public override String Name
		{
			get { return "Label"; }
		}

		#endregion
		#endregion

		#region Methods
		#region Public Overrides
		public override object GetValue(Int32 position)
		{
			return Manager.ElementAt(position).Label;
		}
		public override void SetValue(Int32 position, object value)
		{
			// Any value is stored as its ToString text, so a boxed 5 becomes "5"; a null value
			// throws.
			Manager.ElementAt(position).Label = value.ToString();
		}
		public override object DefaultValue
		{
			// Empty string, not null.
			get { return String.Empty; }
		}
		#endregion
		#endregion
	}
	#endregion

	#region ElementSymbologyVisibleField
	public class ElementSymbologyVisibleField : ElementListManagerEditFieldBase
	{
		#region Constructors
		#region Public
		/// <summary>
		/// Creates a new instance
		/// </summary>
		public ElementSymbologyVisibleField(IElementListManager manager)
			: base(manager)
		{ }
		#endregion
		#endregion

		#region Properties
		#region Public Overrides
		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Boolean; }
		}

		public override String Name
		{
			get { return "Visible"; }
		}
		public override object DefaultValue
		{
			get { return true; }
		}
		#endregion
		#endregion

		#region Methods
		#region Public Overrides
		public override object GetValue(Int32 position)
		{
			object element = Manager.ElementAt(position);
			// The element must be an ElementSymbology, or the cast throws InvalidCastException.
			return ((ElementSymbology)element).Visible;
		}

		public override void SetValue(Int32 position, object value)
		{
			// Unboxing needs an exact boxed Boolean; a string such as "true" throws instead of
			// being parsed.
			object element = Manager.ElementAt(position);
			((ElementSymbology)element).Visible = (Boolean)value; 
		}
		#endregion
		#endregion
	}
	#endregion

	#region ElementSymbologyActiveField
	public class ElementSymbologyActiveField : ElementListManagerEditFieldBase
	{
		#region Constructors
		#region Public
		/// <summary>
		/// Creates a new instance
		/// </summary>
		public ElementSymbologyActiveField(IElementListManager manager)
			: base(manager)
		{ }
		#endregion
		#endregion

		#region Properties
		#region Public Overrides
		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Boolean; }
		}

		public override String Name
		{
			get { return "Active"; }
		}
		public override object DefaultValue
		{
			get { return true; }
		}
		#endregion
		#endregion

		#region Methods
		#region Public Overrides
		public override object GetValue(Int32 position)
		{
			object element = Manager.ElementAt(position);
			return ((ElementSymbology)element).Active;
		}

		public override void SetValue(Int32 position, object value)
		{
			// Writes the flag as given, without combining it with Visible as AddElement does; the
			// value must be a boxed Boolean.
			object element = Manager.ElementAt(position);
			((ElementSymbology)element).Active = (Boolean)value;
		}
		#endregion
		#endregion
	}
	#endregion

	#region ElementSymbologyElementTypeIDField
	public class ElementSymbologyElementTypeIDField : ElementListManagerEditFieldBase
	{
		#region Constructors
		#region Public
		/// <summary>
		/// Creates a new instance
		/// </summary>
		public ElementSymbologyElementTypeIDField(IElementListManager manager)
			: base(manager)
		{ }
		#endregion
		#endregion

		#region Properties
		#region Public Overrides
		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Integer; }
		}

		public override String Name
		{
			get { return "ElementTypeID"; }
		}
		public override object DefaultValue
		{
			// Boxed as Int32, so the default unboxes cleanly in SetValue.
			get { return -1; }
		}
		#endregion
		#endregion

		#region Methods
		#region Public Overrides
		public override object GetValue(Int32 position)
		{
			object element = Manager.ElementAt(position);
			// Casts to ElementSymbologyChild, unlike the Visible and Active fields, so an element
			// that is not of that type throws here.
			return ((ElementSymbologyChild)element).ElementTypeID;
		}

		public override void SetValue(Int32 position, object value)
		{
			// The (Int32) unbox rejects other numeric types: a boxed long or short 3 throws rather
			// than converting.
			object element = Manager.ElementAt(position);
			((ElementSymbologyChild)element).ElementTypeID = (Int32)value;
		}
		#endregion
		#endregion
	}
	#endregion

	#region ElementSymbologyExpandedField
	public class ElementSymbologyExpandedField : ElementListManagerEditFieldBase
	{
		#region Constructors
		#region Public
		/// <summary>
		/// Creates a new instance
		/// </summary>
		public ElementSymbologyExpandedField(IElementListManager manager)
			: base(manager)
		{ }
		#endregion
		#endregion

		#region Properties
		#region Public Overrides
		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Boolean; }
		}

		public override String Name
		{
			get { return "Expanded"; }
		}

		public override object DefaultValue
		{
			// Defaults to true, like Visible and Active.
			get { return true; }
		}
		#endregion
		#endregion

		#region Methods
		#region Public Overrides
		public override object GetValue(Int32 position)
		{
			object element = Manager.ElementAt(position);
			// Has the same ElementSymbologyChild requirement as ElementTypeID.
			return ((ElementSymbologyChild)element).Expanded;
		}

		public override void SetValue(Int32 position, object value)
		{
			// The value must be a boxed Boolean, or the unbox throws.
			object element = Manager.ElementAt(position);
			((ElementSymbologyChild)element).Expanded = (Boolean)value;
		}
		#endregion
		#endregion
	}
	#endregion
}
