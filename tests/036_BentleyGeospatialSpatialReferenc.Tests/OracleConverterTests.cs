/*
 * Reads Oracle-style projected WKT into systems through a converter bound to a dictionary, and
 * writes systems back. Oracle-style text has spaced separators, title-case parameter names and
 * method names with spaces. Units and methods come from the dictionary, which builds them on
 * request and hands back the same instance on later calls. Writing succeeds only for methods the
 * converter knows; other methods are reported in an error list instead.
 */
using System.Collections;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;
using Xunit;
using MethodID = Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID;
using ParamTypeID = Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID;

namespace Bentley.Geospatial.SpatialReferenceSystems.Oracle10.Tests
{
	public class OracleConverterTests
	{
		// A projected system as Oracle keeps it in the WKTEXT column of MDSYS.CS_SRS.
		private static string OracleWKT(string method)
		{
			// Unlike the OGC form, separators carry a space, whole numbers carry decimals,
			// parameter names are title case and units read "Decimal Degree" and "Meter".
			return "PROJCS[\"Made_TM\", GEOGCS[\"Made_Geographic\", DATUM[\"Made_Datum_2026\", SPHEROID[\"Made_Spheroid\", 6378000.0, 297.5]], PRIMEM[\"Greenwich\", 0.000000], UNIT[\"Decimal Degree\", 0.0174532925199433]], "
				+ "PROJECTION[\"" + method + "\"], PARAMETER[\"Latitude_Of_Origin\", 0.0], PARAMETER[\"Central_Meridian\", 9.0], PARAMETER[\"Scale_Factor\", 0.9996], "
				+ "PARAMETER[\"False_Easting\", 500000.0], PARAMETER[\"False_Northing\", 0.0], UNIT[\"Meter\", 1.0]]";
		}

		/// <summary>The converter as the Oracle dictionary joins it: the dictionary's own converter.</summary>
		private static SRSOracleSRSConverter Converter(SRSOracleGenericDictionary dictionary)
		{
			SRSOracleSRSConverter converter = new SRSOracleSRSConverter();
			// Binding this dictionary lets the tests check, by reference, that read systems use
			// its unit objects.
			converter.SetDictionary(dictionary);
			return converter;
		}

		[Fact]
		public void AnOracleTransverseMercatorIsReadCompletedAndWrittenBack()
		{
			SRSOracleDisconnectedDictionary dictionary = new SRSOracleDisconnectedDictionary();
			SRSOracleSRSConverter converter = Converter(dictionary);

			// The spaced name "Transverse Mercator" is recognised as the transverse Mercator
			// method.
			IOgcProjectedCoordinateReferenceSystem system = converter.CreateProjectedFromWKT(OracleWKT("Transverse Mercator"));

			Assert.Equal(MethodID.TransverseMercator, system.GetProjection().GetProjectionMethod().GetAuthorityIndependentID());
			Assert.Equal(9.0, system.GetProjection().GetNumericValueOf(ParamTypeID.Longitude_of_natural_origin));
			Assert.Equal(500000.0, system.GetProjection().GetNumericValueOf(ParamTypeID.False_easting));
			// Units and the ellipsoid's axis unit are the dictionary's Oracle units.
			Assert.Same(dictionary.GetUnit(SRSOracleGenericDictionary.MeterCode()), system.GetUnit());
			Assert.Same(dictionary.GetUnit(SRSOracleGenericDictionary.DegreeCode()), system.GetGeographicCoordinateReferenceSystem().GetAngularUnit());
			Assert.Same(dictionary.GetUnit(SRSOracleGenericDictionary.MeterCode()), system.GetGeographicCoordinateReferenceSystem().GetDatum().GetEllipsoid().GetAxisUnit());
			// The datum's name from the text becomes its authority code.
			Assert.Equal("Made_Datum_2026", system.GetGeographicCoordinateReferenceSystem().GetDatum().GetAuthorityCode());

			ArrayList errors = new ArrayList();
			string written = converter.CreateWKTFromCoordinateReferenceSystem(system, errors);

			Assert.Empty(errors);
			// Written back with the OGC method name, so the round trip is checked by system
			// equality rather than by string.
			Assert.Contains("PROJECTION[\"Transverse_Mercator\"]", written);
			IOgcProjectedCoordinateReferenceSystem again = converter.CreateProjectedFromWKT(written);
			Assert.True(system.IsEqualTo(again));
		}

		[Fact]
		public void AnOracleSystemWithAnUnknownMethodIsReadButNotWritten()
		{
			SRSOracleSRSConverter converter = Converter(new SRSOracleDisconnectedDictionary());
			// Reading accepts the unknown method; only writing refuses it.
			IOgcProjectedCoordinateReferenceSystem system = converter.CreateProjectedFromWKT(OracleWKT("Made Up Projection"));
			ArrayList errors = new ArrayList();

			Assert.Equal("Made Up Projection", system.GetProjection().GetProjectionMethod().GetName());
			// Writing gives null and adds this exact message to the error list.
			Assert.Null(converter.CreateWKTFromCoordinateReferenceSystem(system, errors));
			Assert.Contains("The projection method Made Up Projection is not supported by Oracle.", errors.ToArray());
		}

		[Fact]
		public void AffineAndModifiedStereographicCoefficientsAreRealNumbers()
		{
			SRSOracleDisconnectedDictionary dictionary = new SRSOracleDisconnectedDictionary();

			// Affine and modified stereographic coefficients are scalar, unlike the zone number,
			// which is integer.
			Assert.Equal(IOgcUnit.OgcUnitType.Scalar, dictionary.GetProjectionParameterTypeByAuthorityIndependentID(ParamTypeID.A1).GetUnitType());
			Assert.Equal(IOgcUnit.OgcUnitType.Scalar, dictionary.GetProjectionParameterTypeByAuthorityIndependentID(ParamTypeID.MSTRO1).GetUnitType());
			Assert.Equal(IOgcUnit.OgcUnitType.Integer, dictionary.GetProjectionParameterTypeByAuthorityIndependentID(ParamTypeID.ZoneNumber).GetUnitType());
		}

		[Fact]
		public void TheDisconnectedDictionaryLoadsOracleUnitsAndMethodsOnDemand()
		{
			SRSOracleDisconnectedDictionary dictionary = new SRSOracleDisconnectedDictionary();

			IOgcUnit degree = dictionary.GetUnit(SRSOracleGenericDictionary.DegreeCode());
			IOgcCartographicProjectionMethod method = dictionary.GetProjectionMethod("Transverse Mercator");

			Assert.Equal(IOgcUnit.OgcUnitType.Angular, degree.GetUnitType());
			// A second request for the same code returns the same instance, so a unit is kept
			// after its first load.
			Assert.Same(degree, dictionary.GetUnit(SRSOracleGenericDictionary.DegreeCode()));
			// An unknown code or method name gives null rather than an exception.
			Assert.Null(dictionary.GetUnit("Made Up Unit"));
			Assert.Equal(MethodID.TransverseMercator, method.GetAuthorityIndependentID());
			// A method from the dictionary comes with its parameter types filled in.
			Assert.NotNull(method.GetParameterType(ParamTypeID.Scale_factor_at_natural_origin));
			Assert.Null(dictionary.GetProjectionMethod("Made Up Projection"));
		}
	}
}
