/*
 * Base for processors that map one kind of domain element onto the project's domain data set. It
 * keeps the project, field handles for label, notes, active topology and others, and the
 * Initialized flag that derived classes set. InitializeFields runs
 * InitializeModelingElementFields, which resolves the label and notes modeling-element fields and
 * the active-topology alternative field for the type the derived class reports from
 * DomainElementRefType. GetAlternativeId, SetUnits, SetValue and GetValue are thin helpers over
 * scenarios and fields. GetArcGeometry turns an arc, given as two end points and a signed radius,
 * into points along the circle no more than one length unit of arc apart.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.MX.Support;

namespace Syrofen.MX.Base
{
    public abstract class MXElementProcessor
    {
        private IField m_networkField;
        /// <summary>
        /// Public as well as exposed through FeatureDefinitionField, so derived classes such as
        /// MXAreaProcessor assign it directly.
        /// </summary>
        public IField m_featureDefinitionField;
        private IField m_labelField;
        private IField m_notesField;
        private IField m_activeTopologyField;
        private IField m_libraryField;
        private IField m_libraryDescriptionField;
        private IField m_isMSElementField;
        private IField m_MSElementField;
        /// <summary>
        /// False from the project constructor until a derived InitializeFields sets it.
        /// </summary>
        private bool m_initialized;
        private MXProjectBase m_drainageProject;

        public abstract int DomainElementRefType();

        /// <summary>
        /// Leaves ProjectData null, so DomainDataSet and every lookup fail until ProjectData is
        /// assigned.
        /// </summary>
        public MXElementProcessor() { }

        public MXElementProcessor(MXProjectBase mxProjectBase)
        {
            ProjectData = mxProjectBase;
            Initialized = false;
        }

        public virtual void InitializeFields(bool useUdx)
        {
            InitializeModelingElementFields();
        }

        /// <summary>
        /// Each lookup passes DomainElementRefType(), so the handles are for whatever element type
        /// the derived class reports.
        /// </summary>
        protected virtual void InitializeModelingElementFields()
        {
            m_labelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, DomainElementRefType());
            m_notesField = DomainDataSet.FieldManager.ModelingElementField("Notes", ModelingElementType.DomainElement, DomainElementRefType());
            int paIDRefSet = GetAlternativeId(AlternativeType.HMIActiveTopologyAlternative);
            m_activeTopologyField = DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, DomainElementRefType(), paIDRefSet);
        }

        /// <summary>
        /// Takes the active scenario from the scenario manager and asks it which alternative it
        /// uses for the given type; if that element is not an IScenario the as cast gives null and
        /// the call throws.
        /// </summary>
        public int GetAlternativeId(AlternativeType altType)
        {
            int currentScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            return (DomainDataSet.ScenarioManager.Element(currentScenarioID) as IScenario).AlternativeID((int)altType);
        }

        public virtual void SetUnits(IField field, UnitConversionManager.UnitIndex unitIndex)
        {
            IUnitizedField unitizedField = field as IUnitizedField;
            unitizedField.WorkingUnitIndex = unitIndex;
        }

        /// <summary>
        /// A field that is not an IEditField is skipped without error, so the write is silently
        /// dropped.
        /// </summary>
        public virtual void SetValue(IField field, int id, object value)
        {
            IEditField editField = field as IEditField;
            if (editField != null)
            {
                editField.SetValue(id, value);
            }
        }

        public virtual object GetValue(IField field, int id)
        {
            return field.GetValue(id);
        }
        /// <summary>
        /// A positive radius steps the angle by negative increments and a negative radius by
        /// positive ones; the center is computed with isclockwise true for a negative radius.
        /// Example: radius 10, end points (0,0) and (10,0) give chord 10, included angle
        /// 2·asin(0.5) ≈ 1.047 rad and arc length ≈ 10.47, which Math.Ceiling makes 11, so the step
        /// is ≈ 0.0952 rad and there are 10 interior points, 12 in all. If the chord exceeds the
        /// diameter, Asin gives NaN, both loops are skipped and only the two end points come back.
        /// </summary>
        public GeometryPoint[] GetArcGeometry(double radius, GeometryPoint[] endPoints)//radius is given as a signed value.
        {
            double absRadius = Math.Abs(radius);
            bool isclockwise = false;

            if (radius < 0)
            {
                // Radius is negetive, then clockwise is actually --. 
                //change clockwise from + to --
                isclockwise = true;
            }
            else
            {
                isclockwise = false;
            }
            GeometryPoint arcCenter = MXGeometry.CalculateArcCenter(endPoints[0], endPoints[1], absRadius, isclockwise);
            double arcIncludedAngle = GetIncludedAngle(absRadius, endPoints);
            double arcArclength = absRadius * arcIncludedAngle;
            // Simplifies to included angle / Math.Ceiling(arc length), an angular step covering at
            // most one length unit of arc.
            double arcChord = absRadius * arcIncludedAngle / Math.Ceiling(arcArclength) / absRadius;//the angle between two points on the circle

            if (radius > 0)
            {
                // Radius is positive, then counterclockwise is actually corrected from + to --. 
                //ccw data shows in CA, decleared angle is "-...", and arc is lager as a result of counterclockwise data form 
                arcChord = -arcChord;
            }

            // CalculateAngleOfLine returns degrees, hence the conversion; adding one step puts the
            // first interior point one step past the start point.
            double angle = MathLibrary.DegreesToRadians(MathLibrary.CalculateAngleOfLine(arcCenter, endPoints[0])) + arcChord;

            //calculate the new Xs along with the radius
            int newpointcount = 0;
            // Counts Math.Ceiling(arc length) − 1 interior points, which is 0 when the arc is one
            // unit long or shorter.
            for (int j = 1; j < Math.Ceiling(arcArclength); j++)
            {
                newpointcount++;
            }

            GeometryPoint[] newXs = new GeometryPoint[newpointcount + 2];
            newXs[0] = endPoints[0];
            for (int i = 1; i < Math.Ceiling(arcArclength); i++)
            {
                GeometryPoint pt = Polar(arcCenter, angle, absRadius);
                newXs[i] = pt;
                angle = angle + arcChord;
            }

            // The last slot takes the given end point itself, not a computed one, so the polyline
            // ends exactly on it.
            newXs[newpointcount + 1] = endPoints[1];

            return newXs;
        }

        private GeometryPoint Polar(GeometryPoint frompt, double angle, double dist)
        {
            GeometryPoint pt = new GeometryPoint(dist * Math.Cos(angle), dist * Math.Sin(angle));
            pt = AddPoint(frompt, pt);
            return pt;
        }

        /// <summary>
        /// From chord = 2·R·sin(θ/2): θ = 2·asin(chord / 2R), in radians.
        /// </summary>
        private double GetIncludedAngle(double Radius, GeometryPoint[] endPoints)
        {
            double chdDist = GeometryLibrary.GetDistance(endPoints[0].X, endPoints[0].Y, endPoints[1].X, endPoints[1].Y);
            return 2 * Math.Asin(chdDist / (2.0 * Radius));
        }

        /// <summary>
        /// Returns start minus end, the vector pointing from end to start.
        /// </summary>
        private GeometryPoint GetVector(GeometryPoint start, GeometryPoint end)
        {
            return new GeometryPoint(start.x - end.x, start.y - end.y);
        }

        private GeometryPoint AddPoint(GeometryPoint start, GeometryPoint vec)
        {
            return new GeometryPoint(start.x + vec.x, start.y + vec.y);
        }
        /// <summary>
        /// ArcStartPoint and ArcEndPoint swap the two points for a zero or negative radius: radius
        /// &gt; 0 keeps the given order, otherwise start becomes end.
        /// </summary>
        private GeometryPoint ArcStartPoint(double radius, GeometryPoint StartPoint, GeometryPoint EndPoint)
        {
            if (radius > 0)
            {
                return StartPoint;
            }
            else
            {
                return EndPoint;
            }
        }

        private GeometryPoint ArcEndPoint(double radius, GeometryPoint StartPoint, GeometryPoint EndPoint)
        {
            if (radius > 0)
            {
                return EndPoint;
            }
            else
            {
                return StartPoint;
            }
        }

        public MXProjectBase ProjectData
        {
            get { return m_drainageProject; }
            set
            {
                m_drainageProject = value;
            }
        }

        protected IField FeatureDefinitionField
        {
            get { return m_featureDefinitionField; }
            set { m_featureDefinitionField = value; }
        }

        /// <summary>
        /// Read through ProjectData on each access, so it follows whichever project is assigned.
        /// </summary>
        protected IDomainDataSet DomainDataSet
        {
            get
            {
                return ProjectData.DomainDataSet;
            }
        }

        protected IField NetworkField
        {
            get { return m_networkField; }
            set { m_networkField = value; }
        }

        protected IField LabelField
        {
            get { return m_labelField; }
            set { m_labelField = value; }
        }

        protected IField NotesField
        {
            get { return m_notesField; }
            set { m_notesField = value; }
        }

        protected IField ActiveTopologyField
        {
            get { return m_activeTopologyField; }
            set { m_activeTopologyField = value; }
        }

        protected IField LibraryField
        {
            get { return m_libraryField; }
            set { m_libraryField = value; }
        }

        protected IField LibraryDescriptionField
        {
            get { return m_libraryDescriptionField; }
            set { m_libraryDescriptionField = value; }
        }

        protected IField IsMSElementField
        {
            get { return m_isMSElementField; }
            set { m_isMSElementField = value; }
        }

        protected IField MSElementField
        {
            get { return m_MSElementField; }
            set { m_MSElementField = value; }
        }

        protected bool Initialized
        {
            get { return m_initialized; }
            set { m_initialized=value;}
        }
    }
}
