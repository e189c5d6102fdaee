/*
 * Turns a raw vertical-speed value read through VFData into three needle angles for vertical speed
 * indicators, and smooths their movement. updateValues stores the raw reading; update marks the
 * gauge loaded and recomputes. A fresh reading therefore needs updateValues before update.
 * updatePositions derives one target angle from a scaled raw value, and two from feet per minute
 * for dials with 4000 and 6000 fpm full scale. easing then moves each public current angle an
 * eighth of the way to its target, so the needles settle only over repeated calls.
 */
using System;

namespace SolvoRio.Models.VellaFen
{
    public class VSI
    {
        #region declarations
        public static bool updated = false;
        /// <summary>
        /// Offset passed to VFData.Read; the raw integer lands in vsiResult.
        /// </summary>
        static int vsiOffset = 712;

        static int vsiResult = 0;
        static float vsiResult2 = 0;
        public static double vsiAgulla = 0;
        static float angleObjectiuVsi = 0;
        public static float angleActualVsi = 0;

        static float angleObjectiuVsi40 = 0;
        public static float angleActualVsi40 = 0;

        static float angleObjectiuVsi60 = 0;
        public static float angleActualVsi60 = 0;

        static float difVsi = 0;

        #endregion

        public static void updateValues()
        {
            VFData.Read(vsiOffset, ref vsiResult);
        }

        public static bool loaded = false;

        public static void update()
        {
            loaded = true;
            updatePositions();
        }

        //IBOSS vs=(F_B x/256)*60*3,28084 

