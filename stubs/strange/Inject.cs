// Stand-in for StrangeIoC (not rebuilt): the [Inject] attribute, in the global namespace because src uses it with no strange using.
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
public class InjectAttribute : Attribute { }
