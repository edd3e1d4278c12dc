/*
 * Reads coordinate reference systems from WKT, compares them and writes them back. Most tests
 * build text from one projected template that varies only the method name and false easting, and
 * read it with a dictionary-based converter set up by a shared helper. They then check names,
 * parameters, equality and the written text; the local-system test uses the plain converter
 * instead. Comparison and validation problems come back as entries in a list passed in, which lets
 * a test name the parameter that differs.
 */
using System.Collections;
using Bentley.Ogc;
using Bentley.Ogc.SpatialReferenceSystems;
using Xunit;
using MethodID = Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID;
using ParamTypeID = Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID;

namespace Bentley.Geospatial.SpatialReferenceSystems.Tests
{
	public class WKTConverterTests
	{
		/// <summary>
		/// A geographic system on a made ellipsoid (a = 6378000 m, 1/f = 297.5), embedded verbatim
		/// in every projected string so the written text can be compared character for character.
		/// </summary>
		private const string Geographic =
			"GEOGCS[\"Made_Geographic\",DATUM[\"Made_Datum_2026\",SPHEROID[\"Made_Spheroid\",6378000,297.5]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]]";

		private static string Projected(string method, double falseEasting)
		{
			// Invariant culture keeps a point as the decimal separator in any locale, and 500000
			// formats as "500000", matching what the writer emits for the round trip.
			return "PROJCS[\"Made_TM\"," + Geographic + ",PROJECTION[\"" + method + "\"],PARAMETER[\"latitude_of_origin\",0],PARAMETER[\"central_meridian\",9],"
				+ "PARAMETER[\"scale_factor\",0.9996],PARAMETER[\"false_easting\"," + falseEasting.ToString(System.Globalization.CultureInfo.InvariantCulture) + "],PARAMETER[\"false_northing\",0],UNIT[\"metre\",1]]";
		}

		/// <summary>The converter the program uses: dictionary based, naming through the OGC WKT names.</summary>
		private static SRSWKTDictionaryBasedConverter Converter()
		{
			SRSWKTDictionaryBasedConverter converter = new SRSWKTDictionaryBasedConverter();
			converter.SetDictionary(new SRSCachedDictionary());
			// Maps the OGC names in the text, such as "Transverse_Mercator" and
			// "central_meridian", to the authority-independent ids the tests query.
			converter.SetAuthorityIndependentObjectNameConverter(new SRSDefaultWKTNameConverter());
			return converter;
		}

		[Fact]
		public void ReadsATransverseMercatorOnAMadeDatumAndWritesItBack()
		{
			SRSWKTDictionaryBasedConverter converter = Converter();
			string wkt = Projected("Transverse_Mercator", 500000);

			IOgcProjectedCoordinateReferenceSystem system = (IOgcProjectedCoordinateReferenceSystem)converter.CreateCoordinateReferenceSystemFromWKT(wkt);

			Assert.NotNull(system);
			Assert.Equal("Made_TM", system.GetName());
			IOgcHorizontalDatum datum = system.GetGeographicCoordinateReferenceSystem().GetDatum();
			Assert.Equal("Made_Datum_2026", datum.GetName());
			Assert.Equal(6378000.0, datum.GetEllipsoid().GetSemiMajorAxis());
			Assert.Equal(297.5, datum.GetEllipsoid().GetInverseFlattening());
			IOgcCartographicProjection projection = system.GetProjection();
			Assert.Equal(MethodID.TransverseMercator, projection.GetProjectionMethod().GetAuthorityIndependentID());
			// The central meridian stays in the text's unit, degrees, so this is 9 and not 9π/180.
			Assert.Equal(9.0, projection.GetNumericValueOf(ParamTypeID.Longitude_of_natural_origin));
			Assert.Equal(500000.0, projection.GetNumericValueOf(ParamTypeID.False_easting));

			string written = converter.CreateWKTFromCoordinateReferenceSystem(system);

			// Exact equality: names, parameter order and number formatting all have to come back
			// as they were read.
			Assert.Equal(wkt, written);
		}

		[Fact]
		public void SystemsThatDifferInAParameterAreNotEquivalent()
		{
			SRSWKTDictionaryBasedConverter converter = Converter();
			IOgcCoordinateReferenceSystem first = converter.CreateCoordinateReferenceSystemFromWKT(Projected("Transverse_Mercator", 500000));
			IOgcCoordinateReferenceSystem same = converter.CreateCoordinateReferenceSystemFromWKT(Projected("Transverse_Mercator", 500000));
			// Differs from the other two only in false easting, 400000 against 500000.
			IOgcCoordinateReferenceSystem other = converter.CreateCoordinateReferenceSystemFromWKT(Projected("Transverse_Mercator", 400000));
			ArrayList errors = new ArrayList();

			Assert.True(first.IsEqualTo(same));
			Assert.False(first.IsEqualTo(other, errors));
			Assert.Contains(errors.ToArray(), e => e.ToString().Contains("False_easting"));
		}

