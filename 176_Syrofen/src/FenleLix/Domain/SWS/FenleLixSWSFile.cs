// The SWS file (the FenleLix pipe network file), which the SWS import (FenleLixFileImporter) reads
// and the SWS export (FenleLixDataToFenleLixSWSFileProcessor, FenleLixSWSFileExporter) fills and
// writes. Only the members they use.
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain.StormSewer;
using Syrofen.FenleLix.Domain.SEC;
using Syrofen.StormSewerProduct.Support.File.FenleLix.Data;

namespace Syrofen.FenleLix.Domain.SWS
{
    /// <summary>
    /// The calculation options, the pipe records (each carrying its upstream and downstream manhole)
    /// and the SEC cross-section file that the user-defined sections of the pipes refer to.
    /// </summary>
    public class FenleLixSWSFile : IFenleLixFile
    {
        private readonly List<IPipe> _Pipes = new List<IPipe>();
        private readonly FenleLixCalcOptions _CalcOptions = new FenleLixCalcOptions();

        public void AddPipe(IPipe pipe)
        {
            _Pipes.Add(pipe);
        }

        public void AddPipes(IEnumerable<IPipe> pipes)
        {
            _Pipes.AddRange(pipes);
        }

        public IList<IPipe> Pipes
        {
            get { return _Pipes; }
        }

        public FenleLixCalcOptions CalcOptions
        {
            get { return _CalcOptions; }
        }

        /// <summary>The cross-section file of the user-defined sections; null when there is none.</summary>
        public FenleLixSECFile SECFile { get; set; }

        public bool HasReferencedSECFile
        {
            get { return SECFile != null; }
        }

        /// <summary>
        /// The pipes give their roughness either as a Colebrook-White k (a Darcy-Weisbach friction
        /// factor) or as a Manning's n: the file's pipes are Darcy-Weisbach when any pipe has a k.
        /// </summary>
        public HmFrictionMethodEnum GravityFrictionMethod
        {
            get
            {
                return _Pipes.OfType<FenleLixPipe>().Any(pipe => (double)pipe.GetValueForField(Bentley2.FenleLixPipeFieldType.kRoughnes) > 0)
                    ? HmFrictionMethodEnum.DarcyWeisbach
                    : HmFrictionMethodEnum.Mannings;
            }
        }

        /// <summary>A k roughness is a Colebrook-White one.</summary>
        public DarcyFrictionFactorMethodEnum FrictionFactorMethod
        {
            get { return DarcyFrictionFactorMethodEnum.ColeB; }
        }
    }
}
