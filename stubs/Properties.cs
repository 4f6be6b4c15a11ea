// The host side (the example and the tests) drives the stand-ins through their internal members.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("example")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("tests")]
