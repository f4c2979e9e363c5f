using System;

namespace com.evrerio.trax.shared.fields
{
	/// <summary>
	/// Tells the type of each field key of channel items, meta channel items and the dashboard.
	/// </summary>
	public interface FieldConstantProvider
	{
		sbyte getType(short key);
		
		sbyte getMetaType(short key);
		
		sbyte getDashboardType(short key);
		
		bool doesKeyFitToType(short key, sbyte type);
	}
}