        public static void updatePositions()
        {
            // Scales the raw value to roughly a ±20 range. The branches below map it piecewise
            // onto about ±174 degrees: 5 gives 35.7, 10 gives 80.5, 15 gives 129, and anything
            // above 20 is pinned to 174.
            vsiAgulla = (double)((double)vsiResult * 0.00769);

            // Feet per minute; for example, a raw value of 1300 gives 1300 × 196.85 / 256 ≈ 999.6
            // fpm.
            vsiResult2 = vsiResult * 60f * 3.28084f / 256;

            if (vsiAgulla >= 0d)
            {
                if (vsiAgulla > 0d && vsiAgulla < 5.1)
                {
                    vsiAgulla = vsiAgulla / 0.14d;
                }
                else if (vsiAgulla > 5d && vsiAgulla < 10.1)
                {
                    vsiAgulla = 35 + (vsiAgulla - 5d) / 0.11d;
                }
                else if (vsiAgulla > 10d && vsiAgulla < 15.1)
                {
                    vsiAgulla = 79d + (vsiAgulla - 10d) / 0.1d;
                }
                else if (vsiAgulla > 15d && vsiAgulla < 20.1)
                {
                    vsiAgulla = 129d + (vsiAgulla - 15d) / 0.11d;
                }
                else if (vsiAgulla > 20d)
                {
                    vsiAgulla = 174d;
                }
            }else if (vsiAgulla < 0d)
            {
                if (vsiAgulla < 0d && vsiAgulla > -5d)
                {
                    // The negative side mirrors the positive one with slightly wider steps: -5
                    // gives about -34.5 and -10 gives about -78.5.
                    vsiAgulla = -1 * (vsiAgulla / -0.145d);
                }
                else if (vsiAgulla < -5d && vsiAgulla > -10d)
                {
                    vsiAgulla = -1 * (35 - (vsiAgulla + 5d) / 0.115d);
                }
                else if (vsiAgulla < -10d && vsiAgulla > -15d)
                {
                    vsiAgulla = -1 * (79d - (vsiAgulla + 10d) / 0.1d);
                }
                else if (vsiAgulla < -15d && vsiAgulla > -20d)
                {
                    vsiAgulla = -1 * (129d - (vsiAgulla + 15d) / 0.115d);
                }
                else if (vsiAgulla < -20d)
                {
                    vsiAgulla = -174d;
                }
            }

           

            angleObjectiuVsi = (float)vsiAgulla;

            //De 0 a 500 fpm escala de 0 a 34apr
            if (vsiResult2 >= 0 && vsiResult2 <= 500) {
                angleObjectiuVsi40 = vsiResult2 * 0.07f;
                angleObjectiuVsi60 = vsiResult2 * 0.07f;
            }
           //De 500 a 1000 fpm escala de 35 a 79apr
           else if(vsiResult2 > 500 && vsiResult2 <= 1000)
            {
                // Below 1000 fpm both dials share one scale: 500 fpm gives 35, and 1000 fpm gives
                // 35 + 500 × 0.088 = 79, matching the start of the next band.
                angleObjectiuVsi40 = 35 + (vsiResult2 - 500) * 0.088f;
                angleObjectiuVsi60 = 35 + (vsiResult2 - 500) * 0.088f;
            }
            //De 1000 a 4000 fpm escala de 79 a 174apr
            if (vsiResult2 > 1000 && vsiResult2 <= 4000)
            {
                // The 40 dial reaches 79 + 3000 × 0.031 = 172 at 4000 fpm and the 60 dial reaches
                // 79 + 5000 × 0.0186 = 172 at 6000 fpm. Above those rates each is clamped to 174.
                angleObjectiuVsi40 = 79 + (vsiResult2 - 1000) * 0.031f;
            }
            //De 1000 a 6000 fpm escala de 79 a 174apr
            if (vsiResult2 > 1000 && vsiResult2 <= 6000)
            {
                angleObjectiuVsi60 = 79 + (vsiResult2 - 1000) * 0.0186f;
            }
            //Mes de 4000 mido 174
            if (vsiResult2 > 4000)
            {
                angleObjectiuVsi40 = 174;
            }
            if (vsiResult2 > 6000)
            {
                angleObjectiuVsi60 = 174;
            }
            //De -500 a 0 fpm escala de 0 a -34apr
            if (vsiResult2 < 0 && vsiResult2 >= -500)
            {
                angleObjectiuVsi40 = vsiResult2 * 0.07f;
                angleObjectiuVsi60 = vsiResult2 * 0.07f;
            }
            //De -500 a -1000 fpm escala de -35 a -79apr
            else if (vsiResult2 < -500 && vsiResult2 >= -1000)
            {
                angleObjectiuVsi40 = -35 + (vsiResult2 + 500) * 0.088f;
                angleObjectiuVsi60 = -35 + (vsiResult2 + 500) * 0.088f;
            }
            //De -1000 a -4000 fpm escala de -79 a -174apr
            if (vsiResult2 < -1000 && vsiResult2 >= -4000)
            {
                // Negative rates reuse the positive factors, with the sign carried by vsiResult2.
                // So -2000 fpm gives -110 on the 40 dial and -97.6 on the 60 dial.
                angleObjectiuVsi40 = -79 + (vsiResult2 + 1000) * 0.031f;
            }
            //De -1000 a -6000 fpm escala de -79 a -174apr
            if (vsiResult2 < -1000 && vsiResult2 >= -6000)
            {
                angleObjectiuVsi60 = -79 + (vsiResult2 + 1000) * 0.0186f;
            }
            //Menys de -4000 mido -174
            if (vsiResult2 < -4000)
            {
                angleObjectiuVsi40 = -174;
            }
            if (vsiResult2 < -6000)
            {
                angleObjectiuVsi60 = -174;
            }
            easing();
        }
        static void easing()
        {
            // Each call closes one eighth of the remaining gap: from 0 toward a target of 80 the
            // angle goes to 10, then 18.75, approaching the target without ever exactly reaching
            // it.
            difVsi = angleObjectiuVsi - angleActualVsi;
            angleActualVsi = angleActualVsi + difVsi / 8;

            difVsi = angleObjectiuVsi40 - angleActualVsi40;
            angleActualVsi40 = angleActualVsi40 + difVsi / 8;

            difVsi = angleObjectiuVsi60 - angleActualVsi60;
            angleActualVsi60 = angleActualVsi60 + difVsi / 8;
        }

        /// <summary>
        /// Reports the shared static state as one text line; the instance itself holds nothing.
        /// </summary>
        public string test()
        {
            return "VSI: " + vsiAgulla.ToString() + " - " + angleActualVsi.ToString() + Environment.NewLine;
        }
    }
}
