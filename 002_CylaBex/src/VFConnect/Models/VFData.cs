/*
 * Holds a process-wide static cache of cockpit values keyed by VFVar, which any thread can read or
 * write. A write made with writeCacheAndLock stores its value and stamps the key, and ordinary
 * writes to that key are then refused until a rejected one arrives more than a second later.
 * GetFloat reads the cache and returns 0 for keys never written.
 */
using System;
using System.Collections.Concurrent;

namespace VFConnect.Models
{
    public class VFData
    {
        public enum VFVar { COMPASS_MAGNETIC,
            BUS_VOLTS,BATTERY,ALTERNATOR,AVIONICS,HAS_BETA,PROP_REDLINE,
            PROP_MINGOV,ENGINE_TYPE,LEFT_OIL_PRESSURE,RIGHT_OIL_PRESSURE,SPKR,MKR,HI_SENS,ADF,DME,NAV1,NAV2,
            COM_1_MIC,COM_2_MIC,COM1,COM2,CDI_POSITION,COM1_FREQ,COM1_STDBY_FREQ,NAV1_OBS,NAV2_OBS,HEADING,OBS,
            MAGNETO_ENG_LEFT,MAGNETO_ENG_RIGHT,TOTAL_RUNNING_TIME,FLAP_DETENTS,FLAP_POSITION,
            PITOT_HEAT,PROP_DEICE,PROP_SYNC,FUEL_PUMP_LEFT,FUEL_PUMP_RIGHT,
            LEFT_ALTERNATOR,RIGHT_ALTERNATOR,PARKING_BRAKE,AUTOFEATHER,EFIS_POWER,ENGINES_NUMBER,ELEV_TRIM,RUDDER_TRIM,
            NOSE_GEAR,RIGHT_GEAR,LEFT_GEAR,
            AUTOPILOT_MASTER,FD_STATUS,AP_HDG_VALUE,AILERON_TRIM,FLAPS_DEPLOY_VALUE,COM1_STBY_FREQ,NAV1_FREQ,NAV1_STBY_FREQ,COM2_FREQ,COM2_STBY_FREQ,
            NAV2_FREQ,NAV2_STBY_FREQ,NAV1_DME_DIST,NAV1_DME_SPEED,NAV1_DME_TIME,NAV2_DME_DIST,NAV2_DME_SPEED,NAV2_DME_TIME,XPDR_CODE,XPDR_MODE,
            ADF_FREQ,ADF_STBY_FREQ,INNER_MARKER,MIDDLE_MARKER,OUTER_MARKER,
            OIL_LOW_PRESS_ANN,FUEL_LOW_PRESS_ANN,LOW_VOLTAGE_ANN,GEN_FAILURE_ANN,
            GEAR_UNSAFE_ANN,GEAR_DOWN_ANN,LOW_FUEL_ANN,VACUUM_FAIL_ANN,PARKING_BRAKE_ANN,CARB_HEAT_ANN,PITOT_HEAT_ANN,YAW_DAMPER_ANN,AUTOTHROTTLE,
            FLC_STATUS,VS_STATUS,HDG_STATUS,ALT_STATUS,NAV_STATUS,BC_STATUS,BC_NAV_STATUS,VNAV_STATUS,
            AP_AIRSPEED,BARO_SETTING,GYRO,CRS1,CRS2,AP_ALTITUDE,AP_VS,AIRCRAFT_ALTITUDE,RADIOS_BARO_UNITS,VIEW_IS_EXTERNAL,
            AP_TRIM_DN,AP_TRIM_UP,PAUSE,HAS_RETRACTABLE_GEAR,GEN1_AMPS,GEN2_AMPS,XP_VERSION,CWS_AUTOPILOT,
            THROTTLE_LOWER_LIMIT,YOKE_AUTO,MASTER_CAUTION,MASTER_ANN_LEFT,MASTER_ANN_RIGHT,VACUUM_ANN,FUEL_ANN,
            PRESSURIZATION_ANN,GEN_BUS_ANN};

        /// <summary>
        /// Concurrency level 2 and initial capacity 140; lockedVarsTime is indexed by enum ordinal,
        /// so a key with ordinal 140 or more throws IndexOutOfRangeException.
        /// </summary>
        private static ConcurrentDictionary<VFVar, float> floatVars = new ConcurrentDictionary<VFVar, float>(2, 140);
        private static long[] lockedVarsTime = new long[140];
        /// <summary>
        /// DateTime ticks are 100 ns, so one second is 10,000,000 ticks.
        /// </summary>
        private const float TICKS_PER_SECOND = 10000000f;

        public static bool Write(VFVar key, float value, bool writeCacheAndLock = false)
        {
            // A locked write always stores and returns true, refreshing the stamp even if the key
            // is already locked.
            if (writeCacheAndLock)
            {
                lock (lockedVarsTime)
                {
                    lockedVarsTime[(int)key] = DateTime.Now.Ticks;
                    floatVars.AddOrUpdate(key, value, (oldkey, oldvalue) => value);
                }
                return true;
            }
            
            // A stamp of 0 means unlocked, and this check reads it while holding the lock.
            lock (lockedVarsTime)
            {
                if (lockedVarsTime[(int)key] == 0)
                {
                    floatVars.AddOrUpdate(key, value, (oldkey, oldvalue) => value);
                    return true;
                } else
                {
                    // Example: stamped at T, a write at T+0.5 s gives 0.5, which is not above 1, so it
                    // is rejected and the stamp kept. At T+1.2 s it gives 1.2, so the stamp is
                    // cleared, but this write still returns false without storing; only the next one
                    // stores.
                    if ((DateTime.Now.Ticks - lockedVarsTime[(int)key])/TICKS_PER_SECOND > 1.0)
                    {
                        lock (lockedVarsTime)
                        {
                            lockedVarsTime[(int)key] = 0;
                        }
                    }
                    return false;
                }
            }
            
        }

        /// <summary>
        /// If the key is absent, TryGetValue sets value to 0, so unwritten keys read as 0.
        /// </summary>
        public static float GetFloat(VFVar key)
        {
            float value = 0;

            floatVars.TryGetValue(key, out value);

            return value;
        }

        /// <summary>
        /// Ignores key and always returns 0.
        /// </summary>
        public static float get(int key)
        {
            return 0;
        }

    }
}
