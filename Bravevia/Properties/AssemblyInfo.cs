using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Bravevia")]
[assembly: AssemblyDescription("Keeps records and files encrypted with the key of a Bravevia Security USB key.")]
[assembly: AssemblyCompany("Bravevia")]
[assembly: AssemblyProduct("Bravevia")]
[assembly: AssemblyCopyright("Copyright © Bravevia")]
[assembly: ComVisible(false)]
[assembly: InternalsVisibleTo("Bravevia.Tests")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
