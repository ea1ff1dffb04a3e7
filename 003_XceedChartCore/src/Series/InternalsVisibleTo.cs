using System.Runtime.CompilerServices;

// the tests reach the render passes and palettes, which are internal
[assembly: InternalsVisibleTo( "FlexReport.Tests" )]
