/*
 * Fills a projection-method object with the ID and parameter types of one predefined method chosen
 * by ID, and compares two projections in a way that treats some related method families as
 * comparable. Construct is a dispatcher: it picks one per-method class by the numeric ID and
 * passes it the same method object, parameter type provider, object factory and default flag, so
 * all setup work happens in that class's own static Construct. CompareProjections first looks for
 * mixed-method pairs that have a dedicated comparison routine and returns that routine's answer
 * directly. Any other pair goes through a general test of method equivalence followed by parameter
 * compatibility. Both paths may add messages to the caller's error list.
 */
namespace Bentley.Geospatial.SpatialReferenceSystems;

using Bentley.Ogc.SpatialReferenceSystems;
using System.Collections;

/// This class provide some static methods to operate on predefined projection method.
public class SRSPredefinedProjectionMethods {
    /// <summary>
    /// Returns true once the matching per-method Construct has run, and false when the ID has no
    /// case; in that case method is left as it was. The caller supplies the target object, and
    /// nothing here creates it. Exceptions from the per-method Construct are not caught here and
    /// reach the caller. paramTypeProvider and objectFactory are passed on unchanged, including
    /// null: the SRSGaussKrugerMethod constructors pass null for either one when it is not given,
    /// so null does reach these routines.
    /// </summary>
    public static bool Construct(IOgcCartographicProjectionMethod method, IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID, ISRSCartographicProjectionParameterTypeProvider paramTypeProvider, IOgcSRSObjectFactory objectFactory, bool defaultParameters) {
        // Case order has no effect in a switch, and the IDs are listed out of numeric order.
        // Numbers between the listed ones, such as 3 or 8, have no label, so they reach the
        // default branch and make the method return false.
        switch (methodID) {
        // Every branch calls a static Construct with the same four arguments in the same order.
        // Supporting another method therefore means adding one case that pairs its ID with its
        // class.
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)7:
            SRSObliqueMercatorHotineAzimuthCenterMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        // The literal 0 converts implicitly to any enum type, so this label needs no cast. Per
        // SRSGaussKrugerMethod.Construct shown above, this branch sets the method's ID to
        // GaussKruger and marks it reversible. When defaultParameters is true, it also adds
        // default values of 0 for false easting, false northing, central meridian and latitude of
        // origin, and 1.0 for the scale factor.
        case 0:
            SRSGaussKrugerMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)1:
            SRSTransverseMercatorMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)2:
            SRSTransverseMercatorComplexMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)4:
            SRSObliqueMercatorMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)5:
            SRSObliqueMercator2Method.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)6:
            SRSObliqueMercatorHotineMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)11:
            SRSLambertConformalConic2SPMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)12:
            SRSLambertConformalConicWestOrientedMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)13:
            SRSLambertConformalConic1SPMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)14:
            SRSLambertConformalConic2SPBelgiumMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)16:
            SRSLambertAzimuthalEqualAreaMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)17:
            SRSAlbersEqualAreaMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)26:
            SRSGnomonicMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)18:
            SRSAzimuthalEquidistentMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)19:
            SRSEquidistentConicMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)21:
            SRSStereoGraphicMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)22:
            SRSPolarStereoGraphicMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)23:
            SRSObliqueStereoGraphicMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)25:
            SRSCassiniSoldnerMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)27:
            SRSMillerCylindricalMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)28:
            SRSOrthoGraphicMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)29:
            SRSPolyconicMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)30:
            SRSRobinsonMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)31:
            SRSSinusoidalMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)32:
            SRSVanDerGrintenMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)39:
            SRSTunisiaMiningGridMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)33:
            SRSNewZealandMapGridMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)34:
            SRSTransverseMercatorSouthOrientedMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)35:
            SRSMercator1SPMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)36:
            SRSMercator2SPMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)37:
            SRSPopularVisualizationPseudoMercatorMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)38:
            SRSObliqueCylindricalSwissMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)40:
            SRSBonneMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)42:
            SRSPseudoPlateCareeMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)44:
            SRSEquidistantCylindricalMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)46:
            SRSKrovakObliqueConicConformalConePoleMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)47:
            SRSKrovakObliqueConicConformalAzimuthMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)48:
            SRSLambertConicNearConformalMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)55:
            SRSEckert4Method.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)49:
            SRSEqualAreaCylindricalMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)50:
            SRSMollweideMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)52:
            SRSEckert1Method.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)53:
            SRSEckert2Method.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)54:
            SRSEckert3Method.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)56:
            SRSEckert5Method.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)57:
            SRSEckert6Method.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)59:
            SRSRectifiedSkewOrthomorphicIntersectOriginMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)73:
            SRSHomolsineMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)74:
            SRSBipolarConicMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)78:
            SRSUTMZonedSystemMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)91:
            SRSLoximuthalMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)86:
            SRSTransverseMercatorKrugerFormulationMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)87:
            SRSWinkelTripelMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)88:
            SRSCubeMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)89:
            SRSPolarStereoGraphicSouthPoleMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)90:
            SRSPolarStereoGraphicNorthPoleMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)92:
            SRSGallMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)93:
            SRSAitoffMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)94:
            SRSCrasterParabolicMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)95:
            SRSBehrmannMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)96:
            SRSTimesMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)97:
            SRSFullerMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)98:
            SRSWinkelIMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)99:
            SRSWinkelIIMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)100:
            SRSFlatPolarQuarticMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)101:
            SRSHammerAitoffMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)102:
            SRSQuarticAuthalicMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)103:
            SRSVerticalNearSidePerspectiveMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)104:
            SRSTwoPointEquidistantMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        case (IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID)106:
            SRSPlateCarreeMethod.Construct(method, paramTypeProvider, objectFactory, defaultParameters);
            break;
        // A caller that ignores the false result keeps a method object on which this routine has
        // set no ID and no parameter types.
        default:
            /* Unknown OGC method */
            return false;
        }
        // Reached only after a case has run, because every case ends with break rather than
        // return.
        return true;
    }
    /// <summary>
    /// Returns true when the two projections are judged to describe the same mapping. pio_pErrors
    /// is handed to every comparison routine called below, so any messages they record go into the
    /// caller's list; it is not cleared here. Both projection arguments are dereferenced without a
    /// null test, so neither may be null.
    /// </summary>
    public static bool CompareProjections(SRSCartographicProjection firstProjection, IOgcCartographicProjection secondProjection, ArrayList pio_pErrors) {
        // Each path below assigns this before it is returned, so the initial false is never itself
        // the answer.
        bool bResult = false;
        // Cleared only when a dedicated mixed-method comparison has produced the answer. While it
        // stays true, the general equivalence-and-compatibility test below decides the result.
        bool bCheckCompatiblity = true;
        // first check for special cases (Gauss-Kruger, Transverse Mercator and UTM).
        if (firstProjection.GetProjectionMethod() != null && secondProjection.GetProjectionMethod() != null) {
            // GetProjectionMethod is called again for each ID; both results were checked for null
            // in the enclosing test, so these calls are reached only when both methods exist.
            IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID1 = firstProjection.GetProjectionMethod().GetAuthorityIndependentID();
            IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID methodID2 = secondProjection.GetProjectionMethod().GetAuthorityIndependentID();
            // Only mixed pairs get special handling. Two Gauss-Kruger projections, or Gauss-Kruger
            // against any method other than TransverseMercator, skip every branch here and fall to
            // the general test.
            if (methodID1 == IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.GaussKruger) {
                if (methodID2 == IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TransverseMercator) {
                    // The arguments are swapped so that the TransverseMercator projection is
                    // passed first to SRSTransverseMercatorMethod.CompareProjections, as in the
                    // next branch, where the first projection is already TransverseMercator.
                    // Example: first is Gauss-Kruger and second is TransverseMercator, so the call
                    // becomes CompareProjections(second, first, errors).
                    bResult = SRSTransverseMercatorMethod.CompareProjections(secondProjection, firstProjection, pio_pErrors);
                    bCheckCompatiblity = false;
                }
            } else if (methodID1 == IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TransverseMercator) {
                // These two checks are separate ifs rather than else-if, but methodID2 holds only
                // one value, so at most one of them runs.
                if (methodID2 == IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.GaussKruger) {
                    bResult = SRSTransverseMercatorMethod.CompareProjections(firstProjection, secondProjection, pio_pErrors);
                    bCheckCompatiblity = false;
                }
                if (methodID2 == IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.UTMZonedSystem) {
                    // The UTM projection goes first here, as in the UTMZonedSystem branch below.
                    // SRSUTMZonedSystemMethod.CompareProjections therefore always receives the UTM
                    // projection first and the TransverseMercator one second, whichever order the
                    // caller used.
                    bResult = SRSUTMZonedSystemMethod.CompareProjections(secondProjection, firstProjection, pio_pErrors);
                    bCheckCompatiblity = false;
                }
            } else if (methodID1 == IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.UTMZonedSystem) {
                // UTM gets special handling only against TransverseMercator. UTM against
                // Gauss-Kruger, or against another UTM, goes to the general test instead.
                if (methodID2 == IOgcCartographicProjectionMethod.OgcCartographicProjectionMethodID.TransverseMercator) {
                    bResult = SRSUTMZonedSystemMethod.CompareProjections(firstProjection, secondProjection, pio_pErrors);
                    bCheckCompatiblity = false;
                }
            }
        }
        // Returns the dedicated routine's answer as it stands, even when it is false, so the
        // general test never overrides a mixed-method comparison.
        if (!bCheckCompatiblity) {
            return bResult;
        }
        // Identical references match at once. Otherwise the methods must be the same object or
        // equivalent, and the parameters must also be compatible. The short-circuit means
        // IsCompatibleWith runs, and may add errors, only when the methods already agree. This
        // test only calls IsEquivalentTo when the first projection has a method.
        if (firstProjection == secondProjection || ((firstProjection.GetProjectionMethod() == secondProjection.GetProjectionMethod() || (firstProjection.GetProjectionMethod() != null && firstProjection.GetProjectionMethod().IsEquivalentTo(secondProjection.GetProjectionMethod(), pio_pErrors))) && firstProjection.IsCompatibleWith(secondProjection, pio_pErrors))) {
            // Example: two distinct projections whose methods are equivalent but whose parameters
            // are not compatible reach the else branch, and IsCompatibleWith may already have
            // added entries to pio_pErrors.
            bResult = true;
        } else {
            bResult = false;
        }
        // Both branches above set bResult, so nothing left over from the special-case block can
        // affect the value returned on this path.
        return bResult;
    }
}
