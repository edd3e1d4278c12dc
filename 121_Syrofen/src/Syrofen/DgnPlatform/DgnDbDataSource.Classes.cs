// The EC class lookups of DgnDbDataSource that the model builder (177) calls: a class's properties as
// columns (name, managed type, unit) and its ECSql name.
using System.Collections.Generic;

namespace Syrofen.DgnPlatform
{
    public partial class DgnDbDataSource
    {
        /// <summary>The properties of the named EC class, or null for an unknown class.</summary>
        public unsafe IList<DgnDbColumnInfo> GetClassProperties(string ecClassName)
        {
            ECClassMetaData* classMeta = FindClass(ecClassName);
            if (classMeta == null)
                return null;

            int count = NativeECSqlMetaDataProvider.GetPropertyCount(classMeta);
            var columns = new List<DgnDbColumnInfo>(count);
            for (int i = 0; i < count; i++)
            {
                string name = new string(NativeECSqlMetaDataProvider.GetPropertyName(classMeta, i));
                PropertyDataType type = NativeECSqlMetaDataProvider.GetPropertyType(classMeta, i);
                char* unitLabel = NativeECSqlMetaDataProvider.GetPropertyUnitName(classMeta, i);
                columns.Add(new DgnDbColumnInfo(name, GetManagedDataType(type),
                    GetUnitFromECUnitName(unitLabel == null ? null : new string(unitLabel))));
            }
            return columns;
        }

        /// <summary>The named EC class as an ECSql statement names it: [schema].[class].</summary>
        public unsafe string GetSqlClassName(string ecClassName)
        {
            ECClassMetaData* classMeta = FindClass(ecClassName);
            if (classMeta == null)
                return ecClassName;
            return "[" + new string(NativeECSqlMetaDataProvider.GetSchemaName(classMeta)) + "].[" + ecClassName + "]";
        }

        private unsafe ECClassMetaData* FindClass(string ecClassName)
        {
            fixed (char* name = ecClassName)
            {
                return NativeECSqlMetaDataProvider.FindClass(this.SqlAccessor, name);
            }
        }
    }
}
