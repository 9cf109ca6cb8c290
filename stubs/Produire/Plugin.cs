// Stand-in for the runtime's host assemblies (utopiatHost, utopiatControl) and its six plug-in
// libraries (Produire.Crypto, .File, .SystemInfo, .Web, .WinControl, .Network). The Makefile builds
// this file once for each, named after it; a plug-in whose namespace the launcher imports is built
// with that name defined, so it holds one type there.
[assembly: System.Reflection.AssemblyVersion("1.0.0.0")]

#if File
namespace Produire.File { public class Plugin {} }
#elif Network
namespace Produire.Network { public class Plugin {} }
#elif Web
namespace Produire.Web { public class Plugin {} }
#elif WinControl
namespace Produire.WinControl { public class Plugin {} }
#endif
