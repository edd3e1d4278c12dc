/*
 * Converts schema elements from one shape to another by running an ordered list of field maps that
 * a derived class registers. A derived mapper fills that list in InitializeFieldMaps through
 * AddFieldMap, AddConditionalFieldMap and AddSetter, and supplies blank targets through
 * GetNewTarget. Map builds and caches one target per source label, while Populate runs the same
 * maps into a target the caller already holds. Every map reads the shared _Source and _Target
 * fields through MapField, so both must point at the current pair before the list runs.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.FenleLix.Domain {
    public abstract class Mapper {
        /// <summary>
        /// The pair the field maps currently read from and write to, set by Map or Populate just
        /// before the list runs.
        /// </summary>
        private ISchemaElement _Source;
        private ISchemaElement _Target;

        /// <summary>
        /// Converted targets keyed by source label, so each label is converted once and later
        /// lookups return the same object.
        /// </summary>
        private Dictionary<string, ISchemaElement> _ElementMap = new Dictionary<string, ISchemaElement>();

        protected abstract void InitializeFieldMaps();
        protected abstract ISchemaElement GetNewTarget();
        List<FieldMap> _FieldMaps = new List<FieldMap>();

        /// <summary>
        /// InitializeFieldMaps runs from this base constructor before any derived constructor body,
        /// so it can rely on derived field initializers but not on values a derived constructor
        /// assigns.
        /// </summary>
        public Mapper() {
            InitializeFieldMaps();
        }

        public virtual IEnumerable<ISchemaElement> GetConvertedElements() {
            return _ElementMap.Values;
        }

        

        abstract class FieldMap {
            public abstract void MapValue(ISchemaElement source, ISchemaElement target);
        }
        class FieldSetterMap : FieldMap {
            string _TargetFieldName;
            object _Value;
            public FieldSetterMap(string targetField, object value) {
                _TargetFieldName = targetField;
                _Value = value;
            }
            public override void MapValue(ISchemaElement source, ISchemaElement target) {
                target.SetElementValue(_TargetFieldName, _Value);
            }
        }

        class ActionFieldMap : FieldMap {
            Action<ISchemaElement, ISchemaElement> _ConversionAction;
            public ActionFieldMap(Action<ISchemaElement, ISchemaElement> dataConverter) {
                _ConversionAction = dataConverter;
            }

            public override void MapValue(ISchemaElement source, ISchemaElement target) {
                _ConversionAction.Invoke(source, target);

            }
        }
        class SimpleFieldMap : FieldMap {
            private string SourceField { get; set; }
            private string TargetField { get; set; }
            private Func<object, object> _ValueConverter;
            private Func<ISchemaElement, bool> _ShouldSetCondition;

            /// <summary>
            /// Both delegates are optional: without a condition the value is always copied, and
            /// without a converter it is copied unchanged.
            /// </summary>
            public SimpleFieldMap(string sourceField, string targetField, Func<ISchemaElement, bool> condition = null, Func<object,object> valueConverter = null) {
                _ValueConverter = valueConverter;
                _ShouldSetCondition = condition;
                SourceField = sourceField;
                TargetField = targetField;
            }
            public override void MapValue(ISchemaElement source, ISchemaElement target) {
                if (ShouldSet(source)) {
                    target.SetElementValue(TargetField, ConvertVal(source.GetValue(SourceField)));
                }
                
            }

            private bool ShouldSet(ISchemaElement source) {
                if (_ShouldSetCondition == null) return true;
                return _ShouldSetCondition.Invoke(source);
            }

            private object ConvertVal(object val) {
                if (_ValueConverter == null) {
                    return val;
                }
                else return _ValueConverter.Invoke(val);
            }
        }
        protected virtual void MapLabel(ISchemaElement source, ISchemaElement target) {
            target.Label = source.Label; 
        }

        protected void AddConditionalFieldMap(string sourceField, string targetField, Func<ISchemaElement, bool> condition,Func<object, object> valueConverter = null) {
            _FieldMaps.Add(new SimpleFieldMap(sourceField, targetField, condition, valueConverter));
        }
        protected void AddFieldMap(string sourceField, string targetField, Func<object, object> valueConverter = null) {
            _FieldMaps.Add(new SimpleFieldMap(sourceField, targetField, null,valueConverter));
        }

        protected void AddFieldMap(Action<ISchemaElement, ISchemaElement> dataConverter ){
            
            _FieldMaps.Add(new ActionFieldMap(dataConverter));
        }

        protected void AddSetter(string targetFieldName, object value) {
            _FieldMaps.Add(new FieldSetterMap(targetFieldName, value));
        }

        public virtual void Populate(ISchemaElement source, ISchemaElement target) {
            _Source = source;
            _Target = target;
            // Maps run in registration order, so a later map writing the same target field
            // overwrites an earlier one; unlike Map, nothing is cached and the previous pair is
            // not restored.
            _FieldMaps.ForEach(item => {
                MapField(item);
            });
        }

        public virtual ISchemaElement Map(ISchemaElement source) {
            // A repeated label returns the first target built for it even if the new source
            // differs, and a null label makes the dictionary throw.
            if (!_ElementMap.ContainsKey(source.Label)) {
                // The current pair is saved and restored so a field map that calls Map for another
                // element leaves the outer conversion's pair intact.
                ISchemaElement previousSource = _Source;
                ISchemaElement previousTarget = _Target;
                _Source = source;
                _Target = GetNewTarget();
                ISchemaElement target = _Target;
                // The target is cached before its fields are mapped, so a nested Map call for the
                // same label gets this partly filled target instead of recursing again.
                _ElementMap.Add(source.Label, _Target);
                _FieldMaps.ForEach(item => {
                    MapField(item);
                });
                _Source = previousSource;
                _Target = previousTarget;
                return target;
            }
            else
                return _ElementMap[source.Label];
        }

        private void MapField(FieldMap map) {
            map.MapValue(_Source, _Target);
        }

    }
}
