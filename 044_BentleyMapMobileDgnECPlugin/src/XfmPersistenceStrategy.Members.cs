// The members of XfmPersistenceStrategy and XfmECSchemaMap that their callers name (the
// strategy's schema, made from the XFM working storage when the strategy is made), and the
// conflict fixes its schema adaptation calls (XfmECConflictManager).
using System.Collections.Generic;
using Bentley.DGNECPlugin;
using Bentley.ECObjects.Schema;

namespace Bentley.Map.Mobile.DgnECPlugin
{
    public partial class XfmPersistenceStrategy
    {
        /// <summary>The XFM schema this strategy reads and writes; null when XFM gives none.</summary>
        private IECSchema m_schema;

        public XfmPersistenceStrategy(Bentley.DgnECPlugin.DgnRepositoryConnection connection)
            : base(connection)
        {
            m_schema = GetXfmSchema();
        }

        public override IEnumerable<IECSchema> SchemasBeingHandled
        {
            get { return m_schema == null ? new IECSchema[0] : new IECSchema[] { m_schema }; }
        }
    }

    internal partial class XfmECSchemaMap
    {
        /// <summary>With no custom attribute naming it, a feature is named as its class.</summary>
        private static string GetFeatureNameFromECClass(IECClass ecClass)
        {
            return ecClass.Name;
        }
    }

    /// <summary>Settles the conflicts between the XFM working storage's classes and the persistence schema.</summary>
    internal static class XfmECConflictManager
    {
        /// <summary>
        /// A derived class from another schema becomes a child element of its base: a relationship
        /// from the base class to it. A derived class of the same schema stays as it is (null).
        /// </summary>
        public static ECRelationshipClass TransformChildClass2XmfFormat(IECClass baseClass, IECClass child)
        {
            if (child.Schema == baseClass.Schema)
                return null;
            return new ECRelationshipClass(baseClass.Name + "Has" + child.Name, baseClass, child);
        }

        /// <summary>
        /// A base class of the original class that the new schema lacks (no XFM class) gives its
        /// properties to the new class, which the new class does not have yet.
        /// </summary>
        public static void FixNonXtfClasses(IECClass oldDefinition, IECClass destinationClass)
        {
            ECClass oldClass = oldDefinition as ECClass;
            IECClass baseClass = oldClass == null ? null : oldClass.BaseClass;
            if (baseClass == null || destinationClass.Schema == null || destinationClass.Schema.GetClass(baseClass.Name) != null)
                return;
            foreach (IECProperty property in baseClass.Properties(true))
                if (!destinationClass.Contains(property.Name))
                    destinationClass.Add(new ECProperty(property.Name, property.Type));
        }

        /// <summary>A derived class drops the properties its base class already has.</summary>
        public static void FixBaseInterferenceWithElementAndChildLevelProperties(IECSchema schema)
        {
            foreach (IECClass ecClass in schema.GetClasses())
            {
                ECClass concrete = ecClass as ECClass;
                if (concrete == null || concrete.BaseClass == null)
                    continue;
                foreach (IECProperty property in concrete.BaseClass.Properties(true))
                    if (concrete.FindLocalProperty(property.Name) != null)
                        concrete.Remove(property.Name);
            }
        }
    }
}
