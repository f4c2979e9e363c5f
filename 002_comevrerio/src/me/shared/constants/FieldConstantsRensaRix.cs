/*
 * Extends the base field type tables with three dashboard keys placed right after the base
 * dashboard range, and exposes a lazily created instance whose tables are sized to include them.
 */
namespace com.evrerio.me.shared.constants
{
	using com.evrerio.trax.shared.fields;
	using FieldConstantProvider = com.evrerio.trax.shared.fields.FieldConstantProvider;
	using FieldConstants = com.evrerio.trax.shared.fields.FieldConstants;

	public class FieldConstantsRensaRix : FieldConstants, com.evrerio.trax.shared.fields.FieldConstantProvider
	{
		//FIELDS: keys 0 upto MAX_FIELD_KEY_BASE
		//please remember that if you add a key here, also increase MAX_FIELD_KEY_BASE
		public static readonly short MAX_FIELD_KEY_RENSARIX = FieldConstants.MAX_FIELD_KEY_BASE;
		
		//META FIELDS
		public static readonly short MAX_META_FIELD_KEY_RENSARIX = FieldConstants.MAX_META_FIELD_KEY_BASE;
		
		//DASHBOARD FIELDS
		//These keys cannot be constant, so they are set in the static constructor.
		public static readonly short DASHBOARD_FIELD_KEY_CLIENT_ACTIVATED;
		public static readonly short DASHBOARD_FIELD_KEY_NEW_VERSION_AVAILABLE;
		public static readonly short DASHBOARD_FIELD_KEY_NEWEST_VERSION_AVAILABLE;
		/// <summary>
		/// The keys follow MAX_DASHBOARD_FIELD_KEY_BASE, so with the base value 6 they are 7, 8 and
		/// 9 and the maximum becomes 9; the maximum is assigned here although it is declared below.
		/// </summary>
		static FieldConstantsRensaRix()
		{
			DASHBOARD_FIELD_KEY_CLIENT_ACTIVATED = (short) (FieldConstants.MAX_DASHBOARD_FIELD_KEY_BASE + 1);
			DASHBOARD_FIELD_KEY_NEW_VERSION_AVAILABLE = (short) (FieldConstants.MAX_DASHBOARD_FIELD_KEY_BASE + 2);
			DASHBOARD_FIELD_KEY_NEWEST_VERSION_AVAILABLE = (short) (FieldConstants.MAX_DASHBOARD_FIELD_KEY_BASE + 3);
			MAX_DASHBOARD_FIELD_KEY_RENSARIX = DASHBOARD_FIELD_KEY_NEWEST_VERSION_AVAILABLE;
		}
		public static readonly short MAX_DASHBOARD_FIELD_KEY_RENSARIX;

		protected internal static FieldConstantsRensaRix instance;
		/// <summary>
		/// Hides the base Instance rather than overriding it, so FieldConstants.Instance still
		/// returns a separate base object whose dashboard table has only 7 entries and lacks these
		/// keys.
		/// </summary>
		public static new com.evrerio.trax.shared.fields.FieldConstants Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new FieldConstantsRensaRix((int) MAX_FIELD_KEY_RENSARIX, (int) MAX_META_FIELD_KEY_RENSARIX, (int) MAX_DASHBOARD_FIELD_KEY_RENSARIX);
				}
				return instance;
			}
		}
		
		protected internal FieldConstantsRensaRix()
		{
		}

		protected internal FieldConstantsRensaRix(int maxKey, int maxMetaKey, int maxDashboardKey)
		{
			initArrays(maxKey, maxMetaKey, maxDashboardKey);
			initFields();
		}

		protected internal override void initFields()
		{
			// Base entries are filled first; the three slots written after it exist only because
			// the constructor sized dashboardTypes with MAX_DASHBOARD_FIELD_KEY_RENSARIX + 1
			// entries.
			base.initFields();
			//maybe inser your FieldConstantsRensaRix fields below...
			dashboardTypes[(int)DASHBOARD_FIELD_KEY_CLIENT_ACTIVATED] = FieldConstants.FIELD_TYPE_BOOLEAN;
			dashboardTypes[(int)DASHBOARD_FIELD_KEY_NEW_VERSION_AVAILABLE] = FieldConstants.FIELD_TYPE_BOOLEAN;
			dashboardTypes[(int)DASHBOARD_FIELD_KEY_NEWEST_VERSION_AVAILABLE] = FieldConstants.FIELD_TYPE_LONG;
			
		}
	}
}
