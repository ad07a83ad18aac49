// Stand-in for StrangeIoC's global [Inject] attribute (the library is not available here).
using System;

/// <summary>Marks a field, property or constructor that the injector fills from the context's bindings.</summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Constructor, AllowMultiple = false, Inherited = true)]
public class Inject : Attribute
{
}
