using System;
using System.Runtime.Serialization;
using Bentley.Geometry;

namespace Bentley.Civil.MX.ModelFile
{
    /// <summary>
    /// A string's record in the model file: creating it, opening it, its points and its
    /// serialized form.
    /// </summary>
    public partial class MXString
    {
        private MXModel _model;

        /// <summary>
        /// The model that holds the string (null for a string in no model).
        /// </summary>
        public MXModel Model
        {
            get { return _model; }
            internal set { _model = value; }
        }

        /// <summary>
        /// A new string of this kind, not yet in a model.
        /// </summary>
        public unsafe MXString()
        {
            _stringTableRecord = CreateNew();
        }

        internal unsafe MXString(StringTableRecord* stringTableRecord)
        {
            _stringTableRecord = stringTableRecord;
        }

        /// <summary>
        /// Opens the string's record in the file; opens nest, and the last close closes it.
        /// </summary>
        internal unsafe void OpenString(ModelObject.OpenStatus status)
        {
            if (_CloseCount++ == 0)
                _stringTableRecord->Open(status == ModelObject.OpenStatus.OpenForWrite);
        }

        internal unsafe void CloseString()
        {
            if (_CloseCount > 0 && --_CloseCount == 0)
                _stringTableRecord->Close();
        }

        /// <summary>
        /// Names the string (a string label of four characters).
        /// </summary>
        protected unsafe void SetStringName(string name)
        {
            OnStringRenaming(name);
            OpenString(ModelObject.OpenStatus.OpenForWrite);
            _stringTableRecord->SetName(name);
            CloseString();
        }

        /// <summary>
        /// The point at the index, of the string's own point kind.
        /// </summary>
        public unsafe StringPoint GetPoint(int index)
        {
            double x = 0, y = 0, z = 0;
            int disco = 0;
            OpenString(ModelObject.OpenStatus.OpenForRead);
            _stringTableRecord->GetPoint(index, &x, &y, &z, &disco);
            CloseString();
            StringPoint point = (StringPoint)Activator.CreateInstance(getArray(0).GetType().GetElementType(), true);
            point.X = x;
            point.Y = y;
            point.Z = z;
            point.Disco = (DiscoType)disco;
            return point;
        }

        public unsafe void SetPoint(int index, StringPoint value)
        {
            OpenString(ModelObject.OpenStatus.OpenForWrite);
            _stringTableRecord->SetPoint(index, value.X, value.Y, value.Z, (int)value.Disco);
            CloseString();
            OnStringModified();
        }

        /// <summary>
        /// All points of the string with the disco of each.
        /// </summary>
        internal void GetDPoint3dAndDiscos(ref DPoint3d[] points, ref DiscoType[] discos)
        {
            int count = NumPoints;
            points = new DPoint3d[count];
            discos = new DiscoType[count];
            for (int i = 0; i < count; i++)
            {
                StringPoint point = GetPoint(i);
                points[i] = new DPoint3d(point.X, point.Y, point.Z);
                discos[i] = point.Disco;
            }
        }

        /// <summary>
        /// Converts the string's coordinates from the file's system to the model's.
        /// </summary>
        internal virtual void ConvertCoordsToModel()
        {
        }

        /// <summary>
        /// The name and points of the string, for serialization.
        /// </summary>
        protected virtual void Serialize(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("StringName", StringName);
            info.AddValue("Points", ToDPoint3dArray());
            info.AddValue("Discos", Array.ConvertAll(GetDiscos(), d => (int)d));
        }

        protected virtual void DoDeserialize(SerializationInfo info, StreamingContext context)
        {
            SetStringName(info.GetString("StringName"));
            DPoint3d[] points = (DPoint3d[])info.GetValue("Points", typeof(DPoint3d[]));
            int[] discos = (int[])info.GetValue("Discos", typeof(int[]));
            for (int i = 0; i < points.Length; i++)
                SetPoint(i, new StringPoint(points[i].X, points[i].Y, points[i].Z, (DiscoType)discos[i]));
        }

        private DiscoType[] GetDiscos()
        {
            DPoint3d[] points = null;
            DiscoType[] discos = null;
            GetDPoint3dAndDiscos(ref points, ref discos);
            return discos;
        }

        private unsafe void Free()
        {
            _stringTableRecord = null;
        }
    }
}
