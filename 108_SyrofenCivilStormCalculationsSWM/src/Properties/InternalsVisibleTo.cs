using System.Runtime.CompilerServices;

// The part's tests reach its internal gutter spread solvers (GutterResultSolver,
// GutterResultSolverFromDepth), which only its inlet result brokers use.
[assembly: InternalsVisibleTo("108_SyrofenCivilStormCalculationsSWM.Tests")]
