using System.Runtime.CompilerServices;

// The generic control test program (TestGenericControl) shows the internal GenericHistogramControl.
[assembly: InternalsVisibleTo("HistogramTestGenericControl")]
