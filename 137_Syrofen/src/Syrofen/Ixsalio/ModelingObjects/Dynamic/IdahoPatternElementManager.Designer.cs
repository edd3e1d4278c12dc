using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    public class IdahoPatternElementManager : SupportElementManagerBase
    {
        public IdahoPatternElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, supportElementManagerDataBroker)
        {
            AssignFields();
        }


        private IEditField idahopattern_aprilmultiplierfield;
        private IEditField idahopattern_augustmultiplierfield;
        private IEditField idahopattern_decembermultiplierfield;
        private IEditField idahopattern_feburarymultiplierfield;
        private IEditField idahopattern_fridaymultiplierfield;
        private IEditField idahopattern_januarymultiplierfield;
        private IEditField idahopattern_julymultiplierfield;
        private IEditField idahopattern_junemultiplierfield;
        private IEditField idahopattern_marchmultiplierfield;
        private IEditField idahopattern_maymultiplierfield;
        private IEditField idahopattern_mondaymultiplierfield;
        private IEditField idahopattern_novembermultiplierfield;
        private IEditField idahopattern_octobermultiplierfield;
        private IEditField idahopattern_patternstartinggateopeningfield;
        private IEditField idahopattern_patternstartingmultiplierfield;
        private IEditField idahopattern_patternstartingrelativeclosurefield;
        private IEditField idahopattern_patternstarttimefield;
        private IEditField idahopattern_saturdaymultiplierfield;
        private IEditField idahopattern_septembermultiplierfield;
        private IEditField idahopattern_sundaymultiplierfield;
        private IEditField idahopattern_thursdaymultiplierfield;
        private IEditField idahopattern_tuesdaymultiplierfield;
        private IEditField idahopattern_wednesdaymultiplierfield;
        private IEditField patterncategoryfield;
        private IField patterncurvecountfield;
        private IEditField patterncurvefield;
        private IEditField patternformatfield;
        private IField transientpumpcurvecountfield;
        private IEditField transientpumpcurvefield;
        private IField transientturbinecurvecountfield;
        private IEditField transientturbinecurvefield;
        private IField transientvalvecurvecountfield;
        private IEditField transientvalvecurvefield;
        private IField valverelativeclosurecurvecountfield;
        private IEditField valverelativeclosurecurvefield;
        public IDictionary IdahoPattern_AprilMultipliers()
        {
            return IdahoPattern_AprilMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_AugustMultipliers()
        {
            return IdahoPattern_AugustMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_DecemberMultipliers()
        {
            return IdahoPattern_DecemberMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_FeburaryMultipliers()
        {
            return IdahoPattern_FeburaryMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_FridayMultipliers()
        {
            return IdahoPattern_FridayMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_JanuaryMultipliers()
        {
            return IdahoPattern_JanuaryMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_JulyMultipliers()
        {
            return IdahoPattern_JulyMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_JuneMultipliers()
        {
            return IdahoPattern_JuneMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_MarchMultipliers()
        {
            return IdahoPattern_MarchMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_MayMultipliers()
        {
            return IdahoPattern_MayMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_MondayMultipliers()
        {
            return IdahoPattern_MondayMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_NovemberMultipliers()
        {
            return IdahoPattern_NovemberMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_OctoberMultipliers()
        {
            return IdahoPattern_OctoberMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_PatternStartingGateOpenings()
        {
            return IdahoPattern_PatternStartingGateOpeningField.GetValues();
        }
        public IDictionary IdahoPattern_PatternStartingMultipliers()
        {
            return IdahoPattern_PatternStartingMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_PatternStartingRelativeClosures()
        {
            return IdahoPattern_PatternStartingRelativeClosureField.GetValues();
        }
        public IDictionary IdahoPattern_PatternStartTimes()
        {
            return IdahoPattern_PatternStartTimeField.GetValues();
        }
        public IDictionary IdahoPattern_SaturdayMultipliers()
        {
            return IdahoPattern_SaturdayMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_SeptemberMultipliers()
        {
            return IdahoPattern_SeptemberMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_SundayMultipliers()
        {
            return IdahoPattern_SundayMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_ThursdayMultipliers()
        {
            return IdahoPattern_ThursdayMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_TuesdayMultipliers()
        {
            return IdahoPattern_TuesdayMultiplierField.GetValues();
        }
        public IDictionary IdahoPattern_WednesdayMultipliers()
        {
            return IdahoPattern_WednesdayMultiplierField.GetValues();
        }
        public IDictionary PatternCategorys()
        {
            return PatternCategoryField.GetValues();
        }
        public IDictionary PatternCurveCounts()
        {
            return PatternCurveCountField.GetValues();
        }
        public IDictionary PatternFormats()
        {
            return PatternFormatField.GetValues();
        }
        public IDictionary TransientPumpCurveCounts()
        {
            return TransientPumpCurveCountField.GetValues();
        }
        public IDictionary TransientTurbineCurveCounts()
        {
            return TransientTurbineCurveCountField.GetValues();
        }
        public IDictionary TransientValveCurveCounts()
        {
            return TransientValveCurveCountField.GetValues();
        }
        public IDictionary ValveRelativeClosureCurveCounts()
        {
            return ValveRelativeClosureCurveCountField.GetValues();
        }
        public IEditField IdahoPattern_AprilMultiplierField
        {
            get 
            { 
                if(idahopattern_aprilmultiplierfield == null)
                {
                    idahopattern_aprilmultiplierfield = (IEditField)SupportElementField("IdahoPattern_AprilMultiplier");
                }
                return idahopattern_aprilmultiplierfield;
            }
            set 
            { 
                idahopattern_aprilmultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_AugustMultiplierField
        {
            get 
            { 
                if(idahopattern_augustmultiplierfield == null)
                {
                    idahopattern_augustmultiplierfield = (IEditField)SupportElementField("IdahoPattern_AugustMultiplier");
                }
                return idahopattern_augustmultiplierfield;
            }
            set 
            { 
                idahopattern_augustmultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_DecemberMultiplierField
        {
            get 
            { 
                if(idahopattern_decembermultiplierfield == null)
                {
                    idahopattern_decembermultiplierfield = (IEditField)SupportElementField("IdahoPattern_DecemberMultiplier");
                }
                return idahopattern_decembermultiplierfield;
            }
            set 
            { 
                idahopattern_decembermultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_FeburaryMultiplierField
        {
            get 
            { 
                if(idahopattern_feburarymultiplierfield == null)
                {
                    idahopattern_feburarymultiplierfield = (IEditField)SupportElementField("IdahoPattern_FeburaryMultiplier");
                }
                return idahopattern_feburarymultiplierfield;
            }
            set 
            { 
                idahopattern_feburarymultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_FridayMultiplierField
        {
            get 
            { 
                if(idahopattern_fridaymultiplierfield == null)
                {
                    idahopattern_fridaymultiplierfield = (IEditField)SupportElementField("IdahoPattern_FridayMultiplier");
                }
                return idahopattern_fridaymultiplierfield;
            }
            set 
            { 
                idahopattern_fridaymultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_JanuaryMultiplierField
        {
            get 
            { 
                if(idahopattern_januarymultiplierfield == null)
                {
                    idahopattern_januarymultiplierfield = (IEditField)SupportElementField("IdahoPattern_JanuaryMultiplier");
                }
                return idahopattern_januarymultiplierfield;
            }
            set 
            { 
                idahopattern_januarymultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_JulyMultiplierField
        {
            get 
            { 
                if(idahopattern_julymultiplierfield == null)
                {
                    idahopattern_julymultiplierfield = (IEditField)SupportElementField("IdahoPattern_JulyMultiplier");
                }
                return idahopattern_julymultiplierfield;
            }
            set 
            { 
                idahopattern_julymultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_JuneMultiplierField
        {
            get 
            { 
                if(idahopattern_junemultiplierfield == null)
                {
                    idahopattern_junemultiplierfield = (IEditField)SupportElementField("IdahoPattern_JuneMultiplier");
                }
                return idahopattern_junemultiplierfield;
            }
            set 
            { 
                idahopattern_junemultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_MarchMultiplierField
        {
            get 
            { 
                if(idahopattern_marchmultiplierfield == null)
                {
                    idahopattern_marchmultiplierfield = (IEditField)SupportElementField("IdahoPattern_MarchMultiplier");
                }
                return idahopattern_marchmultiplierfield;
            }
            set 
            { 
                idahopattern_marchmultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_MayMultiplierField
        {
            get 
            { 
                if(idahopattern_maymultiplierfield == null)
                {
                    idahopattern_maymultiplierfield = (IEditField)SupportElementField("IdahoPattern_MayMultiplier");
                }
                return idahopattern_maymultiplierfield;
            }
            set 
            { 
                idahopattern_maymultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_MondayMultiplierField
        {
            get 
            { 
                if(idahopattern_mondaymultiplierfield == null)
                {
                    idahopattern_mondaymultiplierfield = (IEditField)SupportElementField("IdahoPattern_MondayMultiplier");
                }
                return idahopattern_mondaymultiplierfield;
            }
            set 
            { 
                idahopattern_mondaymultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_NovemberMultiplierField
        {
            get 
            { 
                if(idahopattern_novembermultiplierfield == null)
                {
                    idahopattern_novembermultiplierfield = (IEditField)SupportElementField("IdahoPattern_NovemberMultiplier");
                }
                return idahopattern_novembermultiplierfield;
            }
            set 
            { 
                idahopattern_novembermultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_OctoberMultiplierField
        {
            get 
            { 
                if(idahopattern_octobermultiplierfield == null)
                {
                    idahopattern_octobermultiplierfield = (IEditField)SupportElementField("IdahoPattern_OctoberMultiplier");
                }
                return idahopattern_octobermultiplierfield;
            }
            set 
            { 
                idahopattern_octobermultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_PatternStartingGateOpeningField
        {
            get 
            { 
                if(idahopattern_patternstartinggateopeningfield == null)
                {
                    idahopattern_patternstartinggateopeningfield = (IEditField)SupportElementField("IdahoPattern_PatternStartingGateOpening");
                }
                return idahopattern_patternstartinggateopeningfield;
            }
            set 
            { 
                idahopattern_patternstartinggateopeningfield = value;
            }
        }
        public IEditField IdahoPattern_PatternStartingMultiplierField
        {
            get 
            { 
                if(idahopattern_patternstartingmultiplierfield == null)
                {
                    idahopattern_patternstartingmultiplierfield = (IEditField)SupportElementField("IdahoPattern_PatternStartingMultiplier");
                }
                return idahopattern_patternstartingmultiplierfield;
            }
            set 
            { 
                idahopattern_patternstartingmultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_PatternStartingRelativeClosureField
        {
            get 
            { 
                if(idahopattern_patternstartingrelativeclosurefield == null)
                {
                    idahopattern_patternstartingrelativeclosurefield = (IEditField)SupportElementField("IdahoPattern_PatternStartingRelativeClosure");
                }
                return idahopattern_patternstartingrelativeclosurefield;
            }
            set 
            { 
                idahopattern_patternstartingrelativeclosurefield = value;
            }
        }
        public IEditField IdahoPattern_PatternStartTimeField
        {
            get 
            { 
                if(idahopattern_patternstarttimefield == null)
                {
                    idahopattern_patternstarttimefield = (IEditField)SupportElementField("IdahoPattern_PatternStartTime");
                }
                return idahopattern_patternstarttimefield;
            }
            set 
            { 
                idahopattern_patternstarttimefield = value;
            }
        }
        public IEditField IdahoPattern_SaturdayMultiplierField
        {
            get 
            { 
                if(idahopattern_saturdaymultiplierfield == null)
                {
                    idahopattern_saturdaymultiplierfield = (IEditField)SupportElementField("IdahoPattern_SaturdayMultiplier");
                }
                return idahopattern_saturdaymultiplierfield;
            }
            set 
            { 
                idahopattern_saturdaymultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_SeptemberMultiplierField
        {
            get 
            { 
                if(idahopattern_septembermultiplierfield == null)
                {
                    idahopattern_septembermultiplierfield = (IEditField)SupportElementField("IdahoPattern_SeptemberMultiplier");
                }
                return idahopattern_septembermultiplierfield;
            }
            set 
            { 
                idahopattern_septembermultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_SundayMultiplierField
        {
            get 
            { 
                if(idahopattern_sundaymultiplierfield == null)
                {
                    idahopattern_sundaymultiplierfield = (IEditField)SupportElementField("IdahoPattern_SundayMultiplier");
                }
                return idahopattern_sundaymultiplierfield;
            }
            set 
            { 
                idahopattern_sundaymultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_ThursdayMultiplierField
        {
            get 
            { 
                if(idahopattern_thursdaymultiplierfield == null)
                {
                    idahopattern_thursdaymultiplierfield = (IEditField)SupportElementField("IdahoPattern_ThursdayMultiplier");
                }
                return idahopattern_thursdaymultiplierfield;
            }
            set 
            { 
                idahopattern_thursdaymultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_TuesdayMultiplierField
        {
            get 
            { 
                if(idahopattern_tuesdaymultiplierfield == null)
                {
                    idahopattern_tuesdaymultiplierfield = (IEditField)SupportElementField("IdahoPattern_TuesdayMultiplier");
                }
                return idahopattern_tuesdaymultiplierfield;
            }
            set 
            { 
                idahopattern_tuesdaymultiplierfield = value;
            }
        }
        public IEditField IdahoPattern_WednesdayMultiplierField
        {
            get 
            { 
                if(idahopattern_wednesdaymultiplierfield == null)
                {
                    idahopattern_wednesdaymultiplierfield = (IEditField)SupportElementField("IdahoPattern_WednesdayMultiplier");
                }
                return idahopattern_wednesdaymultiplierfield;
            }
            set 
            { 
                idahopattern_wednesdaymultiplierfield = value;
            }
        }
        public IEditField PatternCategoryField
        {
            get 
            { 
                if(patterncategoryfield == null)
                {
                    patterncategoryfield = (IEditField)SupportElementField("PatternCategory");
                }
                return patterncategoryfield;
            }
            set 
            { 
                patterncategoryfield = value;
            }
        }
        public IField PatternCurveCountField
        {
            get 
            { 
                if(patterncurvecountfield == null)
                {
                    patterncurvecountfield = SupportElementField("PatternCurveCount");
                }
                return patterncurvecountfield;
            }
        }
        public IEditField PatternCurveField
        {
            get 
            { 
                if(patterncurvefield == null)
                {
                    patterncurvefield = (IEditField)SupportElementField("PatternCurve");
                }
                return patterncurvefield;
            }
            set 
            { 
                patterncurvefield = value;
            }
        }
        public IEditField PatternFormatField
        {
            get 
            { 
                if(patternformatfield == null)
                {
                    patternformatfield = (IEditField)SupportElementField("PatternFormat");
                }
                return patternformatfield;
            }
            set 
            { 
                patternformatfield = value;
            }
        }
        public IField TransientPumpCurveCountField
        {
            get 
            { 
                if(transientpumpcurvecountfield == null)
                {
                    transientpumpcurvecountfield = SupportElementField("TransientPumpCurveCount");
                }
                return transientpumpcurvecountfield;
            }
        }
        public IEditField TransientPumpCurveField
        {
            get 
            { 
                if(transientpumpcurvefield == null)
                {
                    transientpumpcurvefield = (IEditField)SupportElementField("TransientPumpCurve");
                }
                return transientpumpcurvefield;
            }
            set 
            { 
                transientpumpcurvefield = value;
            }
        }
        public IField TransientTurbineCurveCountField
        {
            get 
            { 
                if(transientturbinecurvecountfield == null)
                {
                    transientturbinecurvecountfield = SupportElementField("TransientTurbineCurveCount");
                }
                return transientturbinecurvecountfield;
            }
        }
        public IEditField TransientTurbineCurveField
        {
            get 
            { 
                if(transientturbinecurvefield == null)
                {
                    transientturbinecurvefield = (IEditField)SupportElementField("TransientTurbineCurve");
                }
                return transientturbinecurvefield;
            }
            set 
            { 
                transientturbinecurvefield = value;
            }
        }
        public IField TransientValveCurveCountField
        {
            get 
            { 
                if(transientvalvecurvecountfield == null)
                {
                    transientvalvecurvecountfield = SupportElementField("TransientValveCurveCount");
                }
                return transientvalvecurvecountfield;
            }
        }
        public IEditField TransientValveCurveField
        {
            get 
            { 
                if(transientvalvecurvefield == null)
                {
                    transientvalvecurvefield = (IEditField)SupportElementField("TransientValveCurve");
                }
                return transientvalvecurvefield;
            }
            set 
            { 
                transientvalvecurvefield = value;
            }
        }
        public IField ValveRelativeClosureCurveCountField
        {
            get 
            { 
                if(valverelativeclosurecurvecountfield == null)
                {
                    valverelativeclosurecurvecountfield = SupportElementField("ValveRelativeClosureCurveCount");
                }
                return valverelativeclosurecurvecountfield;
            }
        }
        public IEditField ValveRelativeClosureCurveField
        {
            get 
            { 
                if(valverelativeclosurecurvefield == null)
                {
                    valverelativeclosurecurvefield = (IEditField)SupportElementField("ValveRelativeClosureCurve");
                }
                return valverelativeclosurecurvefield;
            }
            set 
            { 
                valverelativeclosurecurvefield = value;
            }
        }
        protected override IModelingElement NewModelingElement(int aid)
        {
            return new IdahoPatternElement(aid, this, SupportElementManagerDataBroker);
        }
        private void AssignFields()
        {
        }
    }
}