		/// <summary>
		/// A system read from WKT keeps its central meridian in degrees, one made in code in radians: the two compare
		/// in their units, so the WKT's 9 degrees equals UTM zone 32 and a made transverse Mercator at 9 degrees, and
		/// differs from one at 10 degrees.
		/// </summary>
		[Fact]
		public void SystemsReadFromWKTAndMadeInCodeCompareInTheirUnits()
		{
			SRSWKTDictionaryBasedConverter converter = Converter();
			IOgcProjectedCoordinateReferenceSystem read = converter.CreateProjectedFromWKT(Projected("Transverse_Mercator", 500000));
			IOgcProjectedCoordinateReferenceSystem made = converter.CreateProjectedFromWKT(Projected("Transverse_Mercator", 500000));
			// Only the zone number is given; zone 32's central meridian is 6 × 32 − 183 = 9
			// degrees east, matching the text.
			SRSCartographicProjection utm32 = MadeProjection(new SRSUTMZonedSystemMethod(true), ParamTypeID.ZoneNumber, 32.0);
			SRSCartographicProjection tm10 = MadeProjection(new SRSTransverseMercatorMethod(true), ParamTypeID.Longitude_of_natural_origin, 10.0 * System.Math.PI / 180.0,
				ParamTypeID.Scale_factor_at_natural_origin, 0.9996, ParamTypeID.False_easting, 500000.0);
			ArrayList errors = new ArrayList();

			// Replaces the read projection with one built in code whose longitude is in radians,
			// 9π/180 ≈ 0.15708.
			made.SetProjection(MadeProjection(new SRSTransverseMercatorMethod(true), ParamTypeID.Longitude_of_natural_origin, 9.0 * System.Math.PI / 180.0,
				ParamTypeID.Scale_factor_at_natural_origin, 0.9996, ParamTypeID.False_easting, 500000.0));

			Assert.True(read.IsEqualTo(made));
			Assert.True(read.GetProjection().IsEquivalentTo(utm32));
			Assert.False(read.GetProjection().IsEquivalentTo(tm10, errors));
			// Scale and false easting match, so the 10 against 9 degree longitude is the single
			// reported difference.
			Assert.Contains("Longitude_of_natural_origin", (string)Assert.Single(errors));
		}

		/// <summary>
		/// Takes (parameter id, value) pairs flattened into one array; values are unboxed with a
		/// double cast, so each must be passed as a double literal such as 32.0, since a boxed int
		/// there throws InvalidCastException.
		/// </summary>
		private static SRSCartographicProjection MadeProjection(IOgcCartographicProjectionMethod method, params object[] values)
		{
			SRSCartographicProjection projection = new SRSCartographicProjection();
			projection.SetProjectionMethod(method);
			for (int i = 0; i < values.Length; i += 2)
				projection.AddParameter(SRSCartographicProjectionParameter.CreateParameter(null, method.GetParameterType((ParamTypeID)values[i]), (double)values[i + 1]));
			return projection;
		}

		[Fact]
		public void AnUnknownProjectionMethodIsReadButReportedInvalid()
		{
			SRSWKTDictionaryBasedConverter converter = Converter();
			IOgcProjectedCoordinateReferenceSystem system = converter.CreateProjectedFromWKT(Projected("Made_Up_Projection", 500000));
			ArrayList errors = new ArrayList();

			Assert.NotNull(system);
			Assert.Equal("Made_Up_Projection", system.GetProjection().GetProjectionMethod().GetName());
			// The method keeps the name from the text but has no parameter types.
			Assert.Equal(0u, system.GetProjection().GetProjectionMethod().CountParameterTypes());
			// Reading did not fail on the unknown method; only validation reports it, with this
			// exact message.
			Assert.False(converter.ValidateCoordinateReferenceSystem(system, errors));
			Assert.Contains("Unknown projection method: Made_Up_Projection", errors.ToArray());
		}

		[Fact]
		public void ALocalSystemRoundTripsAndBrokenTextGivesNull()
		{
			SRSWKTConverter converter = new SRSWKTConverter();
			string wkt = "LOCAL_CS[\"Site_Grid\",LOCAL_DATUM[\"Site_Datum\",10000],UNIT[\"US survey foot\",0.304800609601219]]";

			IOgcLocalCoordinateReferenceSystem local = (IOgcLocalCoordinateReferenceSystem)converter.CreateCoordinateReferenceSystemFromWKT(wkt);

			// The second value of LOCAL_DATUM is read as the datum type.
			Assert.Equal(10000, local.GetLocalDatum().GetDatumType());
			Assert.Equal(0.304800609601219, local.GetUnit().GetRatioToMasterBase(), 15);
			Assert.Equal(wkt, converter.CreateWKTFromCoordinateReferenceSystem(local));
			// Dropping the final bracket makes the text unreadable, which gives null rather than
			// an exception.
			Assert.Null(converter.CreateCoordinateReferenceSystemFromWKT(wkt.Substring(0, wkt.Length - 1)));
			// A PROJCS without its GEOGCS also gives null.
			Assert.Null(converter.CreateCoordinateReferenceSystemFromWKT("PROJCS[\"No_Geographic\",UNIT[\"metre\",1]]"));
		}
	}
}
