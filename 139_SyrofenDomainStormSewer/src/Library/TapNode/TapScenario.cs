/*
 * Lightweight IScenario that carries a scenario ID, an update type and the list of taps to update,
 * so it can be handed to a numerical engine as a modeling element. Only ScenarioID, UpdateType,
 * GetTapsToUpdate and the IModelingElement Id work; every other interface member, getter or
 * setter, throws NotSupportedException. Taps are added as TapData holding an ID and, optionally,
 * an elevation.
 */
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using System;
using System.Collections.Generic;

namespace Syrofen.Domain.StormSewer.Library.TapNode
{
    public class TapScenario : IScenario
    {
        /// <summary>
        /// Members without explicit values take 0 through 3 in declaration order, so
        /// ComputeAllElevations is also the enum's default value.
        /// </summary>
        public enum TapScenarioUpdateType
        {
            ComputeAllElevations,
            ComputeOneElevation,
            ComputeSubsetOfElevations,
            ManuallyUpdateElevations,
            // Kinds the SWMM input builder (107) names.
            ConduitInvert = 10701
        }

        private TapScenarioUpdateType _UpdateType;
        private int _ScenarioID;
        /// <summary>
        /// The list starts empty under both constructors and accepts the same tap ID more than
        /// once.
        /// </summary>
        private List<ITapNodeData> _TapsToUpdate = new List<ITapNodeData>();

        /// <summary>
        /// Omitting the update type gives ComputeAllElevations.
        /// </summary>
        public TapScenario(int scenarioID, TapScenarioUpdateType updateType = TapScenarioUpdateType.ComputeAllElevations)
            
        {
            _UpdateType = updateType;
            _ScenarioID = scenarioID;
        }


        /// <summary>
        /// Fixes the update type to ComputeOneElevation and queues the single tap without an
        /// elevation.
        /// </summary>
        public TapScenario(int scenarioID, int tapID)
        {
            _UpdateType = TapScenarioUpdateType.ComputeOneElevation;
            _ScenarioID = scenarioID;
            AddTapToUpdate(tapID);
        }

        public void AddTapToUpdate(int tapID)
        {
            // The new TapData's Elevation stays 0 and its other fields keep their defaults.
            _TapsToUpdate.Add(new TapData(tapID));
        }

        public void AddTapToUpdate(int tapID, double elevation)
        {
            // Carries a supplied elevation, such as the loader-computed one that
            // TapConnectionElevationUpdater passes through its runner.
            _TapsToUpdate.Add(new TapData(tapID, elevation));
        }


        public int ScenarioID
        {
            get
            {
                return _ScenarioID;
            }
        }

        public List<ITapNodeData> GetTapsToUpdate()
        {
            // The live list is returned, not a copy, so changes made by the caller show up in this
            // scenario.
            return _TapsToUpdate;
        }


        public TapScenarioUpdateType UpdateType
        {
            get
            {
                return _UpdateType;
            }
        }




        #region IScenario Members

        /// <summary>
        /// The explicit IScenario members below are reachable only through the interface, and all
        /// of them throw NotSupportedException. Nothing that reads this object as an IScenario can
        /// use alternatives, calculation options, time steps, engine names or results.
        /// </summary>
        int IScenario.ActiveTimeIncrement
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        int IScenario.ActiveTimeStep
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        void IScenario.AlternativeID(string alternativeTypeName, int alternativeID)
        {
            throw new NotSupportedException();
        }

        void IScenario.AlternativeID(int alternativeTypeID, int alternativeID)
        {
            throw new NotSupportedException();
        }

        int IScenario.AlternativeID(string alternativeTypeName)
        {
            throw new NotSupportedException();
        }

        int IScenario.AlternativeID(int alternativeTypeID)
        {
            throw new NotSupportedException();
        }

        void IScenario.CalculationOptionsID(string numericalEngineTypeName, int calculationOptionsID)
        {
            throw new NotSupportedException();
        }

        int IScenario.CalculationOptionsID(string numericalEngineTypeName)
        {
            throw new NotSupportedException();
        }

        string IScenario.GetActiveNumericalEngineTypeName(string resultRecordTypeName)
        {
            throw new NotSupportedException();
        }

        bool IScenario.IsAlternativeLocal(int alternativeTypeID)
        {
            throw new NotSupportedException();
        }

        bool IScenario.IsCalculationOptionsLocal(string numericalEngineTypeName)
        {
            throw new NotSupportedException();
        }

        void IScenario.MakeAlternativeInherited(int alternativeTypeID)
        {
            throw new NotSupportedException();
        }

        void IScenario.MakeAlternativeLocal(int alternativeTypeID)
        {
            throw new NotSupportedException();
        }

        void IScenario.MakeCalculationOptionsInherited(string numericalEngineTypeName)
        {
            throw new NotSupportedException();
        }

        void IScenario.MakeCalculationOptionsLocal(string numericalEngineTypeName)
        {
            throw new NotSupportedException();
        }

        IResultManager IScenario.ResultManager(string numericalEngineTypeName)
        {
            throw new NotSupportedException();
        }

        void IScenario.SetActiveNumericalEngineTypeName(string numericalEngineTypeName)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region ITreeElement Members

        /// <summary>
        /// Tree position is likewise unavailable: both Children and ParentID throw.
        /// </summary>
        ModelingElementCollection ITreeElement.Children()
        {
            throw new NotSupportedException();
        }

        int ITreeElement.ParentID
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region IModelingElement Members

        /// <summary>
        /// The one working modeling-element member, returning the same value as ScenarioID.
        /// </summary>
        int IModelingElement.Id
        {
            get { return _ScenarioID; }
        }

        /// <summary>
        /// Manager, element type, notes and supported fields all throw.
        /// </summary>
        IModelingElementManager IModelingElement.Manager
        {
            get { throw new NotSupportedException(); }
        }

        ModelingElementType IModelingElement.ModelingElementType
        {
            get { throw new NotSupportedException(); }
        }

        string IModelingElement.Notes
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        Syrofen.Support.Support.FieldCollection IModelingElement.SupportedFields()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IEditLabeled Members

        /// <summary>
        /// Both label interfaces throw on read, and the editable one throws on write too.
        /// </summary>
        string Syrofen.Support.Support.IEditLabeled.Label
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region ILabeled Members

        string Syrofen.Support.Support.ILabeled.Label
        {
            get { throw new NotSupportedException(); }
        }

        #endregion
    }
}
