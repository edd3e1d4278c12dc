/*
 * Writes items out as lines of an EPANET input file section. Each writer is given a class name:
 * SectionName is that name upper-cased, and Fields reflects on the public fields of the type named
 * that name plus Item in this namespace. The base WriteItem joins those field values into one
 * space-separated line. The subclasses override it to spread patterns, vertices and curve points
 * over several lines, to skip some demand, quality and emitter items by value, and to write
 * control and rule syntax. Items pass through WriteItem one at a time, and the curves writer keeps
 * the previous curve ID between calls.
 */
using System;
using System.IO;
using System.Reflection;

namespace Syrofen.Idaho.Importer.Epanet
{
	//==================================================
	public abstract class EpanetFileWriterBase
	{
		/// <summary>
		/// Cached on the first read of Fields and null until then.
		/// </summary>
		private FieldInfo[] m_fields;
		/// <summary>
		/// Both the section name and the item type name are derived from this.
		/// </summary>
		private string      m_className;

		/// <summary>
		/// The name must match an item type in this assembly; if none matches, GetType returns null
		/// and the first read of Fields throws.
		/// </summary>
		public EpanetFileWriterBase( string className )
		{
			m_className = className;
		}

		/// <summary>
		/// Writes the item as one line: its fields in order, separated by spaces, each number in
		/// the invariant culture and each array item by item; a field without a value (and any
		/// after it) is left out.
		/// </summary>
		public virtual void WriteItem( object item, StreamWriter sw )
		{
			sw.WriteLine( string.Join( " ", Values( item ) ) );
		}

		/// <summary>
		/// The written values of the item's fields, up to the first field that has none.
		/// </summary>
		protected string[] Values( object item )
		{
			System.Collections.ArrayList values = new System.Collections.ArrayList();
			// Values are written in the order GetFields returns the fields, so that order sets the
			// column order on the line.
			foreach( FieldInfo field in Fields )
			{
				object value = field.GetValue( item );
				// Stops at the first null field. For example, fields holding 1.5, null and 3 write
				// only 1.5.
				if( value == null )
					break;
				// An array is spread into separate values, and its null entries are skipped
				// without ending the line. For example, an object array of 1.0, null and 2.5 adds
				// 1 and 2.5.
				Array array = value as Array;
				if( array == null )
					values.Add( Format( value ) );
				else
					foreach( object element in array )
						if( element != null )
							values.Add( Format( element ) );
			}
			return (string[])values.ToArray( typeof( string ) );
		}

		private static string Format( object value )
		{
			// Doubles use the invariant culture, so 2.5 is written as 2.5 even under a
			// comma-decimal culture. Every other type, float and decimal included, goes through
			// its own ToString.
			return value is double ? ((double)value).ToString( System.Globalization.CultureInfo.InvariantCulture ) : value.ToString();
		}

		public string SectionName
		{
			get
			{
				// For example, the class name Patterns gives the section name PATTERNS.
				return m_className.ToUpperInvariant();
			}
		}

		protected FieldInfo[] Fields
		{
			get
			{
				if ( m_fields == null )
				{
					Assembly assembly = Assembly.GetExecutingAssembly();

					// For example, the class name Demands resolves the DemandsItem type in this
					// namespace.
					Type objectType = assembly.GetType( "Syrofen.Idaho.Importer.Epanet." + m_className + "Item" );
					// GetFields without arguments returns public fields only; properties are not
					// included.
					this.m_fields = objectType.GetFields();
				}
				return m_fields;
			}
		}	
	}

	//==================================================
	public sealed class GenericEpanetFileWriter : EpanetFileWriterBase
	{
		public GenericEpanetFileWriter( string className ) : base( className )
		{}
	}

	//==================================================
	public sealed class PatternsEpanetFileWriter : EpanetFileWriterBase
	{
		public PatternsEpanetFileWriter( string className ) : base( className )
		{}

		/// <summary>
		/// A pattern's multipliers, six to a line, each line starting with the pattern's ID.
		/// </summary>
		public sealed override void WriteItem( object item, StreamWriter sw )
		{
			PatternsItem pattern = (PatternsItem) item;
			// A null multipliers array writes nothing, not even the pattern ID.
			double[] multipliers = pattern.Multipliers ?? new double[0];
			// Steps six at a time. For example, 14 multipliers give lines of 6, 6 and 2 values,
			// each starting with the pattern ID.
			for( int first = 0; first < multipliers.Length; first += 6 )
			{
				sw.Write( pattern.PatternID );
				// The second bound stops the last line short when fewer than six values remain.
				for( int index = first; index < multipliers.Length && index < first + 6; index++ )
				{
					sw.Write( " " );
					sw.Write( multipliers[ index ].ToString( System.Globalization.CultureInfo.InvariantCulture ) );
				}
				sw.WriteLine();
			}
		}
	}

	//==================================================
	public sealed class VerticesEpanetFileWriter : EpanetFileWriterBase
	{
		public VerticesEpanetFileWriter( string className ) : base( className )
		{}

