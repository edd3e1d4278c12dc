/*
 * Holds graphical editor preferences on top of the inherited domain options and persists them as
 * XML attributes. The constructor seeds each field from a protected virtual Default* property, and
 * Read uses the same properties as fallbacks when an attribute is absent, so overriding one
 * changes both a new object and a load without that attribute. Read and Write handle the base
 * options first, then this class's attributes, with Write placing them inside a
 * "GraphicalDomainOptions" element. The handle size and selection size multiplier setters pass
 * through range validators; the other setters store the value as given.
 */
#region Using Directives

using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;

#endregion

namespace Syrofen.Framework.Application
{
	public class GraphicalDomainGlobalUserOptions :
		DomainGlobalUserOptions, IGraphicalGlobalUserOptions
	{
		/// <summary>
		/// The virtual Default* properties are called here, before any derived constructor body
		/// runs, so an override must not depend on fields that a derived constructor sets.
		/// </summary>
		public GraphicalDomainGlobalUserOptions()
		{
			m_boolAutoRefresh = DefaultAutoRefresh;
			// The property setter stores the value unchecked, so this has the same effect as
			// assigning m_boolShowZoomToolbar directly.
			ShowZoomToolbar = DefaultShowZoomToolbar;
			m_boolDisplayInactiveTopology = DefaultDisplayInactiveTopology;
			m_drawingcolorDrawingObjectSelection = DefaultDrawingObjectSelectionColor;
			// Assigned to the field directly, so the default is not put through the 1 to 10
			// validator, whose current-value argument would still be the field's initial 0.
			m_intDrawingObjectSelectionHandleSizeInPixels = DefaultDrawingObjectSelectionHandleSizeInPixels;
            // Likewise bypasses the strictly positive multiplier check.
            m_doubleDrawingObjectSelectionSizeMultiplier = DefaultDrawingObjectSelectionSizeMultiplier;
			m_drawingcolorInactiveTopology = DefaultInactiveTopologyLineColor;
			m_boolStickyToolPalette = DefaultStickyToolPalette;
			m_boolSelectPolygonsByEdge = DefaultSelectPolygonsByEdge;
			m_boolZoomExtentsOnOpen = DefaultZoomExtentsOnOpen;

			m_boolShowOptionsOnGraphCreate		= DefaultShowOptionsOnGraphCreate;
			m_boolShowOptionsOnProfileCreate	= DefaultShowOptionsOnProfileCreate;

			m_drawingcolorAfterDrawDefaultColor = DefaultAfterDrawDefaultColor;

			m_stringGraphicalEditorFontFamilyName	= DefaultGraphicalEditorFontFamilyName;
			m_floatGraphicalEditorFontSize			= DefaultGraphicalEditorFontSize;
			m_intGraphicalEditorFontStyle			= DefaultGraphicalEditorFontStyle;
			m_boolAllowPartialRedraw				= DefaultAllowPartialRedraw;
			m_boolEnableTooltipCustomizationsInMicroStation = DefaultEnableTooltipCustomizationsInMicroStation;
			m_boolInternationalTextSupportEnabled = DefaultInternationalTextSupportEnabled;

			// ValidateDesignStandards is the property backed by this field.
			m_boolAlwaysValidateDesignStandards = DefaultAlwaysValidateDeisgnStandards;
		}

		public bool AutoRefresh
		{
			get
			{
				return m_boolAutoRefresh;
			}
			set
			{
				m_boolAutoRefresh = value;
			}
		}

		public bool ShowZoomToolbar
		{
			get
			{
				return m_boolShowZoomToolbar;
			}
			set
			{
				m_boolShowZoomToolbar = value;
			}
		}

		public bool DisplayInactiveTopology
		{
			get
			{
				return m_boolDisplayInactiveTopology;
			}
			set
			{
				m_boolDisplayInactiveTopology = value;
			}
		}

		public DrawingColor DrawingObjectSelectionColor
		{
			get
			{
				return m_drawingcolorDrawingObjectSelection;
			}
			set
			{
				m_drawingcolorDrawingObjectSelection = value;
			}
		}

		public int DrawingObjectSelectionHandleSizeInPixels
		{
			get
			{
				return m_intDrawingObjectSelectionHandleSizeInPixels;
			}
			set
			{
                // Passes the new value and the field's current value to the validator and stores
                // whatever it returns, so the value kept may differ from the one a caller set.
                m_intDrawingObjectSelectionHandleSizeInPixels = ValidDrawingObjectSelectionHandleSizeInPixels( value );
			}
		}

		/// <summary>
		/// Builds a new validator on every access, allowing 1 through 10; the default of 6 lies
		/// inside it.
		/// </summary>
		public static NumericRangeValidater DrawingObjectSelectionHandleSizeInPixelsValidater
		{
			get
			{
				return NumericRangeValidater.MinimumMaximum( 1 , 10 );
			}
		}

                public double DrawingObjectSelectionSizeMultiplier
		{
			get
			{
				return m_doubleDrawingObjectSelectionSizeMultiplier;
			}
			set
			{
				// Checked the same way against a strictly positive range, with the current
				// multiplier as the second argument.
				m_doubleDrawingObjectSelectionSizeMultiplier = ValidDrawingObjectSelectionSizeMultiplier( value );
			}
		}


		public static NumericRangeValidater DrawingObjectSelectionSizeMultiplierValidater
		{
			get
			{
				return NumericRangeValidater.StrictlyPositive();
			}
		}


		public DrawingColor InactiveTopologyLineColor
		{
			get
			{
				return m_drawingcolorInactiveTopology;
			}
			set
			{
				m_drawingcolorInactiveTopology = value;
			}
		}

		public bool StickyToolPalette
		{
			get
			{
				return m_boolStickyToolPalette;
			}
			set
			{
				m_boolStickyToolPalette = value;
			}
		}

		public bool SelectPolygonsByEdge
		{
			get
			{
				return m_boolSelectPolygonsByEdge;
			}
			set
			{
				m_boolSelectPolygonsByEdge = value;
			}
		}

		public bool ZoomExtentsOnOpen
		{
			get
			{
				return m_boolZoomExtentsOnOpen;
			}
			set
			{
				m_boolZoomExtentsOnOpen = value;
			}
		}

		public bool ShowOptionsOnGraphCreate
		{
			get
			{
				return m_boolShowOptionsOnGraphCreate;
			}
			set
			{
				m_boolShowOptionsOnGraphCreate = value;
			}
		}

		public bool ShowOptionsOnProfileCreate
		{
			get
			{
				return m_boolShowOptionsOnProfileCreate;
			}
			set
			{
				m_boolShowOptionsOnProfileCreate = value;
			}
		}

		public DrawingColor AfterDrawDefaultColor
		{
			get
			{
				return m_drawingcolorAfterDrawDefaultColor;
			}
			set
			{
				m_drawingcolorAfterDrawDefaultColor = value;
			}
		}

		public string GraphicalEditorFontFamilyName
		{
			get
			{
				return m_stringGraphicalEditorFontFamilyName;
			}
			set
			{
				m_stringGraphicalEditorFontFamilyName = value;
			}
		}

		public float  GraphicalEditorFontSize
		{
			get
			{
				return m_floatGraphicalEditorFontSize;
			}
			set
			{
				m_floatGraphicalEditorFontSize = value;
			}
		}
		public int GraphicalEditorFontStyle
		{
			get
			{
				return m_intGraphicalEditorFontStyle;
			}
			set
			{
				m_intGraphicalEditorFontStyle = value;
			}
		}

		public bool AllowPartialRedraw
		{
			get
			{
				return m_boolAllowPartialRedraw;
			}
			set
			{
				m_boolAllowPartialRedraw = value;
			}
		}

		public bool EnableTooltipCustomizationsInMicroStation
		{
			get
			{
				return m_boolEnableTooltipCustomizationsInMicroStation;
			}
			set
			{
				m_boolEnableTooltipCustomizationsInMicroStation = value;
			}
		}

		public bool InternationalTextSupportEnabled
		{
			get
			{
				return m_boolInternationalTextSupportEnabled;
			}
			set
			{
				m_boolInternationalTextSupportEnabled = value;
			}
		}

		/// <summary>
		/// Persisted under the attribute name shared by Read and Write below.
		/// </summary>
		public bool ValidateDesignStandards
		{
			get
			{
				return m_boolAlwaysValidateDesignStandards;
			}
			set
			{
				m_boolAlwaysValidateDesignStandards = value;
			}
		}

		/// <summary>
		/// Reads the base options first, then this class's attributes, each through its property
		/// setter so the two validated settings are also checked on load. The cast throws
		/// InvalidCastException if the stream is not an IStorageXmlReadStream.
		/// </summary>
		public override void Read( IStorageReadStream astream, int aiVersion )
		{
			base.Read( astream, aiVersion );

			IStorageXmlReadStream xmlReadStream = (IStorageXmlReadStream)astream;

			#region Code to upgrade Vista data to newer versions
			// For version 1 or lower no move is made and the attributes are read at the current
			// position; above 1 the stream first steps to the next content node.
			if ( aiVersion > 1 )
			{
				// this next statement resets the position after getting a reference to the current element.
				// needed to support current data as well as Vista and pre V3 data
				xmlReadStream.NextContentNode();
			}
			#endregion

			AutoRefresh								= xmlReadStream.ReadBooleanAttribute( "AutoRefresh" , DefaultAutoRefresh );
			ShowZoomToolbar							= xmlReadStream.ReadBooleanAttribute( "ShowZoomToolbar" , DefaultShowZoomToolbar );

			DisplayInactiveTopology					= xmlReadStream.ReadBooleanAttribute( "DisplayInactiveTopology" , DefaultDisplayInactiveTopology );
			DrawingObjectSelectionColor				= xmlReadStream.ReadDrawingColorAttribute( "DrawingObjectSelectionColor" , DefaultDrawingObjectSelectionColor );
			// The stored value goes through the 1 to 10 validator, with the field's current value,
			// the default 6 on a fresh object, as its second argument.
			DrawingObjectSelectionHandleSizeInPixels = xmlReadStream.ReadIntAttribute( "DrawingObjectSelectionHandleSizeInPixels" , DefaultDrawingObjectSelectionHandleSizeInPixels );
			DrawingObjectSelectionSizeMultiplier	= xmlReadStream.ReadDoubleAttribute( "DrawingObjectSelectionSizeMultiplier", DefaultDrawingObjectSelectionSizeMultiplier );
			InactiveTopologyLineColor				= xmlReadStream.ReadDrawingColorAttribute( "InactiveTopologyLineColor" , DefaultInactiveTopologyLineColor );
			StickyToolPalette						= xmlReadStream.ReadBooleanAttribute( "StickyToolPalette" , DefaultStickyToolPalette );
			SelectPolygonsByEdge					= xmlReadStream.ReadBooleanAttribute( "SelectPolygonsByEdge" , DefaultSelectPolygonsByEdge );
			ZoomExtentsOnOpen						= xmlReadStream.ReadBooleanAttribute( "ZoomExtentsOnOpen" , DefaultZoomExtentsOnOpen );

			ShowOptionsOnGraphCreate				= xmlReadStream.ReadBooleanAttribute( "ShowOptionsOnGraphCreate" , DefaultShowOptionsOnGraphCreate );
			ShowOptionsOnProfileCreate				= xmlReadStream.ReadBooleanAttribute( "ShowOptionsOnProfileCreate" , DefaultShowOptionsOnProfileCreate );

			AfterDrawDefaultColor					= xmlReadStream.ReadDrawingColorAttribute( "AfterDrawDefaultColor" , DefaultAfterDrawDefaultColor );
			GraphicalEditorFontFamilyName			= xmlReadStream.ReadStringAttribute( "GraphicalEditorFontFamilyName" , DefaultGraphicalEditorFontFamilyName );
			// The file holds a double; the cast to float keeps only float precision, matching
			// Write, which widens it back to double.
			GraphicalEditorFontSize					= (float) xmlReadStream.ReadDoubleAttribute( "GraphicalEditorFontSize" , DefaultGraphicalEditorFontSize );
			GraphicalEditorFontStyle				= xmlReadStream.ReadIntAttribute( "GraphicalEditorFontStyle" , DefaultGraphicalEditorFontStyle );
			AllowPartialRedraw						= xmlReadStream.ReadBooleanAttribute( "AllowPartialRedraw" , DefaultAllowPartialRedraw );

			// DrawingStyle is not declared in this class, and its fallback is the literal 1 rather
			// than a Default* property.
			DrawingStyle							= xmlReadStream.ReadIntAttribute( "DrawingStyle" , 1);
			
			EnableTooltipCustomizationsInMicroStation = xmlReadStream.ReadBooleanAttribute( "EnableTooltipCustomizationsInMicroStation" , DefaultEnableTooltipCustomizationsInMicroStation );
			InternationalTextSupportEnabled			= xmlReadStream.ReadBooleanAttribute( "InternationalTextSupportEnabled" , DefaultInternationalTextSupportEnabled );

			// This attribute name must match the one in Write character for character, or the
			// setting falls back to its default on every load.
			ValidateDesignStandards					= xmlReadStream.ReadBooleanAttribute( "DefaultAlwaysValidateDeisgnStandards" , DefaultAlwaysValidateDeisgnStandards );

		}

		/// <summary>
		/// Writes the base options first, then opens a "GraphicalDomainOptions" element; every
		/// attribute written before WriteEndElement lands in it, so new attributes belong between
		/// those two calls. The cast throws InvalidCastException if the stream is not an
		/// IStorageXmlWriteStream.
		/// </summary>
		public override void Write( IStorageWriteStream astream )
		{
			base.Write( astream );

			IStorageXmlWriteStream xmlWriteStream = (IStorageXmlWriteStream)astream;
			xmlWriteStream.WriteStartElement( "GraphicalDomainOptions" );

			// Each attribute name here pairs with a name read in Read; changing only one side
			// loses that value on the next load.
			astream.WriteAttribute( "AutoRefresh" , AutoRefresh );
			astream.WriteAttribute( "ShowZoomToolbar" , ShowZoomToolbar );

			astream.WriteAttribute( "DisplayInactiveTopology" , DisplayInactiveTopology );
			astream.WriteAttribute( "DrawingObjectSelectionColor" , DrawingObjectSelectionColor );
			astream.WriteAttribute( "DrawingObjectSelectionHandleSizeInPixels" , DrawingObjectSelectionHandleSizeInPixels );
			astream.WriteAttribute( "DrawingObjectSelectionSizeMultiplier" , DrawingObjectSelectionSizeMultiplier );
			astream.WriteAttribute( "InactiveTopologyLineColor" , InactiveTopologyLineColor );
			astream.WriteAttribute( "StickyToolPalette" , StickyToolPalette );
			astream.WriteAttribute( "SelectPolygonsByEdge" , SelectPolygonsByEdge );
			astream.WriteAttribute( "ZoomExtentsOnOpen" , ZoomExtentsOnOpen );

			astream.WriteAttribute( "ShowOptionsOnGraphCreate" , ShowOptionsOnGraphCreate );
			astream.WriteAttribute( "ShowOptionsOnProfileCreate" , ShowOptionsOnProfileCreate );

			astream.WriteAttribute( "AfterDrawDefaultColor" , AfterDrawDefaultColor );
			astream.WriteAttribute( "GraphicalEditorFontFamilyName" , GraphicalEditorFontFamilyName );
			// Widened to double because Read loads it with ReadDoubleAttribute.
			astream.WriteAttribute( "GraphicalEditorFontSize" , (double) GraphicalEditorFontSize );
			astream.WriteAttribute( "GraphicalEditorFontStyle" , GraphicalEditorFontStyle );
			astream.WriteAttribute( "AllowPartialRedraw" , AllowPartialRedraw );

			astream.WriteAttribute( "DrawingStyle" , DrawingStyle  );
			astream.WriteAttribute( "EnableTooltipCustomizationsInMicroStation" , EnableTooltipCustomizationsInMicroStation  );
			astream.WriteAttribute( "InternationalTextSupportEnabled" , InternationalTextSupportEnabled  );

			astream.WriteAttribute( "DefaultAlwaysValidateDeisgnStandards", ValidateDesignStandards );

			xmlWriteStream.WriteEndElement();
		}

		/// <summary>
		/// Each Default* property is protected virtual, so a subclass changes one default for
		/// construction and for missing attributes at once.
		/// </summary>
		protected virtual bool DefaultAutoRefresh
		{
			get
			{
				return true;
			}
		}

		protected virtual bool DefaultShowZoomToolbar
		{
			get
			{
				return true;
			}
		}

		protected virtual bool DefaultDisplayInactiveTopology
		{
			get
			{
				return true;
			}
		}

		protected virtual DrawingColor DefaultDrawingObjectSelectionColor
		{
			get
			{
				return new DrawingColor( 255 , 0 , 0 , 255 );
			}
		}

		protected virtual int DefaultDrawingObjectSelectionHandleSizeInPixels
		{
			get
			{
				// Lies inside the 1 to 10 range of
				// DrawingObjectSelectionHandleSizeInPixelsValidater.
				return 6;
			}
		}

		protected virtual double DefaultDrawingObjectSelectionSizeMultiplier
		{
			get
			{
				// Strictly positive, as DrawingObjectSelectionSizeMultiplierValidater requires.
				return 1;
			}
		}

		protected virtual DrawingColor DefaultInactiveTopologyLineColor
		{
			get
			{
				return new DrawingColor( 128 , 128 , 128 , 255 );
			}
		}

		protected virtual bool DefaultStickyToolPalette
		{
			get
			{
				return true;
			}
		}

		protected virtual bool DefaultSelectPolygonsByEdge
		{
			get
			{
				return false;
			}
		}

		protected virtual bool DefaultZoomExtentsOnOpen
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Casts the validator's result back to int; overriding this changes how both the setter
		/// and Read accept handle sizes.
		/// </summary>
		protected virtual int ValidDrawingObjectSelectionHandleSizeInPixels( int ai )
		{
			return (int)DrawingObjectSelectionHandleSizeInPixelsValidater.ValidValue( ai , m_intDrawingObjectSelectionHandleSizeInPixels );
		}

		/// <summary>
		/// Same pattern for the multiplier, with the current field value passed as the second
		/// argument.
		/// </summary>
		protected virtual double ValidDrawingObjectSelectionSizeMultiplier( double multiplier )
		{
			return (double) DrawingObjectSelectionSizeMultiplierValidater.ValidValue( multiplier , m_doubleDrawingObjectSelectionSizeMultiplier );
		}


		protected virtual bool DefaultShowOptionsOnGraphCreate
		{
			get
			{
				return true;
			}
		}

		protected virtual bool DefaultShowOptionsOnProfileCreate
		{
			get
			{
				return true;
			}
		}

		protected virtual DrawingColor DefaultAfterDrawDefaultColor
		{
			get
			{
				return new DrawingColor( 0 , 255 , 255 , 255 );
			}
		}

		protected virtual string DefaultGraphicalEditorFontFamilyName
		{
			get
			{
				return string.Empty;
			}
		}
		
		protected virtual float DefaultGraphicalEditorFontSize
		{
			get
			{
				// Returned as float and widened to double when written.
				return 12;
			}
		}

		protected virtual int DefaultGraphicalEditorFontStyle
		{
			get
			{
				return 0;
			}
		}

		protected virtual bool DefaultAllowPartialRedraw
		{
			get
			{
				return false;
			}
		}

		protected virtual bool DefaultEnableTooltipCustomizationsInMicroStation
		{
			get
			{
				return true;
			}
		}

		protected virtual bool DefaultInternationalTextSupportEnabled
		{
			get
			{
				return false;
			}
		}

		protected virtual bool DefaultAlwaysValidateDeisgnStandards
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Backing fields, each given its value in the constructor; apart from the handle size and
		/// multiplier, their setters write them unchecked.
		/// </summary>
		bool m_boolAutoRefresh;
		bool m_boolShowZoomToolbar;
		bool m_boolDisplayInactiveTopology;
		bool m_boolStickyToolPalette;
		DrawingColor m_drawingcolorDrawingObjectSelection;
		DrawingColor m_drawingcolorInactiveTopology;
		int m_intDrawingObjectSelectionHandleSizeInPixels;
                double m_doubleDrawingObjectSelectionSizeMultiplier;
		bool m_boolSelectPolygonsByEdge;
		bool m_boolZoomExtentsOnOpen;

		bool m_boolShowOptionsOnGraphCreate;
		bool m_boolShowOptionsOnProfileCreate;

		DrawingColor m_drawingcolorAfterDrawDefaultColor;

		string  m_stringGraphicalEditorFontFamilyName;
		float m_floatGraphicalEditorFontSize;
		int m_intGraphicalEditorFontStyle;
		bool m_boolAllowPartialRedraw;
		bool m_boolEnableTooltipCustomizationsInMicroStation;
		bool m_boolInternationalTextSupportEnabled;
		bool m_boolAlwaysValidateDesignStandards;
	}
}
