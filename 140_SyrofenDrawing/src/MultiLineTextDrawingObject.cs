using System;
using System.Text;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.DrawingStorage;

namespace Syrofen.Drawing
{
	public class MultiLineTextDrawingObject : TextDrawingObject
	{
		/// <summary>
		/// Count of lines in use; it indexes TextTableModules, so it must never exceed the number
		/// of modules there.
		/// </summary>
		private int m_NumberOfLines = 0;

		// Special case VEStudio import attribute helper
		private bool m_InitialTextHasBeenSet = false;
		
		#region Constructors
		/// <summary>
		/// Stores nothing itself; line modules are added later by the Text setter.
		/// </summary>
		public MultiLineTextDrawingObject( int annotationId, int elementId, LayerDefinition layerDefinition )
			: base( annotationId, elementId, layerDefinition )
		{
		}

		internal MultiLineTextDrawingObject( LayerDefinition layerDefinition )
			:base( layerDefinition )
		{
		}
		#endregion
		
		#region IMultiPointDrawingObject implementation
		/// <summary>
		/// Lays the lines along the polyline one after another, moving the requested offset down by
		/// one scaled line spacing per line before computing the next line's location, angle and
		/// offset. A line whose data cannot be computed keeps its old values, but the spacing step
		/// still applies so the following lines stay in place.
		/// </summary>
		public override void CenterAndRotateOnPolyline( GeometryPoint[] points, GeometryPoint offset )
		{
			GeometryPoint location;
			GeometryPoint newOffset;
			double angle;

			double singleLineSpacing = this.GetSingleLineSpacingScaled( true );

			MultiLineTextTableModule tableModule = GetMultiLineTableModule();

			for ( int i=0; i<this.NumberOfLines; i++ )
			{
				if ( GetCenterAndRotateOnPolylineData( points, offset, out location, out angle, out newOffset ) )
				{
					ITextDrawingObjectTableModule textModule = GetTableModule( i );
					textModule.SetRotationAt( this.ID, angle );
					textModule.SetCoordinateAt( this.ID, location );
					textModule.SetOffsetAt( this.ID, newOffset );
				}

				offset.Y += singleLineSpacing;
			}
		}

		/// <summary>
		/// Unlike CenterAndRotateOnPolyline, every line keeps the object's current Angle rather
		/// than the polyline angle, and the offset step is rotated by that angle so the lines stack
		/// along the text's own vertical direction.
		/// </summary>
		public override void UpdateLocationAndOffsetOnPolyline( GeometryPoint[] points, GeometryPoint offset )
		{
			GeometryPoint location;
			GeometryPoint newOffset;
			double angle;

			double singleLineSpacing = this.GetSingleLineSpacingScaled( true );
			double drawingAngle = this.Angle;
			GeometryPoint rotatedDelta = MathLibrary.RotatePoint( new GeometryPoint(0.0,singleLineSpacing), drawingAngle, GeometryPoint.Empty );
			
			MultiLineTextTableModule tableModule = GetMultiLineTableModule();

			for ( int i=0; i<this.NumberOfLines; i++ )
			{
				if ( GetCenterAndRotateOnPolylineDataXY( points, offset, out location, out angle, out newOffset ) )
				{
					ITextDrawingObjectTableModule textModule = GetTableModule( i );
					textModule.SetRotationAt( this.ID, drawingAngle );
					textModule.SetCoordinateAt( this.ID, location );
					textModule.SetOffsetAt( this.ID, newOffset );
				}

				offset.X += rotatedDelta.X;
				offset.Y += rotatedDelta.Y;
			}
		}
		#endregion

		#region IObjectBounds Implementation

		/// <summary>
		/// Drops the single-line height that the private overload also returns.
		/// </summary>
		public override void CalculateWidthAndHeight( out double width, out double height )
		{
			double singleLineHeight;
			this.CalculateWidthAndHeight( out width, out height, out singleLineHeight );
		}
		#endregion	// IObjectBounds Implementation

