using System;
using System.Reflection;
using System.Runtime.CompilerServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.

[assembly: AssemblyTitle("CryptoLicensing")]
[assembly: AssemblyDescription("CrytoLicensing client module for C#.NET and VB.NET")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("LogicNP Software")]
[assembly: AssemblyProduct("CryptoLicensing")]
[assembly: AssemblyCopyright("Copyright © 2005-2014 LogicNP Software")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]		

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion("10.0.0.0")]

namespace A { internal class AssemblyInfoAttribute : Attribute { public AssemblyInfoAttribute(string str) { } } }
