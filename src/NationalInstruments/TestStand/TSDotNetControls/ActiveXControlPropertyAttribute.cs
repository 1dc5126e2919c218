using System;

namespace NationalInstruments.TestStand.TSDotNetControls
{
	/// <summary>
	/// Marks a property whose designer-serialized value is applied to the ActiveX control on deserialization.
	/// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class ActiveXControlPropertyAttribute : System.Attribute
    {
        public ActiveXControlPropertyAttribute()
        {
        }
    }
}