		#region Public Properties

		public override string Text
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				string[] textLines = this.GetStringList();

				for( int i = textLines.Length - 1; i >= 0; i-- )
				{
					sb.Append(textLines[i]);

					if( i > 0 ) // if not the last line
					{
						sb.Append("\n");
					}
				}

				return sb.ToString();
			}
			set
			{
				string[] splitValues = value.Split( "\n".ToCharArray() );

				for( int i = 0; i < splitValues.Length; i++ )
				{
					string charValue = splitValues[ splitValues.Length - i - 1 ];

					if ( i < this.NumberOfLines )
					{
						this.GetTableModule( i ).SetCharactersAt( this.ID, charValue.ToCharArray() );
					}
					else
					{
						// Only reached when the new text has more lines than are stored; the line
						// is appended at index i, which equals the old count at that point.
						AddNewTextLine();
						this.GetTableModule( i ).SetCharactersAt( this.ID, charValue.ToCharArray() );

						if( !m_InitialTextHasBeenSet && this.NumberOfLines > 1 )
						{
							CopyAttributesToNewStringLine(0, i);
						}
					}
				}

				m_InitialTextHasBeenSet = true;

				// Lines beyond the new text are removed from the top index down. Example: 3 stored
				// lines and text "X" remove indices 2 then 1, leaving 1 line.
				int currentLineCountNoExtras = this.NumberOfLines;
				int extraLinesIndex = currentLineCountNoExtras - 1;
								
				// Remove extra lines
				for( int i = splitValues.Length; i < currentLineCountNoExtras; i++  )
				{
					this.GetMultiLineTableModule().TextTableModules[extraLinesIndex--].RemoveDrawingObject( this.ID );
					m_NumberOfLines--;
				}

				this.ConstructOrientedBox();
			}
		}

		#endregion // Public Properties

		#region IDrawingObject Implementation

		/// <summary>
		/// Scales each line's position about the object's Location by the ratio of new to current
		/// scale: textLocation + (ratio - 1) * delta equals Location + ratio * delta. Example:
		/// Location (0,0), a line at (0,10), scale 1 to 2 gives (0,20). Each offset moves by the
		/// same shift so offsets stay attached to their lines.
		/// </summary>
		public override void ScaleObjectTo( GeometryPoint newScale )
		{
			GeometryPoint location = this.Location;
			GeometryPoint currentScale = this.Scale;
			for ( int i=0; i<this.NumberOfLines; i++ )
			{
				ITextDrawingObjectTableModule textModule = this.GetTableModule( i );
				GeometryPoint textLocation = textModule.GetCoordinateAt( this.ID );
				GeometryPoint textDelta = new GeometryPoint( textLocation.X - location.X, textLocation.Y - location.Y );
				GeometryPoint scaleDelta = new GeometryPoint( newScale.X / currentScale.X, newScale.Y / currentScale.Y );

				GeometryPoint newCoordinate = new GeometryPoint( ( textLocation.X + scaleDelta.X * textDelta.X ) - textDelta.X, (textLocation.Y + scaleDelta.Y * textDelta.Y ) - textDelta.Y );
				textModule.SetCoordinateAt( this.ID, newCoordinate );

				// Update the offset
				GeometryPoint offset = textModule.GetOffsetAt( this.ID );
				offset.MoveBy( newCoordinate.X - textLocation.X, newCoordinate.Y - textLocation.Y );
				textModule.SetOffsetAt( this.ID, offset );

				textModule.SetScaleAt( this.ID, newScale );
			}
		}

		/// <summary>
		/// Each line turns about Location by the gap between the new angle and that line's own
		/// stored rotation, so lines with differing rotations all end at newAngle; offsets move by
		/// the same shift.
		/// </summary>
		public override void RotateObjectTo( double newAngle )
		{
			GeometryPoint location = this.Location;
			for ( int i=0; i<this.NumberOfLines; i++ )
			{
				ITextDrawingObjectTableModule textModule = this.GetTableModule( i );
				GeometryPoint textLocation = textModule.GetCoordinateAt( this.ID );
				double currentAngle = textModule.GetRotationAt( this.ID );
				GeometryPoint rotatedPoint = MathLibrary.RotatePoint( textLocation, newAngle - currentAngle, location );
				textModule.SetCoordinateAt( this.ID, rotatedPoint );

				// Update the offset
				GeometryPoint offset = textModule.GetOffsetAt( this.ID );
				offset.MoveBy( rotatedPoint.X - textLocation.X, rotatedPoint.Y - textLocation.Y );
				textModule.SetOffsetAt( this.ID, offset );

				textModule.SetRotationAt( this.ID, newAngle );
			}
		}


		#region Public Properties
		public override DrawingColor Color
		{
			get
			{
				return base.Color;
			}
			set
			{
				// Writes the color to every line and does not rebuild the oriented box, since
				// color does not change geometry.
				for ( int i=0; i<this.NumberOfLines; i++ )
				{
					this.GetTableModule( i ).SetColorAt( this.ID, value );
				}
			}
		}

		public override bool IsActive
		{
			get
			{
				return base.IsActive;
			}
			set
			{
				for ( int i=0; i<this.NumberOfLines; i++ )
				{
					this.GetTableModule( i ).SetIsActiveAt( this.ID, value );
				}
			}
		}

		public override GeometryPoint Scale
		{
			get
			{
				return base.Scale;
			}
			set
			{
				// Rebuilds the box because line spacing and the total scale factor depend on
				// scale.
				for ( int i=0; i<this.NumberOfLines; i++ )
				{
					this.GetTableModule( i ).SetScaleAt( this.ID, value );
				}
				this.ConstructOrientedBox();
			}
		}

		/// <summary>
		/// We don't care about all the translations as rotation is simulated on the drawing object.
		/// </summary>
		public override GeometryPoint Translation
		{
			get
			{
				return base.Translation;
			}
		}

		public override double Angle
		{
			get
			{
				return base.Angle;
			}
			set
			{
				// Only the stored rotation changes here; line coordinates are not moved, unlike
				// RotateObjectTo.
				for ( int i=0; i<this.NumberOfLines; i++ )
				{
					this.GetTableModule( i ).SetRotationAt( this.ID, value );
				}
				this.ConstructOrientedBox();
			}
		}

		public override GeometryPoint Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				GeometryPoint drawingLocation = value;
				double singleLineSpacing = this.GetSingleLineSpacingScaled( true );
				GeometryPoint locationDelta = MathLibrary.RotatePoint( new GeometryPoint( 0, singleLineSpacing ), this.Angle, GeometryPoint.Empty );

				for( int i=0; i<this.NumberOfLines; i++ )
				{
					this.GetTableModule( i ).SetCoordinateAt( this.ID, drawingLocation );
					drawingLocation.X += locationDelta.X;
					drawingLocation.Y += locationDelta.Y;
				}
				this.ConstructOrientedBox();
			}
		}

		public override GeometryPoint Offset
		{
			get
			{
				return base.Offset;
			}
			set
			{
				// Uses the same per-line step as Location, so offsets stack the same way as the
				// coordinates.
				GeometryPoint textOffset = value;
				double singleLineSpacing = this.GetSingleLineSpacingScaled( true );
				GeometryPoint locationDelta = MathLibrary.RotatePoint( new GeometryPoint( 0, singleLineSpacing ), this.Angle, GeometryPoint.Empty );

				for( int i=0; i<this.NumberOfLines; i++ )
				{
					this.GetTableModule( i ).SetOffsetAt( this.ID, textOffset );
					textOffset.X += locationDelta.X;
					textOffset.Y += locationDelta.Y;
				}
			}
		}

		public override GeometryPoint SelectionOffset
		{
			get
			{
				return base.SelectionOffset;
			}
			set
			{
				for( int i=0; i<this.NumberOfLines; i++ )
				{
					this.GetTableModule( i ).SetSelectionOffsetAt( this.ID, value );
				}
			}
		}

		public override DrawingSelectionType DrawingSelectionType
		{
			get
			{
				return base.DrawingSelectionType;
			}
			set
			{
				for( int i=0; i<this.NumberOfLines; i++ )
				{
					// Goes through GetTableModuleBasic, which returns the same per-line module
					// under its base interface.
					this.GetTableModuleBasic( i ).SetSelectedTypeAt( this.ID, value );
				}
			}
		}

		public override IndexGroup CurrentIndexGroup
		{
			get
			{
				return base.CurrentIndexGroup;
			}
			set
			{
				for( int i=0; i<this.NumberOfLines; i++ )
				{
					this.GetTableModule( i ).SetIndexGroupAt( this.ID, value );
				}
			}
		}
		#endregion // Public Properties
		#region Public Methods
		/// <summary>
		/// Shifts each stored line coordinate by the same amount, keeping their spacing, instead of
		/// resetting them from Location.
		/// </summary>
		public override void MoveBy(double x, double y)
		{
			for( int i=0; i<this.NumberOfLines; i++ )
			{
				ITextDrawingObjectTableModule tableModule = this.GetTableModule( i );
				GeometryPoint drawingLocation = tableModule.GetCoordinateAt( this.ID );
				drawingLocation.X += x;
				drawingLocation.Y += y;
				tableModule.SetCoordinateAt( this.ID, drawingLocation );
			}
			this.ConstructOrientedBox();
		}

		public override void ChangeOffsetBy( GeometryPoint offsetDelta )
		{
			for( int i=0; i<this.NumberOfLines; i++ )
			{
				ITextDrawingObjectTableModule tableModule = this.GetTableModule( i );
				GeometryPoint offset = tableModule.GetOffsetAt( this.ID );
				offset.MoveBy( offsetDelta.X, offsetDelta.Y );
				tableModule.SetOffsetAt( this.ID, offset );
			}
		}

		/// <summary>
		/// Goes through the Location setter, so all lines are re-spaced from the new point rather
		/// than shifted.
		/// </summary>
		public override void MoveTo(double x, double y)
		{
			GeometryPoint drawingLocation = new GeometryPoint( x, y );
			this.Location = drawingLocation;
		}

		public override bool Equals(object obj)
		{
			if( !( obj is MultiLineTextDrawingObject ) )
			{
				return false;
			}

			// Falls through to operator ==, so equality includes the AnnotationID check.
			return ( this == (MultiLineTextDrawingObject) obj );			
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		public override object Clone()
		{
			// The copy keeps the same annotation and ID, so it refers to the same line modules in
			// the layer.
			MultiLineTextDrawingObject newMLT = new MultiLineTextDrawingObject(
				this.AnnotationID,
				this.ID, 
				m_layerDefinition );

			newMLT.CopyDataFromDrawingObject( this );

			return newMLT;
		}

		public override void CopyDataFromDrawingObject( IDrawingObject drawingObject )
		{
			base.CopyDataFromDrawingObject ( drawingObject );
		}
		#endregion // Public Methods
		#endregion // IDrawingObject Implementation

		#region Public Properties
		/// <summary>
		/// Reports the multi-line symbol whatever the stored data holds.
		/// </summary>
		public override DrawingSymbol Symbol
		{
			get
			{
				return DrawingSymbol.MultiLineText;
			}
		}

		public override DrawingObjectType StorageType
		{
			get
			{
				return DrawingObjectType.MultiLineTextDrawingObject;
			}
		}
		
		/// <summary>
		/// Equals the stored line count, which ConstructOrientedBox checks before building a box.
		/// </summary>
		public override int StringCount
		{
			get
			{
				return this.NumberOfLines;
			}
		}
		#endregion // Public Properties
		#region Operator overloads
		public static bool operator ==( MultiLineTextDrawingObject lhs, MultiLineTextDrawingObject rhs )
		{
			// Two nulls are equal, one null is not.
			if ( ( ( (object) lhs == null ) || ( (object) rhs == null ) ) )
			{
				if ( ( (object) lhs == null ) && ( (object) rhs == null ) )
				{
					return true;
				}
				return false;
			}

			// Casting rhs to PointDrawingObject makes the compiler pick the == for those operands
			// instead of this operator, so this does not recurse; the annotation ID must also
			// match.
			bool sameObj = lhs == (PointDrawingObject) rhs;
			sameObj = sameObj && lhs.AnnotationID == rhs.AnnotationID;

			return sameObj;
		}

		public static bool operator !=( MultiLineTextDrawingObject lhs, MultiLineTextDrawingObject rhs )
		{
			return !( lhs == rhs );
		}
		#endregion

		#region Storage Methods
		/// <summary>
		/// Override of the base Read.  This function is used to read the specific part of this class
		/// related to streamed memory usage.
		/// </summary>
		/// <param name="astream">Syrofen.Support.Storage.IStorageReadStream.</param>
		// Read
		public override void Read(IStorageReadStream astream, int aiVersion )
		{
			// Data versions above 26 carry the line count; versions 27 to 30 also carry one
			// rotation int per line, and 28 to 30 one more int after them, all read and dropped.
			// Later versions hold only the count, matching Write.
			base.Read( astream, aiVersion );

			IStorageBinaryReadStream stream = astream as IStorageBinaryReadStream;

			if ( aiVersion > 26 )
			{
				this.m_NumberOfLines = stream.ReadInt();
				if ( aiVersion < 31 )
				{
					for ( int i=0; i<m_NumberOfLines; i++ )
					{
						// skip rotation
						stream.ReadInt();
					}
				}
			}

			if ( aiVersion > 27 && aiVersion < 31 )
			{
				stream.ReadInt();	// skip the ActiveNumberOfLines
			}

			// Special case for VEStudio import attribute bug
			m_InitialTextHasBeenSet = true;
		}
		
		/// <summary>
		/// Override of the base Write.  This function is used to write the specific part of this class
		/// related to streamed memory usage.
		/// </summary>
		/// <param name="astream">Syrofen.Support.Storage.IStorageWriteStream.</param>
		public override void Write(IStorageWriteStream astream)
		{
			// Writes only the count after the base data; Read for versions from 31 on expects
			// exactly that.
			base.Write( astream );

			IStorageBinaryWriteStream stream = astream as IStorageBinaryWriteStream;

			// NumberOfLines
			stream.Write( this.NumberOfLines );
		}
		#endregion

		#region Internal Methods

		/// <summary>
		/// This method should not be used regularly.  It should only be used to force the 
		/// correct number of lines when missing lines are added to the layer.  This can only occur 
		/// because of undo functionality.
		/// </summary>
		/// <param name="count">The number of lines this multiline text should have.</param>
		public void ForceSetNumberOfLines( int count )
		{
			if( count >= 0 )
			{
				if( count > m_NumberOfLines && m_NumberOfLines > 0 )
				{
					for( int i = m_NumberOfLines; i < count; i++ )
					{
						CopyAttributesToNewStringLine( 0, i );
					}
				}

				m_NumberOfLines = count;
			}
		}

		public string[] GetStringList()
		{
			// Index order is storage order, so the result starts with the bottom line of the
			// displayed text.
			string[] value = new string[this.NumberOfLines];
			for( int i=0; i<this.NumberOfLines; i++ )
			{
				value[i] =  new string( this.GetTableModule( i ).GetCharactersAt( this.ID ) );
			}
			
			return value;
		}

		public void EnsureCenterPointIsValid()
		{
			if ( this.CenterPoint.IsEmpty )
			{
				this.CalculateCenterPoint();
			}
		}

		internal override IPointDrawingObjectTableModule GetTableModule()
		{
			// A negative AnnotationID selects the layer's shared multi-line drawing-object data;
			// otherwise the first table module of the annotation data is used. The per-line
			// methods below always go through the annotation data instead.
			if ( this.AnnotationID < 0 )
			{
				IDrawingObjectData drawingObjectData = m_layerDefinition.GetSubDrawingObjectDataFor( DrawingSymbol.MultiLineText );
				return ((DrawingObjectData) drawingObjectData).TableModule as IPointDrawingObjectTableModule;
			}
			else
			{	
				IAnnotationData data = m_layerDefinition.GetAnnotationDataFor( this.AnnotationID );
				return ((AnnotationData) data).TableModules[0] as IPointDrawingObjectTableModule;
			}
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Set oriented box points from text location and current offset and rotation.
		/// </summary>
		protected override void ConstructOrientedBox()
		{
			if ( !this.BlockConstructOrientedBox )
			{
				IFontInfo fontInfo = this.FontInfo;
				string[] allStrings = this.GetStringList();

				// The symbol style is recorded even when no box can be built.
				m_lastSymbolStyle = m_layerDefinition.SymbolStyle;
				// With no font or no lines the box is cleared, which also keeps
				// CalculateJustificationOffsets from getting null width arrays.
				if ( fontInfo == null || this.StringCount == 0 )
				{
					this.OrientedBoxPoints = null;
					return;
				}

				// Five points, with the last repeating the first to close the polygon; the
				// unrotated rectangle starts at Location with the widest line's width and the
				// stacked height.
				this.OrientedBoxPoints = new GeometryPoint[5];

				GeometryPoint topLeft = this.Location;

				double width;
				double height;
				double singleLineHeight;
				this.CalculateWidthAndHeight( out width, out height, out singleLineHeight );
				this.OrientedBoxPoints[0] = topLeft;
				this.OrientedBoxPoints[1] = new GeometryPoint( topLeft.X + width, topLeft.Y );
				this.OrientedBoxPoints[2] = new GeometryPoint( topLeft.X + width, topLeft.Y + height );
				this.OrientedBoxPoints[3] = new GeometryPoint( topLeft.X, topLeft.Y + height );
				this.OrientedBoxPoints[4] = topLeft;

				this.UpdateOrientedBoxForText( this.OrientedBoxPoints, width, height, topLeft );
			}
		}

		/// <summary>
		/// Update the four oriented box points to handle text attributes.  Width and heights should
		/// already include the text attribute differences, thus the four text rectangle points must be updated
		/// before any rotation or scaling to match painting! 
		/// </summary>
		/// <param name="box">The current oriented box: OrientedBoxPoints.</param>
		/// <param name="width">The new oriented box width.</param>
		/// <param name="height">The new oriented box height.</param>
		/// <param name="location">The current text location.</param>
		protected override void UpdateOrientedBoxForText( GeometryPoint[] box, double width, double height, GeometryPoint location )
		{
			// Besides returning the block offset, this stores each line's own justification
			// translation in its module.
			GeometryPoint offset = this.CalculateJustificationOffsets();

			GeometryPoint currentOffset = this.CalculateOffsetAdjustment();

			// Offset points based on text justification.
			for ( int i = 0; i < 4; i++ )
			{
				// Only the first four corners are shifted; point 4 is then reset to point 0 so the
				// polygon stays closed.
				this.OrientedBoxPoints[i].X += offset.X + currentOffset.X;
				this.OrientedBoxPoints[i].Y += offset.Y + currentOffset.Y;
			}

			this.OrientedBoxPoints[4] = this.OrientedBoxPoints[0];

			// Rotation and scaling both pivot on the location moved by the offset adjustment, not
			// on the raw location, and rotation runs before scaling.
			location.X += currentOffset.X;
			location.Y += currentOffset.Y;
			this.OrientedBoxPoints = MathLibrary.RotatePolygon( this.OrientedBoxPoints, this.Angle, location );

			GeometryPoint totalScaleFactor = this.GetTotalScaleFactor();
			this.OrientedBoxPoints = MathLibrary.ScalePolygon( this.OrientedBoxPoints, totalScaleFactor.X, totalScaleFactor.Y, location );

			this.CalculateCenterPoint();
		}

		protected override GeometryPoint JustificationOffset
		{
			get
			{
				return base.JustificationOffset;
			}
			set
			{
				// Writes one translation to every line; CalculateJustificationOffsets later
				// overwrites each line with its own X.
				for ( int i = 0; i < this.NumberOfLines; i++ )
				{
					this.GetTableModule( i ).SetTranslationAt( this.ID, value );
				}
			}
		}

		protected int NumberOfLines
		{
			get
			{
				return m_NumberOfLines;
			}
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// Assumes AnnotationData; every per-line access goes through this lookup.
		/// </summary>
		private MultiLineTextTableModule GetMultiLineTableModule()
		{
			IAnnotationData data = m_layerDefinition.GetAnnotationDataFor( this.AnnotationID );
			return ((AnnotationData) data).MultiLineTableModule;			
		}

		private ITextDrawingObjectTableModule GetTableModule( int lineNumber )
		{
			// No bounds check; lineNumber must be below the module count.
			return GetMultiLineTableModule().TextTableModules[lineNumber];		
		}

		internal IDrawingObjectTableModule GetTableModuleBasic( int lineNumber )
		{
			return GetTableModule( lineNumber );
		}
		
		private void AddNewTextLine()
		{
			// Table modules are shared by every object in the annotation, so a module at the new
			// index may already exist; one is added only when there are too few.
			int lineCount = this.NumberOfLines + 1;

			MultiLineTextTableModule tableModule = GetMultiLineTableModule();

			if ( tableModule.NumberOfTableModules < lineCount )
			{
				tableModule.AddNewTableModule();
			}

			m_NumberOfLines ++;
		}

		// This calculation should not alter the width or the height
		private void CalculateWidthAndHeight( out double width, out double height, out double singleLineHeight )
		{
			// Width is the widest measured line; measured heights are ignored. Height uses the
			// padded spacing between lines plus one unpadded line: height 10 and 3 lines give 11*2
			// + 10 = 32. Both are unscaled.
			IFontInfo fontInfo = FontInfo;
			string[] textLines = this.GetStringList();
			width = 0.0;
			height = 0.0;
			singleLineHeight = 0.0;

			if ( fontInfo != null && textLines != null && textLines.Length > 0 )
			{
				IGlyphMetrics metrics = fontInfo.GlyphMetrics;
				singleLineHeight = this.GetSingleLineSpacing( false );
				for ( int i=0; i<textLines.Length; i++ )
				{
					string text = textLines[i];

					double widthAdd = 0.0;
					double heightAdd = 0.0;
					metrics.MeasureString( text, out widthAdd, out heightAdd );

					width = Math.Max( width, widthAdd );
				}
				height = this.GetSingleLineSpacing( true ) * ( textLines.Length - 1 ) + this.GetSingleLineSpacing( false );
			}
		}
		
		/// <summary>
		/// Same size rule as CalculateWidthAndHeight, but also returns each line's measured width,
		/// and uses the unpadded spacing as every line's height. Both arrays stay null when there
		/// is no font or no line.
		/// </summary>
		private GeometryPoint CalculateAllWidthsAndHeights( out double[] widths, out double[] heights )
		{
			widths = null;
			heights = null;
			IFontInfo fontInfo = this.FontInfo;
			string[] textLines = this.GetStringList();
			GeometryPoint size = GeometryPoint.Empty;

			if ( fontInfo != null && textLines != null && textLines.Length > 0 )
			{
				IGlyphMetrics metrics = fontInfo.GlyphMetrics;
				widths = new double[textLines.Length];
				heights = new double[textLines.Length];
				for ( int i=0; i<textLines.Length; i++ )
				{
					string text = textLines[i];
					double width = 0.0;
					double height = 0.0;
					metrics.MeasureString( text, out width, out height );
					size.X = Math.Max( size.X, width );
					widths[i] = width;
					heights[i] = this.GetSingleLineSpacing( false );
				}
				size.Y = this.GetSingleLineSpacing( true ) * ( textLines.Length - 1 ) + this.GetSingleLineSpacing( false );
			}
			return size;
		}

		private void CopyAttributesToNewStringLine( int sourceIndex, int destIndex )
		{
			ITextDrawingObjectTableModule destModule = this.GetTableModule( destIndex );
			ITextDrawingObjectTableModule sourceModule = this.GetTableModule( sourceIndex );

			destModule.SetTranslationAt( this.ID, sourceModule.GetTranslationAt( this.ID ) );
			destModule.SetIndexGroupAt( this.ID, sourceModule.GetIndexGroupAt( this.ID ) );
			destModule.SetSelectedTypeAt( this.ID, sourceModule.GetSelectedTypeAt( this.ID ) );
			destModule.SetRotationAt( this.ID, sourceModule.GetRotationAt( this.ID ) );
			destModule.SetScaleAt( this.ID, sourceModule.GetScaleAt( this.ID ) );
			destModule.SetIsActiveAt( this.ID, sourceModule.GetIsActiveAt( this.ID ) );
			destModule.SetColorAt( this.ID, sourceModule.GetColorAt( this.ID ) );
		}

		private GeometryPoint CalculateJustificationOffsets()
		{
			double[] widths;
			double[] heights;
			GeometryPoint size = this.CalculateAllWidthsAndHeights( out widths, out heights );
			GeometryPoint upperOffset = this.GetJustificationOffset( size.X, size.Y );

			for ( int i=0; i<widths.Length; i++ )
			{
				GeometryPoint offset = this.GetJustificationOffset( widths[i], heights[i] );
				offset.Y = upperOffset.Y;
				this.GetTableModule( i ).SetTranslationAt( this.ID, offset );
			}
			return upperOffset;
		}

		/// <summary>
		/// Horizontal flags are checked Left, then Center, then Right, so the first set flag wins;
		/// vertical ones go Bottom, VerticalCenter, Top. None, or a missing axis flag, leaves that
		/// coordinate as in GeometryPoint.Empty.
		/// </summary>
		private GeometryPoint GetJustificationOffset( double width, double height )
		{
			GeometryPoint offset = GeometryPoint.Empty;
			if ( this.Justification == TextJustification.None )
				return offset;

			if ( ( this.Justification & TextJustification.Left ) == TextJustification.Left )
			{
				offset.X = 0.0;
			}
			else if ( ( this.Justification & TextJustification.Center ) == TextJustification.Center )
			{
				offset.X = -width * 0.5;
			}
			else if ( ( this.Justification & TextJustification.Right ) == TextJustification.Right )
			{
				offset.X = -width;
			}
			if ( ( this.Justification & TextJustification.Bottom ) == TextJustification.Bottom )
			{
				offset.Y = 0.0;
			}
			else if ( ( this.Justification & TextJustification.VerticalCenter ) == TextJustification.VerticalCenter )
			{
				offset.Y = -height * 0.5;
			}
			else if ( ( this.Justification & TextJustification.Top ) == TextJustification.Top )
			{
				offset.Y = -height;
			}
			return offset;
		}

		private double GetSingleLineSpacingScaled( bool includePadding )
		{
			// Only the Y component of the total scale factor scales the spacing, since lines stack
			// vertically before rotation.
			return GetSingleLineSpacing( includePadding ) * GetTotalScaleFactor( false ).Y;
		}

		private double GetSingleLineSpacing( bool includePadding )
		{
			double width, height;
			// Spacing comes from the font's tallest character, not the text's; padding adds 10%,
			// so height 10 gives 11.
			FontInfo.GlyphMetrics.GetMaxCharacterWidthAndHeight( out width, out height );

			if ( includePadding )
			{
				return height + (height*0.1);
			}
			else
			{
				return height;
			}
		}
		#endregion
	}
}
