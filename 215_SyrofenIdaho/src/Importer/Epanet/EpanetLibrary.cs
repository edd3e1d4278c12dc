/*
 * Static helpers for the EPANET importer. They map element and support types to the INP section
 * names or valve codes they are read from, and read a named field from a section item by
 * reflection. They also turn a flat string array into an uppercase-keyed dictionary and convert
 * INP time strings into decimal hours. The three mapping methods throw IndexOutOfRangeException
 * for any type they do not list.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Domain;


namespace Syrofen.Idaho.Importer.Epanet
{
/// <summary>
/// Summary description for EpanetLibrary.
/// </summary>
public sealed class EpanetLibrary
{
	//===================================================================================================
	public static string GetSectionNameForSupportElementType( SupportElementType type, string subType )
	{
		// subType is consulted only for the three control managers.
		switch( type )
		{
			case SupportElementType.IdahoPatternElementManager:

				return "PATTERNS";

			case SupportElementType.CurveManager:

				return "CURVES";

			case SupportElementType.ReactionOptionsManager:

				return "REACTIONS";

			case SupportElementType.IdahoControlConditionElementManager:
			case SupportElementType.IdahoControlActionElementManager:
			case SupportElementType.IdahoControlElementManager:

				// Only an exact, case-sensitive "SimpleControls" gives CONTROLS; any other subtype
				// gives RULES.
				return ( subType.Equals( "SimpleControls" ) ? "CONTROLS" : "RULES" );
		}
		throw new IndexOutOfRangeException();
	}

	//===================================================================================================
	public static string GetSectionNameForDomainElementType( DomainElementType type )
	{
		switch( type )
		{
			case DomainElementType.IdahoTankElementManager :

				return "TANKS";

			case DomainElementType.IdahoJunctionElementManager :

				return "JUNCTIONS";

			case DomainElementType.IdahoReservoirElementManager :

				return "RESERVOIRS";

			// All six valve kinds share one section; GetValveTypeForDomainElementType gives the
			// code that tells them apart.
			case DomainElementType.FCVElementManager :
			case DomainElementType.GPVElementManager :
			case DomainElementType.PBVElementManager :
			case DomainElementType.PRVElementManager :
			case DomainElementType.PSVElementManager :
			case DomainElementType.TCVElementManager :

				return "VALVES";

			case DomainElementType.StandardPumpElementManager :

				return "PUMPS";

			case DomainElementType.IdahoPipeElementManager :

				return "PIPES";
		}
		throw new IndexOutOfRangeException();
	}

	//===================================================================================================
	/// <summary>Returns the value of the named field of the section item.</summary>
	public static object GetSectionValue( object sectionItem, string fieldName )
	{
		System.Type t = sectionItem.GetType();
		// GetField(string) finds public fields only; a name that does not match one leaves info
		// null, so the next line throws.
		System.Reflection.FieldInfo info = t.GetField( fieldName );
		return info.GetValue( sectionItem );
	}

	//===================================================================================================
	public static string GetValveTypeForDomainElementType( DomainElementType type )
	{
		switch( type )
		{
			case DomainElementType.FCVElementManager :

				return "FCV";

			case DomainElementType.TCVElementManager :

				return "TCV";

			case DomainElementType.GPVElementManager :

				return "GPV";

			case DomainElementType.PRVElementManager :

				return "PRV";

			case DomainElementType.PSVElementManager :

				return "PSV";

			case DomainElementType.PBVElementManager :

				return "PBV";
		}
		throw new IndexOutOfRangeException();
	}

	//===================================================================================================
	public static IDictionary GetKeyValueDictionary( string[] values )
	{
		// A null array gives an empty dictionary rather than an error.
		if( values == null )
			return new Hashtable();

		// Pairs are read two at a time, so an odd trailing element is ignored.
		IDictionary valuesAsDic = new Hashtable( values.Length / 2 );

		for( int pair = 0, index = 0; pair < values.Length / 2; pair++, index += 2 )
		{
			// Reading stops at the first pair whose key or value holds a semicolon, which starts a
			// comment in INP text; everything after it is dropped.
			if( values[ index ].IndexOf( ';' ) > -1 || values[ index + 1 ].IndexOf( ';' ) > -1 )
				break;

			// Keys are uppercased, so "a" and "A" collide and Hashtable.Add throws on the second.
			valuesAsDic.Add( values[ index ].ToUpper(), values[ index + 1 ] );
		}

		return valuesAsDic;
	}
	
	//===================================================================================================
	public static double GetTimeInHours( string timeInEpanetFormat )
	{
		// Uppercasing lets "pm" and "PM" match the suffix check below.
		string epanetFormatAsUpper = timeInEpanetFormat.ToUpper();

		// 1 - find the hour
		int baseTime = 0;
		int colonChar = epanetFormatAsUpper.IndexOf( ':' );	// This will stand as the hour

		baseTime = 0;
		int second = 0;
		int checkTime = 0;		// Used for the case that : 3:02 2:30 PM 

		// bypassCheck marks where the numeric part ends; the AM/PM suffix is looked for after it.
		int bypassCheck = epanetFormatAsUpper.Length;
		if( colonChar > -1 )	// There is a colon in the base format  3:02
		{
			baseTime = Int32.Parse( epanetFormatAsUpper.Substring( 0, colonChar ) );		// Hour of 3

			int secondColonChar = epanetFormatAsUpper.IndexOf( ':', colonChar + 1 );// Locate the second colon char 3:02
			if( secondColonChar > -1 )
			{
				// With two colons, the middle field is minutes (held in second) and the third is
				// seconds (held in checkTime). For "3:02:30", the parts are 3, 2 and 30, giving 3
				// + 2/60 + 30/3600 ≈ 3.0417.
				second = Int32.Parse( epanetFormatAsUpper.Substring( colonChar + 1, secondColonChar - colonChar - 1 ) );
				int spaceChar = epanetFormatAsUpper.IndexOf( ' ' );
				int endIndex = spaceChar < 0 ? epanetFormatAsUpper.Length : spaceChar;
				bypassCheck = endIndex;
				checkTime = Int32.Parse( epanetFormatAsUpper.Substring( secondColonChar + 1,
					endIndex - secondColonChar - 1 ) );
			}
			else
			{
				// With one colon, the minutes run to the space. For "3:02 PM", bypassCheck is 4
				// and second is 2.
				int spaceChar = epanetFormatAsUpper.IndexOf( ' ' );
				int endIndex = spaceChar < 0 ? epanetFormatAsUpper.Length : spaceChar;
				bypassCheck = endIndex;
				second = Int32.Parse( epanetFormatAsUpper.Substring( colonChar + 1, endIndex - colonChar - 1 ) );
			}
		}
		else if( !Int32.TryParse( epanetFormatAsUpper, out baseTime ) )		// This is the (PM/AM) 3:00 PM format
		{
			// Reached when there is no colon and the whole string is not an integer, as in "2.5
			// PM" or "2.5".
			int spaceChar = epanetFormatAsUpper.IndexOf( ' ' );
			if( spaceChar > -1 )
			{
				bypassCheck = spaceChar;
				string tval = epanetFormatAsUpper.Substring( 0, spaceChar );
				double tempBase;
				// A decimal hour before the space is returned at once, with 12 added for PM: "2.5
				// PM" gives 14.5. An integer such as "3 PM" falls through to the suffix check
				// instead.
				if( !Int32.TryParse( tval, out baseTime )
					&& Double.TryParse( tval, NumberStyles.Any, CultureInfo.InvariantCulture, out tempBase ) )
				{
					if( spaceChar < epanetFormatAsUpper.Length - 1 )
						if( epanetFormatAsUpper.Substring( spaceChar + 1).Equals( "PM" ) )
							tempBase += 12.0;

					return tempBase;
				}
			}
			else	// There is no baseTime so let's see if it's just a C# legible double.		
			{
				double dVal;
				// A bare decimal such as "2.5" is returned as 2.5. Text that parses as neither
				// integer nor decimal ends with 0.
				if( Double.TryParse( epanetFormatAsUpper, NumberStyles.Any, CultureInfo.InvariantCulture, out dVal ) )
					return dVal;
			}
		}

		// Check for the AM/PM suffix
		if( bypassCheck < epanetFormatAsUpper.Length - 1 )
		{
			// PM adds 12 except to 12; any other suffix turns 12 into 0. "3:02 PM" gives 15.0333,
			// "12:30 PM" gives 12.5 and "12:30 AM" gives 0.5.
			if( epanetFormatAsUpper.Substring( bypassCheck + 1).Equals( "PM" ) )
				baseTime += baseTime != 12 ? 12 : 0;
			else
				baseTime = baseTime != 12 ? baseTime : 0;
		}

		// Minutes/60 plus hours plus seconds/3600.
		return second / 60.0 + baseTime + checkTime / 60.0 / 60.0;
	}
}

}
