using System.Runtime.CompilerServices;

// the tests read what a render works out (palettes, axis ticks, data points), which is internal
[assembly: InternalsVisibleTo( "FlexReport.Tests" )]
