using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.EngineeringContent.Geometry
  {
  #region GeometrySchemaLocater
  /// <summary>
  /// Summary description for GeometrySchemaLocater.
  /// </summary>
  public class GeometrySchemaLocater : IECSchemaLocater
    {
    #region private members

    /// <summary>
    /// Creating this static instance runs the constructor, which registers the locater with the
    /// ECObjects engine once, when the class is first initialized.
    /// </summary>
    private static IECSchemaLocater sm_geometryLocater = new GeometrySchemaLocater();
    /// <summary>
    /// Built lazily by the GeometrySchema getter and then kept for the life of the process, so
    /// every caller gets the same schema object.
    /// </summary>
    private static IECSchema        sm_geometrySchema  = null;

    /// <summary>
    /// LocateSchema compares requested names against this value, so renaming it changes which
    /// requests this locater answers.
    /// </summary>
    private static string     sm_geometrySchemaName      = "Bentley_Geospatial_Geometry";
    private static int        sm_geometryMajorVersion    = 1;
    private static int        sm_geometryMinorVersion    = 0;
    private static string     sm_geometrySchemaNamespace = "ECGeometry";

    #endregion private members

    /// <summary>
    /// Creates the one and only instance of the GeometrySchemaLocater. Adds this locater to the list
    /// of schema locaters in the statically initiated ECObjects engine.
    /// </summary>
    public GeometrySchemaLocater ()
        {
        // Every instance registers itself, so constructing another instance adds another locater
        // to the engine.
        ECObjects.ECObjects.AddSchemaLocater (this);
        }

    /// <summary>
    /// The virtual built-in Geometry schema.
    /// </summary>
    internal static IECSchema GeometrySchema
      {
      get 
        {
        // The check and the assignment below are not synchronized, so two threads reaching this
        // getter at the same time may each build a schema.
        if (null == sm_geometrySchema)
          {
          // The field is assigned before any class is added, so IsGeometrySchema already returns
          // true for a schema that is still being filled.
          sm_geometrySchema = new ECSchema (sm_geometrySchemaName, sm_geometryMajorVersion, sm_geometryMinorVersion, sm_geometrySchemaNamespace);

          sm_geometrySchema.AddClass (new ECPoint             (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECArc               (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECBsplineCurve      (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECLineString        (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECCurveSegmentUnion (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECCurve             (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECCurveRing         (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECMultiCurve        (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECMultiPoint        (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECMultiPolygon      (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECPolygon           (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECRotatedPoint      (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECUnknownGeometry   (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECCollectionGeometry(sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECTopoNode          (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECTopoEdge          (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECTopoIdList        (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECTopoFace          (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECTopoComplexRef    (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECTopoComplex       (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECTopoPlanarNode    (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECTopoPlanarEdge    (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECTopoPlanarFace    (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECTopoRelation      (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECValidTimePeriod   (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECSurfacePatchUnion (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECSurface           (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECOrientableSurface (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECCompositeSurface  (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECSolid             (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECMultiSurface      (sm_geometrySchema));
          sm_geometrySchema.AddClass (new ECRasterPolygon     (sm_geometrySchema));

          // The GeometryTypeFilter custom attribute class lives in the same schema as the geometry
          // classes, and GeometryTypeFilterCustomAttributeHelper.GetClass throws if it is absent
          // here.
          sm_geometrySchema.AddClass (GeometryTypeFilterCustomAttributeHelper.CreateClass());
          }
        return sm_geometrySchema;
        }
      }

    #region IECSchemaLocater implementation

    /// <summary>
    /// Determines if the given schema is the builtin Geometry schema.
    /// </summary>
    /// <param name="schema"></param>
    /// <returns></returns>
    public static bool IsGeometrySchema (IECSchema schema)
      {
      // This compares references, so it is true only for the one cached instance and false for an
      // equal schema loaded from elsewhere. It is also false before the GeometrySchema getter has
      // first run.
      return (schema == sm_geometrySchema);
      }

    /// <summary>
    /// Supplies an ECSchema to the ECObjects engine on demand.
    /// </summary>
    /// <param name="schemaName">The name of the schema to locate.</param>
    /// <param name="versionMajor">The major version number number to search for.</param>
    /// <param name="versionMinor">The minor version number to search for.</param>
    /// <param name="matchType">The criteria on which to match a native schema.</param>
    /// <param name="parentSchema">(Optional) The ECSchema that is currently being loaded.</param>
    /// <param name="context">This context is specified by the user when loading native ECSchemas.  If this is an instance of a string, it will be treated as a path on which to search</param>
    /// <returns>A constructed ECSchema, or null if the appropriate schema could not be located.</returns>
    public IECSchema LocateSchema (string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
        {
        IECSchema schema = null;
        
        // The comparison is culture-sensitive and case-sensitive, so a name that differs only in
        // case is not matched.
        if (0 == string.Compare(schemaName, sm_geometrySchemaName))
            {
            switch (matchType)
                {
                case SchemaMatchType.Exact:
                    // An exact match requires both the major version and the minor version to be
                    // 1.0.
                    if (versionMajor == sm_geometryMajorVersion && versionMinor == sm_geometryMinorVersion)
                        {
                        schema = GeometrySchema;
                        }
                    break;

                // Every other match type returns the built-in schema whatever version was
                // requested, so a request for version 2.5 under a non-exact match still gets 1.0.
                default:
                    schema = GeometrySchema;
                    break;
                }
            }
        return schema;
        }

    /// <summary>
    /// Gets the priority of this schema locator. A higher priority will cause the locator to be checked earlier than other schema locaters during schema location.
    /// </summary>
    /// <param name="context">The context in question.</param>
    /// <returns>An integer representing the priority.</returns>
    public int GetPriority (object context)
      {
      // This locater reports the same priority for every context, and that priority decides where
      // it falls in the engine's search order.
      return 1;
      }

    #endregion IECSchemaLocater implementation
    }
  #endregion GeometrySchemaLocater
  }
