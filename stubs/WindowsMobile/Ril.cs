// Stands in for the phone's radio interface layer (RIL): the cell the phone is registered in, the
// received signal strength and the IMEI. The phone here sits in one fixed GSM cell, set by the
// environment variable WM_CELL as "mcc,mnc,lac,cid[,rss dBm]"; the default is
// "232,1,1100,20511,-70", a Vienna cell of stubs/EvrerioServer/services.txt. WM_CELL=none gives a
// phone with no radio. The IMEI is WM_IMEI, by default 350000000000001. Both are read once.
using System;

namespace StandIns
{
    public static class Ril
    {
        public const string DEFAULT_CELL = "232,1,1100,20511,-70";

        public const string DEFAULT_IMEI = "350000000000001";

        /// <summary>
        /// mcc, mnc, lac, cid, rss; null without a radio.
        /// </summary>
        private static readonly int[] cell = readCell();

        private static readonly string imei = Environment.GetEnvironmentVariable("WM_IMEI") ?? DEFAULT_IMEI;

        /// <summary>
        /// The serving cell; false when the phone is registered in none.
        /// </summary>
        public static bool GetCellTowerInfo(out int mcc, out int mnc, out int lac, out int cid, out int rss)
        {
            bool ok = cell != null;
            mcc = ok ? cell[0] : 0;
            mnc = ok ? cell[1] : 0;
            lac = ok ? cell[2] : 0;
            cid = ok ? cell[3] : 0;
            rss = ok ? cell[4] : 0;
            return ok;
        }

        /// <summary>
        /// The IMEI of the phone.
        /// </summary>
        public static string GetIMEI()
        {
            return imei;
        }

        private static int[] readCell()
        {
            string s = Environment.GetEnvironmentVariable("WM_CELL") ?? DEFAULT_CELL;
            if (s.Trim() == "none")
                return null;
            string[] p = s.Split(',');
            string[] d = DEFAULT_CELL.Split(',');
            int[] c = new int[5];
            for (int i = 0; i < c.Length; i++)
                c[i] = int.Parse((i < p.Length ? p[i] : d[i]).Trim());
            return c;
        }
    }
}
