using System.Reflection;
using System.Runtime.InteropServices;

// The settings folder is named after the company and the product; the version is sent to the server at sign-in.
[assembly: AssemblyTitle("Dalrilin")]
[assembly: AssemblyCompany("Dalrilin")]
[assembly: AssemblyProduct("Dalrilin")]
[assembly: AssemblyCopyright("Dalrilin")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
