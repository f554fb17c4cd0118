using System;

namespace VELTEVEX.Models
{
	/// <summary>
	/// Marker usable only on fields; it carries no data and does nothing by itself.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class PreloadAttribute : Attribute
	{
		public PreloadAttribute()
		{
		}
	}
}
