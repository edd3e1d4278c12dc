/*
 * Applies the linear formula (value + pre) × factor + post, whose three parameters can be written
 * by a delegate that runs on the first TransformValue call; the defaults make it the identity. For
 * example, pre 2, factor 3 and post 1 turn 4 into 19.
 */
namespace Syrofen.SCADA.Domain.Application.Import
    {
    public class TargetTransform
        {
        public delegate void InitializeTransformDelegate();

        public TargetTransform(InitializeTransformDelegate initializeTransformDelegate)
            {
            InitializeDelegate = initializeTransformDelegate;
            IsInitialized = false;

            TargetPreAdjustment = 0.0;
            TargetConversionFactor = 1.0;
            TargetPostAdjustemnt = 0.0;
            }

        public double TransformValue(double valueToTransform)
            {
            if (!IsInitialized)
                {
                InitializeTargetTransform();
                }

            return (valueToTransform + TargetPreAdjustment) * TargetConversionFactor + TargetPostAdjustemnt;
            }

        private void InitializeTargetTransform()
            {
            if (InitializeDelegate != null)
                {
                InitializeDelegate();
                }

            IsInitialized = true;
            }

        /// <summary>
        /// Write-only from outside: the setters are public but the getters private, so only
        /// TransformValue reads these values.
        /// </summary>
        public double TargetPreAdjustment { private get; set; }

        public double TargetConversionFactor { private get; set; }

        public double TargetPostAdjustemnt { private get; set; }

        private InitializeTransformDelegate InitializeDelegate { get; set; }

        private bool IsInitialized { get; set; }
        }
    }
