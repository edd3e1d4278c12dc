/*
 * Holds the inputs for estimating the combined rotational inertia of a pump and its motor, checks
 * them and computes the estimate. The constructor stores the domain project and the element, and
 * properties read from them later. The element's BrakeHorsepowerAtBEP and RotationalSpeed values
 * are checked by ValidateInput, and CalculatePumpAndMotorInertia reads the same two values.
 * Callers should validate first, because the calculation divides by the rotational speed.
 * GetMessageForErrorCode turns each code returned by validation into localized text. The editor
 * model is built lazily on first access and is shared with the form after that.
 */
using System;

namespace Syrofen.Water.Forms.Application.Components.Curves.PumpDefinitions {

    public class PumpAndMotorInertiaCalculatorFormModel : Framework.Application.SyrofenFormModel {
        #region ErrorCode enum

        /// <summary>
        /// Codes returned by ValidateInput. Success is the first member, so it is also the enum's
        /// default value (0), and the success result array relies on that.
        /// </summary>
        public enum ErrorCode {
            Success,
            BadBrakeHorsepowerAtBEP,
            BadRotationalSpeed,
        }

        #endregion

        #region Fields

        Framework.Application.IDomainProject m_domainProject;
        Support.Components.Curves.PumpDefinitions.PumpAndMotorInertiaCalculatorElement
            m_pumpAndMotorInertiaCalculatorElement;
        /// <summary>
        /// Left null by the constructor and created the first time the
        /// PumpAndMotorInertiaCalculatorSingleElementEditorModel property is read.
        /// </summary>
        EditorModel.Components.Curves.PumpDefinitions.PumpAndMotorInertiaCalculatorSingleElementEditorModel
            m_pumpAndMotorInertiaCalculatorSingleElementEditorModel;

        #endregion

        #region Constructors

        public PumpAndMotorInertiaCalculatorFormModel( Framework.Application.IApplicationModel applicationModel,
            Framework.Application.IDomainProject domainProject,
            Support.Components.Curves.PumpDefinitions.PumpAndMotorInertiaCalculatorElement element )
            : base( "PumpAndMotorInertiaCalculatorFormModel", applicationModel ) {
            m_domainProject = domainProject;
            m_pumpAndMotorInertiaCalculatorElement = element;
        }

        #endregion

        #region Properties

        public override string HelpId {
            get { return string.Empty; }
        }

        public EditorModel.Components.Curves.PumpDefinitions.PumpAndMotorInertiaCalculatorSingleElementEditorModel
            PumpAndMotorInertiaCalculatorSingleElementEditorModel {
            get {
                // This lazy creation reads DomainProject.NumericPresentationManager, so the domain
                // project passed to the constructor must be non-null by the time the property is
                // first used. Later reads return the same instance.
                if ( null == m_pumpAndMotorInertiaCalculatorSingleElementEditorModel ) {
                    m_pumpAndMotorInertiaCalculatorSingleElementEditorModel
                        = new
                            EditorModel.Components.Curves.PumpDefinitions.PumpAndMotorInertiaCalculatorSingleElementEditorModel(
                            PumpAndMotorInertiaCalculatorElement,
                            DomainProject.NumericPresentationManager );
                }

                return m_pumpAndMotorInertiaCalculatorSingleElementEditorModel;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs every check instead of stopping at the first failure, so one call can report
        /// several problems. For example, a horsepower of -5 with a speed of 0 returns false with {
        /// BadBrakeHorsepowerAtBEP, BadRotationalSpeed }, in that order.
        /// </summary>
        public bool ValidateInput( out ErrorCode[] errorCodes ) {
            System.Collections.ArrayList errorCodeArrayList = new System.Collections.ArrayList();

            // Only negative horsepower is rejected. Zero passes and makes the calculated inertia
            // 0.
            if ( PumpAndMotorInertiaCalculatorElement.BrakeHorsepowerAtBEP < 0.0 ) {
                errorCodeArrayList.Add( ErrorCode.BadBrakeHorsepowerAtBEP );
            }

            // Speed must be strictly positive because CalculatePumpAndMotorInertia divides by it
            // and by its cube.
            if ( PumpAndMotorInertiaCalculatorElement.RotationalSpeed <= 0.0 ) {
                errorCodeArrayList.Add( ErrorCode.BadRotationalSpeed );
            }

            if ( 0 == errorCodeArrayList.Count ) {
                // On success the out array is never empty. It has one element that keeps the enum
                // default, which is Success, so a caller that shows a message for each code gets
                // the success text.
                errorCodes = new ErrorCode[1];
                return true;
            }

            errorCodes = (ErrorCode[])errorCodeArrayList.ToArray( typeof( ErrorCode ) );
            return false;
        }

        /// <summary>
        /// Maps each code to a TextManager resource string. Any value outside the declared members
        /// falls through to the generic unknown-error text.
        /// </summary>
        public string GetMessageForErrorCode( ErrorCode errorCode ) {
            switch ( errorCode ) {
                case ErrorCode.BadBrakeHorsepowerAtBEP:
                    return Syrofen.Support.Support.TextManager.Current[ "hiasp.BadBrakeHorsepowerAtBEPErrorMessage" ];
                case ErrorCode.BadRotationalSpeed:
                    return Syrofen.Support.Support.TextManager.Current[ "hiasp.BadRotationalSpeedErrorMessage" ];
                case ErrorCode.Success:
                    return Syrofen.Support.Support.TextManager.Current[ "hiasp.Success" ];
                default:
                    return Syrofen.Support.Support.TextManager.Current[ "hiasp.UnknownErrorMessage" ];
            }
        }

        /// <summary>
        /// Adds a pump term and a motor term, both power laws of horsepower and speed. Example:
        /// horsepower 100 and speed 1000 give 1.5E7 × (1E-7)^0.9556 ≈ 3.07 for the pump, plus 118 ×
        /// 0.1^1.48 ≈ 3.91 for the motor, about 6.98 in total.
        /// </summary>
        public double CalculatePumpAndMotorInertia() {
            double brakeHorsepowerAtBEP = PumpAndMotorInertiaCalculatorElement.BrakeHorsepowerAtBEP;
            double rotationalSpeed = PumpAndMotorInertiaCalculatorElement.RotationalSpeed;
            // The pump term uses horsepower divided by the cube of speed, so it falls sharply as
            // speed rises.
            double pumpInertia = 1.5E7 * Math.Pow( brakeHorsepowerAtBEP / Math.Pow( rotationalSpeed, 3 ), 0.9556 );
            // The motor term uses horsepower divided by the first power of speed.
            double motorInertia = 118 * Math.Pow( brakeHorsepowerAtBEP / rotationalSpeed, 1.48 );
            double result = pumpInertia + motorInertia;
            return result;
        }

        #endregion

        #region Private properties and methods

        Framework.Application.IDomainProject DomainProject {
            get { return m_domainProject; }
        }

        Support.Components.Curves.PumpDefinitions.PumpAndMotorInertiaCalculatorElement
            PumpAndMotorInertiaCalculatorElement {
            get { return m_pumpAndMotorInertiaCalculatorElement; }
        }

        #endregion
    }
}
