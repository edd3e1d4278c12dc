/*
 * Exposes a node element type's ShowAttachedLinkDecorations flag as a boolean edit field, with a
 * default of true. Values are read from and written to the element at the given manager position.
 * That element must be an ElementSymbologyNodeElementType, or the cast throws.
 */
using System;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.Framework.Manager;
using Syrofen.Domain;

namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Summary description for ElementSymbologyShowAttachedLinkDecorationsField.
	/// </summary>
	public class ElementSymbologyShowAttachedLinkDecorationsField
		:
		ElementListManagerEditFieldBase
	{
		#region Constructor
		public ElementSymbologyShowAttachedLinkDecorationsField(IElementListManager manager)
			:
			base(manager)
		{
		}
		#endregion Constructor

		#region Public Methods
		#endregion Public Methods

		#region Public Properties
		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Boolean;
			}
		}
		
		public override string Name
		{
			get
			{
				return "ShowAttachedLinkDecorations";
			}
		}
		
		public override object DefaultValue
		{
			get
			{
				return true;
			}
		}
		
		public override object GetValue(int position)
		{
			return ((ElementSymbologyNodeElementType)Manager.ElementAt(position)).ShowAttachedLinkDecorations;
		}
		
		/// <summary>
		/// The value must be a boxed bool. Any other boxed type makes the unboxing throw.
		/// </summary>
		public override void SetValue(int position, object value)
		{
			((ElementSymbologyNodeElementType)Manager.ElementAt(position)).ShowAttachedLinkDecorations = (bool)value;
		}
		#endregion Public Properties
	}
}
