/*
 * Three Boolean edit fields show, for each element type, whether the zoom thresholds apply to the
 * layer symbol, to decorations and to annotation. Each reports true as its default. Each get or
 * set goes directly to the matching property of the ElementSymbologyElementType at the given
 * position, so the manager's elements must be of that type or a subtype.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
	public class ApplyZoomThresholdToLayerSymbolField : ElementListManagerEditFieldBase
	{
		#region Constructors

			public ApplyZoomThresholdToLayerSymbolField(IElementListManager manager) 
				: base(manager)
			{}

		#endregion


		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Boolean; }
		}

		public override string Name
		{
			get { return "ApplyZoomThresholdToLayerSymbol"; }
		}

		public override object DefaultValue
		{
			get { return true; }
		}

		public override object GetValue(int position)
		{
			return ((ElementSymbologyElementType)Manager.ElementAt(position)).ApplyZoomThresholdToLayerSymbol;
		}

		/// <summary>
		/// The value must be a boxed bool. A null or another boxed type throws on unboxing.
		/// </summary>
		public override void SetValue(int position, object value)
		{
			((ElementSymbologyElementType)Manager.ElementAt(position)).ApplyZoomThresholdToLayerSymbol = (bool)value;
		}

	}

	/// <summary>
	/// Follows the same pattern as the layer symbol field, but is bound to
	/// ApplyZoomThresholdToDecorations.
	/// </summary>
	public class ApplyZoomThresholdToDecorationsField : ElementListManagerEditFieldBase
	{
		#region Constructors

			public ApplyZoomThresholdToDecorationsField(IElementListManager manager) 
				: base(manager)
			{}

		#endregion


		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Boolean; }
		}

		public override string Name
		{
			get { return "ApplyZoomThresholdToDecorations"; }
		}

		public override object DefaultValue
		{
			get { return true; }
		}

		public override object GetValue(int position)
		{
			return ((ElementSymbologyElementType)Manager.ElementAt(position)).ApplyZoomThresholdToDecorations;
		}

		public override void SetValue(int position, object value)
		{
			((ElementSymbologyElementType)Manager.ElementAt(position)).ApplyZoomThresholdToDecorations = (bool)value;
		}

	}

	/// <summary>
	/// Follows the same pattern again, but is bound to ApplyZoomThresholdToAnnotation.
	/// </summary>
	public class ApplyZoomThresholdToAnnotationField : ElementListManagerEditFieldBase
	{

		#region Constructors

			public ApplyZoomThresholdToAnnotationField(IElementListManager manager) 
				: base(manager)
			{}

		#endregion


		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Boolean; }
		}

		public override string Name
		{
			get { return "ApplyZoomThresholdToAnnotation"; }
		}

		public override object DefaultValue
		{
			get { return true; }
		}

		public override object GetValue(int position)
		{
			return ((ElementSymbologyElementType)Manager.ElementAt(position)).ApplyZoomThresholdToAnnotation;
		}

		public override void SetValue(int position, object value)
		{
			((ElementSymbologyElementType)Manager.ElementAt(position)).ApplyZoomThresholdToAnnotation = (bool)value;
		}
	}
}
