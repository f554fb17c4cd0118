using System;

namespace VELTEVEX.Models
{
	/// <summary>
	/// Marker usable only on properties; it carries no data and does nothing by itself.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PreloadAttribute : Attribute
	{
		public PreloadAttribute()
		{
		}
	}
}
