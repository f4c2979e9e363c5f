using System;

namespace com.evrerio.trax.shared.shape
{
	/// <summary>
	/// Axis-aligned box; X is the latitude and Y the longitude for WGS84.
	/// </summary>
	public interface IRectangle
	{
		double Xmin{get;set;}
		
		double Xmax{get;set;}
		
		double Ymin{get;set;}
		
		double Ymax{get;set;}
	}
}
