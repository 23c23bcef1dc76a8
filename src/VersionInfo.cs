using System.Reflection;
using System.Runtime.CompilerServices;

[assembly : AssemblyTitle("RSSRpader")] 
[assembly : AssemblyDescription("RSSRpader")] 
[assembly : AssemblyConfiguration("")] 
[assembly : AssemblyCompany("Sample Author")] 
[assembly : AssemblyProduct("RSSRpader")] 
[assembly : AssemblyCopyright("Copyright(C)2005-2006 Sample Author")] 
[assembly : AssemblyTrademark("")] 
[assembly : AssemblyCulture("")]
[assembly : AssemblyVersion("1.0.*")]