		/// <summary>
		/// A link's interior points, one X Y pair to a line after the link's ID.
		/// </summary>
		public sealed override void WriteItem( object item, StreamWriter sw )
		{
			VerticesItem vertices = (VerticesItem) item;
			// A null coordinates array writes no lines.
			double[] coordinates = vertices.Coordinates ?? new double[0];
			// Reads coordinates in X,Y pairs. A trailing odd value has no partner and is not
			// written, so five values give two lines.
			for( int index = 0; index + 1 < coordinates.Length; index += 2 )
			{
				sw.WriteLine( string.Format( System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2}", vertices.LinkID, coordinates[ index ], coordinates[ index + 1 ] ) );
			}
		}
	}

	//==================================================
	public sealed class DemandsEpanetFileWriter : EpanetFileWriterBase
	{
		public DemandsEpanetFileWriter( string className ) : base( className )
		{}

		//==================================================
		public sealed override void WriteItem( object item, StreamWriter sw )
		{
			//Don't write out lines where basedemand == 0.0.  This ignores std. format
			//and allows EPANET default behavour for pipe demands.
			
			if ( ((DemandsItem) item).BaseDemand != 0.0 ) 
				base.WriteItem( item, sw );
		}

	}

	//==================================================
	public sealed class ControlsEpanetFileWriter : EpanetFileWriterBase
	{
		public ControlsEpanetFileWriter( string className ) : base( className )
		{ }

		//==================================================
		public sealed override void WriteItem( object item, StreamWriter sw )
		{
			ControlsItem control = (ControlsItem) item;
			int index     = 0;

			// Each control line starts with LINK, the link ID and the status, followed by a space
			// ready for the parameters.
			sw.Write( String.Format( System.Globalization.CultureInfo.InvariantCulture, "LINK {0} {1} ", control.LinkID, control.Status ) );
			// Parameters must be non-null. Writing stops at the first null entry, so AT, TIME,
			// null, X writes only AT and TIME.
			while ( index < control.Parameters.Length && control.Parameters[ index ] != null )
			{
				sw.Write( control.Parameters[ index ] );
				sw.Write( " " );
				index++;
			}

			// Ends the line and leaves the trailing space after the last parameter.
			sw.WriteLine();
		}

	}

	//==================================================
	public sealed class RulesEpanetFileWriter : EpanetFileWriterBase
	{
		public RulesEpanetFileWriter( string className ) : base( className )
		{ }

		//==================================================
		public sealed override void WriteItem( object item, StreamWriter sw )
		{
			RulesItem rule = (RulesItem) item;

			// The keyword takes a line of its own before the parameters.
			sw.WriteLine( rule.Keyword );

			int index = 0;

			// For example, IF, TANK, the marker, THEN writes "IF TANK " and then "THEN " on the
			// next line.
			while ( index < rule.Parameters.Length )
			{
				// The marker is the two characters backslash and n, not a newline character. Each
				// parameter must be non-null for this Equals call.
				if ( rule.Parameters[ index ].Equals( "\\n" ) ) 
					sw.WriteLine();
				else
				{
					sw.Write( rule.Parameters[ index ] );
					sw.Write( " " );
				}

				index++;
			}

			// Closes the last line; if the parameters end with the marker, this leaves an empty
			// line.
			sw.WriteLine();
		}
	}

	//==================================================
	public sealed class QualityEpanetFileWriter : EpanetFileWriterBase
	{
		public QualityEpanetFileWriter( string className ) : base( className )
		{}

		//==================================================
		public sealed override void WriteItem( object item, StreamWriter sw )
		{
			//Don't write out lines where quality == 0.0.  This ignores std. format
			//and allows EPANET default behavour for quality.

			if ( ( (QualityItem) item).InitialQuality != 0.0 ) 
				base.WriteItem( item, sw );
		}
	}

	//==================================================
	public sealed class EmittersEpanetFileWriter : EpanetFileWriterBase
	{
		public EmittersEpanetFileWriter( string className ) : base( className )
		{}

		//==================================================
		public sealed override void WriteItem( object item, StreamWriter sw )
		{
			//Don't write out line where coefficients are 0.0  This ignores std. format
			if ( ( (EmittersItem) item).FlowCoefficient > 0.0 ) 
				base.WriteItem( item, sw );
		}
	}

	//==================================================
	public sealed class CurvesEpanetFileWriter : EpanetFileWriterBase
	{
		/// <summary>
		/// Curve ID of the previous item this writer wrote, so that points of one curve share one
		/// header; null before the first item.
		/// </summary>
		private String m_lastCurveID;

		public CurvesEpanetFileWriter( string className ) : base( className )
		{}

		//==================================================
		public sealed override void WriteItem( object item, StreamWriter sw )
		{
			CurvesItem curveData = (CurvesItem) item;

			// A ;TYPE: header is written only when a type is set and the ID differs from the
			// previous item's. With points A, A, B of type PUMP, headers go before the first A and
			// before B. Only neighbouring items are compared, so a curve interrupted by another
			// gets its header again.
			if ( curveData.CurveType != null && !curveData.CurveID.Equals( m_lastCurveID ) )
			{
				sw.Write( ";" );
				sw.Write( curveData.CurveType );
				sw.WriteLine( ":" );
			}

			sw.WriteLine( string.Format( System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2}", curveData.CurveID, curveData.X.ToString( System.Globalization.CultureInfo.InvariantCulture ), curveData.Y.ToString( System.Globalization.CultureInfo.InvariantCulture ) ) );

			// Recorded even when no header was written, so a type that first appears on a later
			// point of the same curve adds no header.
			m_lastCurveID = curveData.CurveID;
		}

	}			
}
