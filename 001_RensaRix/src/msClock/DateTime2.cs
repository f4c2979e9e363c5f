/*
 * Supplies a DateTime whose millisecond part comes from Environment.TickCount, aligned to the
 * moment the system clock's second changes. The static constructor measures that phase, and
 * Calibrate refines it by averaging over several second changes.
 */
using System;

namespace msClock
{
    public static class DateTime2
    {
        private static int m_offset;

        static DateTime2()
        {
            // calibrate the time-offset
            var second = DateTime.Now.Second;
            int now;
            // Busy-waits until the second ticks over, so the tick count's millisecond phase at
            // that instant becomes the offset.
            do
            {
                now = DateTime.Now.Second;
            } while (second == now);
            m_offset = Environment.TickCount % 1000;
        }
        public static DateTime Now
        {
            get 
            {
                // milliseconds since OS start
                var ms = ((Environment.TickCount % 1000) + 1000) % 1000;
                var offset = ((m_offset % 1000) + 1000) % 1000;
                // Both values are folded into 0..999 because TickCount can be negative, so ms2 is
                // (ms - offset) mod 1000; for example, ms 100 and offset 300 give 800.
                var ms2 = (ms >= offset) ? ms - offset : 1000 - (offset - ms);

                var now = DateTime.Now;
                return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, ms2);
            }
        }

        public static void Calibrate(int seconds)
        {
            var second = Now.Second;
            var totalOffset = 0;
            var cnt = seconds;
            while (cnt > 0)
            {
                var now = Now;
                var now2 = now.Second;
                if (second != now2)
                {
                    cnt--;
                    // Milliseconds read just after a second change should be near 0; readings
                    // above 500 count as negative, so 990 adds -10.
                    totalOffset += (now.Millisecond > 500) ? (now.Millisecond - 1000) : now.Millisecond;
                    second = now.Second;
                }
            }

            // The mean error is rounded away from zero before it is added.
            if (totalOffset < 0)
            {
                m_offset += (int)Math.Floor(((float)totalOffset) / seconds);
            }
            else
            {
                m_offset += (int)Math.Ceiling(((float)totalOffset) / seconds);
            }
        }
    }
}
