/*
 * Turns raw lever readings from the quadrant into piecewise-mapped axis values and shows them on
 * the device's settings page. The HID constructor opens the device stream, loads the detent and
 * limit settings through reloadConfig, and re-runs it whenever the configuration changes.
 * Throttles go through axisModNeo, which has two detents. Mixtures go through axisModNeoMixture,
 * which has a cutoff band, unless the caller asks for the plain mapping. UpdateValues reads the
 * go-around byte and pushes offsets and bar percentages to CurrentPageViewModel, which stays null
 * until something assigns it.
 */
using System;
using System.Buffers.Binary;

using CylaBex.Config;
using CylaBex.VFDevices.Enums;

using HidSharp;



namespace CylaBex.VFDevices
{
    /// <summary>
    /// Adds a second throttle detent to the TQ6 behaviour and a cutoff zone to the mixture mapping,
    /// with settings kept under keys prefixed TQNeo_.
    /// </summary>
    public class TQNeo : TQ6
    {
        /// <summary>
        /// The detent points are static, so every TQNeo instance shares them and the latest
        /// reloadConfig wins; point 1 is the upper detent and point 2 the lower one.
        /// </summary>
        public static int leverPoint1Throttle1
        {
            get;
            set;
        }
        public static int leverPoint2Throttle1
        {
            get;
            set;
        }
        public static int leverPoint1Throttle2
        {
            get;
            set;
        }
        public static int leverPoint2Throttle2
        {
            get;
            set;
        }

        /// <summary>
        /// Disabled placeholder with no device stream; it only fixes the motor type and a small
        /// buffer.
        /// </summary>
        public TQNeo()
        {
            enabled = false;
            connected = false;
            bytes = new byte[13];
            MotorType = MotorTypeEnum.TurboPropellerEngine;
        }

        public const int ProductIdNeo = 0x10AC;  // 4268

        private bool calibrated = false;

        /// <summary>
        /// Ownership of the opened stream stays with this instance; both timeouts are infinite, so
        /// reads and writes block until the device answers.
        /// </summary>
        public TQNeo(HidDevice dev)
        {
            enabled = true;
            connected = true;
            MotorType = MotorTypeEnum.None;
            this.dev = dev;
            deviceStream = dev.Open();
            deviceStream.WriteTimeout = -1;
            deviceStream.ReadTimeout = -1;
            // These offsets set the dead bands: limitOffset at the travel ends and around the
            // upper detent, leverPointOffset around the lower detents.
            limitOffset = 200;
            leverPointOffset = 100;
            leverPoint = 2050;
            // Subscribing before the first reload keeps later configuration changes flowing into
            // the static detents and the axis factors.
            ConfigManager.OnConfigChanged += reloadConfig;
            reloadConfig();
            if (this.dev != null)
            {
                if (deviceStream != null)
                {
                    // The buffer is resized to the device's largest input report before
                    // UpdateValues runs, because UpdateValues indexes bytes[13].
                    bytes = new byte[this.dev.GetMaxInputReportLength()];
                    readBuffer = new byte[bytes.Length];
                    UpdateValues();
                    ReadNext();
                }
            }
        }

        public override void reloadConfig()
        {
            leverPoint1Throttle1 = ConfigManager.getInt("TQNeo_leverPoint1Throttle1");
            leverPoint2Throttle1 = ConfigManager.getInt("TQNeo_leverPoint2Throttle1");
            leverPoint1Throttle2 = ConfigManager.getInt("TQNeo_leverPoint1Throttle2");
            leverPoint2Throttle2 = ConfigManager.getInt("TQNeo_leverPoint2Throttle2");
            enabled = ConfigManager.getBool("TQNeo_enabled");
            calibrated = ConfigManager.getBool("TQNeo_calibrated");
            leverPointThrottle1 = ConfigManager.getInt("TQNeo_leverPointThrottle1");
            leverPointThrottle2 = ConfigManager.getInt("TQNeo_leverPointThrottle2");
            leverPointMixture1 = ConfigManager.getInt("TQNeo_leverPointMixture1");
            leverPointMixture2 = ConfigManager.getInt("TQNeo_leverPointMixture2");
            leverPointPropeller1 = ConfigManager.getInt("TQNeo_leverPointPropeller1");
            leverPointPropeller2 = ConfigManager.getInt("TQNeo_leverPointPropeller2");
            topThrottle1Max = ConfigManager.getInt("TQNeo_topThrottle1Max");
            topThrottle1Min = ConfigManager.getInt("TQNeo_topThrottle1Min");
            topPropeller1Max = ConfigManager.getInt("TQNeo_topPropeller1Max");
            topPropeller1Min = ConfigManager.getInt("TQNeo_topPropeller1Min");
            topMixture1Max = ConfigManager.getInt("TQNeo_topMixture1Max");
            topMixture1Min = ConfigManager.getInt("TQNeo_topMixture1Min");
            topThrottle2Max = ConfigManager.getInt("TQNeo_topThrottle2Max");
            topThrottle2Min = ConfigManager.getInt("TQNeo_topThrottle2Min");
            topPropeller2Max = ConfigManager.getInt("TQNeo_topPropeller2Max");
            topPropeller2Min = ConfigManager.getInt("TQNeo_topPropeller2Min");
            topMixture2Max = ConfigManager.getInt("TQNeo_topMixture2Max");
            topMixture2Min = ConfigManager.getInt("TQNeo_topMixture2Min");
            // The six axis factors are recomputed on every reload so they follow the limits just
            // read.
            CalcThrottle1AxisFactor();
            CalcPropeller1AxisFactor();
            CalcMixture1AxisFactor();
            CalcThrottle2AxisFactor();
            CalcPropeller2AxisFactor();
            CalcMixture2AxisFactor();
        }

        /// <summary>
        /// Maps a raw 0 to 10000 throttle reading onto output zones 0 to 1410, a 1410 detent, a
        /// segment above 1410, a 3840 detent, and 3840 to 10000, clamping the ends to 0 and 10000.
        /// </summary>
        private uint axisModNeo(uint axis, int _limitOffset, int _leverPoint, int _leverPoint2, int _leverPointOffset)
        {
            double FirstAxisMod, SecondAxisMod, ThirdAxisMod;
            var firstLeverPosition = _leverPoint2;
            var secondLeverPosition = _leverPoint - _leverPoint2;
            var thirdLeverPosition = (10000 - _leverPoint);

            var firstLeverPositionAdjusted = firstLeverPosition - (_limitOffset + _leverPointOffset);
            var secondLeverPositionAdjusted = secondLeverPosition - (_limitOffset + _leverPointOffset);
            var thirdLeverPositionAdjusted = thirdLeverPosition - (_limitOffset + _leverPointOffset);

            // Example with limitOffset 200, leverPointOffset 100 and _leverPoint2 1500: 1410 /
            // 1200 gives 1.175, so a raw 1399 becomes (1399 - 200) * 1.175, which is about 1408.
            FirstAxisMod = 1410.0 / (firstLeverPositionAdjusted);
            SecondAxisMod = 3840.0 / (secondLeverPositionAdjusted);
            ThirdAxisMod = 6160.0 / (thirdLeverPosition);

            if (axis <= _limitOffset)
                axis = 0;
            else
            {
                // The first branch scales with the field limitOffset, not the _limitOffset
                // parameter; the callers in this class pass the same value.
                if ((axis > _limitOffset && axis < (_leverPoint2 - _leverPointOffset)))
                {
                    axis = (uint)((axis - limitOffset) * FirstAxisMod);
                }
                else
                {
                    // Raw values within leverPointOffset of the lower detent snap to exactly 1410.
                    if (axis >= (_leverPoint2 - _leverPointOffset) && axis <= (_leverPoint2 + _leverPointOffset))
                    {
                        axis = 1410;
                    }
                    else
                    {
                        // Between the detents the value is shifted one to one: with _leverPoint2
                        // 1500, a raw 2000 becomes 1910.
                        if ((axis > (_leverPoint2 + _leverPointOffset) && axis < (_leverPoint - _limitOffset)))
                        {
                            axis = (uint)(axis - _leverPoint2 + 1410f);
                        }
                        else if (axis >= (_leverPoint - _limitOffset) && axis <= (_leverPoint + _limitOffset))
                        {
                            // The upper detent band is widened by _limitOffset, not
                            // leverPointOffset, and snaps to 3840.
                            axis = 3840;
                        }
                        else if (axis > (_leverPoint - _leverPoint2) && (axis < 10000 - _limitOffset))
                        {
                            // Example with _leverPoint 4000: the factor is 6160 / 6000, so a raw
                            // 7000 gives 3000 * 1.0267 + 3840, about 6920; anything not caught
                            // earlier falls to 10000.
                            axis = (uint)((axis - _leverPoint) * ThirdAxisMod + 3840);
                        }
                        else
                            axis = 10000;
                    }
                }
            }
            return axis;
        }

        /// <summary>
        /// Mixture mapping with a cutoff: everything below the detent band outputs 0, the band
        /// outputs 2050, and the rest scales up to 10000.
        /// </summary>
        protected uint axisModNeoMixture(uint axis, int _limitOffset, int _leverPoint, int _leverPointOffset)
        {
            double SecondAxisMod, ThirdAxisMod;
            var secondLeverPosition = _leverPoint;
            var thirdLeverPosition = (10000 - _leverPoint);

            var secondLeverPositionAdjusted = secondLeverPosition - (_limitOffset + _leverPointOffset);
            var thirdLeverPositionAdjusted = thirdLeverPosition - (_limitOffset + _leverPointOffset);

            SecondAxisMod = 2050.0 / (secondLeverPositionAdjusted);
            ThirdAxisMod = 7950.0 / (thirdLeverPosition);

            if (axis <= _limitOffset)
                axis = 0;
            else
            {
                // The band starts 500 below the usual leverPointOffset margin, so the lever snaps
                // to 2050 earlier on its way up.
                if ((axis > _limitOffset && axis < (_leverPoint - _leverPointOffset - 500)))
                {
                    axis = 0;
                }
                else
                {
                    if (axis >= (_leverPoint - _leverPointOffset - 500) && axis <= (_leverPoint + _leverPointOffset))
                    {
                        axis = 2050;
                    }
                    else
                    {
                        // Example with _leverPoint 3000: a raw 6500 gives 3500 * 7950 / 7000 +
                        // 2050, which is 6025.
                        if (axis > (_leverPoint + _leverPointOffset) && ((axis < 10000 - _limitOffset)))
                        {
                            axis = (uint)((axis - _leverPoint) * ThirdAxisMod + 2050);
                        }
                        else
                            axis = 10000;
                    }
                }

            }
            return axis;
        }

        /// <summary>
        /// Turns a mapped throttle value into a ratio: -2 to -1 below 1410, -1 to 0 between 1410
        /// and 3840, and 0 to 1 from 3840 to 10000; for example, 2625 gives -0.5.
        /// </summary>
        public float GetRatioFromAxis(uint axis)
        {
            if (axis >= 3840f)
            {
                return ((float)axis - 3840) / 6160f;
            }
            else if (axis < 3840 && axis >= 1410)
            {
                return -1.0f + ((float)axis - 1410) / 2430f;
            }
            // MIN RANGE
            else
            {
                return -2.0f + (float)axis / 1410.0f;
            }
        }

        /// <summary>
        /// Each call reads the current raw axis again, stores the mapped value in valueThrottle1,
        /// and returns what valueThrottle1 yields.
        /// </summary>
        public override uint GetThrottle1AxisMod()
        {
            valueThrottle1.setValue(axisModNeo(GetThrottle1Axis(), limitOffset, leverPoint1Throttle1, leverPoint2Throttle1, leverPointOffset));
            return valueThrottle1.getValue();
        }

        public float GetThrottle1Ratio()
        {
            valueThrottle1.setValue(axisModNeo(GetThrottle1Axis(), limitOffset, leverPoint1Throttle1, leverPoint2Throttle1, leverPointOffset));
            return GetRatioFromAxis(valueThrottle1.getValue());
        }

        public override uint GetThrottle2AxisMod()
        {
            valueThrottle2.setValue(axisModNeo(GetThrottle2Axis(), limitOffset, leverPoint1Throttle2, leverPoint2Throttle2, leverPointOffset));
            return valueThrottle2.getValue();
        }

        public float GetThrottle2Ratio()
        {
            valueThrottle2.setValue(axisModNeo(GetThrottle2Axis(), limitOffset, leverPoint1Throttle2, leverPoint2Throttle2, leverPointOffset));
            return GetRatioFromAxis(valueThrottle2.getValue());
        }

        /// <summary>
        /// With withoutCutoff true, the inherited axisMod is used, so the cutoff zone does not
        /// force the value to 0.
        /// </summary>
        public override uint GetMixture1AxisMod(bool withoutCutoff = false)
        {
            if (withoutCutoff)
            {
                valueMixture1.setValue(axisMod(GetMixture1Axis(), limitOffset, leverPointMixture1, leverPointOffset));
            }
            else
            {
                valueMixture1.setValue(axisModNeoMixture(GetMixture1Axis(), limitOffset, leverPointMixture1, leverPointOffset));
            }
            return valueMixture1.getValue();
        }

        public override uint GetMixture2AxisMod(bool withoutCutoff = false)
        {
            if (withoutCutoff)
            {
                valueMixture2.setValue(axisMod(GetMixture2Axis(), limitOffset, leverPointMixture2, leverPointOffset));
            }
            else
            {
                valueMixture2.setValue(axisModNeoMixture(GetMixture2Axis(), limitOffset, leverPointMixture2, leverPointOffset));
            }
            return valueMixture2.getValue();
        }

        public bool GoAroundEnabled { get; set; }

        public ZalneRix.ViewModels.TqNeoPageViewModel CurrentPageViewModel { get; internal set; }

        public MotorTypeEnum MotorType { get; internal set; }

        /// <summary>
        /// Call only after bytes holds a report of at least 14 bytes; without a page view model,
        /// only GoAroundEnabled changes.
        /// </summary>
        internal void UpdateValues()
        {
            GoAroundEnabled = bytes[13] == 1;
            if (CurrentPageViewModel != null)
            {
                CurrentPageViewModel.GoAroundButtonPressed = GoAroundEnabled;
                // Throttle offsets are relative to the 3840 detent and propeller and mixture
                // offsets to 2050, so positive values mean forward of the detent.
                CurrentPageViewModel.SetThrottle1AxisMod((int)(GetThrottle1AxisMod() - 3840));
                CurrentPageViewModel.SetPropeller1AxisMod((int)(GetPropeller1AxisMod() - 2050));
                CurrentPageViewModel.SetMixture1AxisMod((int)(GetMixture1AxisMod() - 2050));
                CurrentPageViewModel.SetThrottle2AxisMod((int)(GetThrottle2AxisMod() - 3840));
                CurrentPageViewModel.SetPropeller2AxisMod((int)(GetPropeller2AxisMod() - 2050));
                CurrentPageViewModel.SetMixture2AxisMod((int)(GetMixture2AxisMod() - 2050));
                // The beta bar rises as the mapped throttle falls: a value of 3840 gives about 1.6
                // percent, and 1410 gives 101, which is clamped to 100.
                CurrentPageViewModel.SetThrottle1BarBetaMod(Math.Clamp(((10000 - (int)GetThrottle1AxisMod()) - 6120) / 2440f * 100f, 0, 100));
                CurrentPageViewModel.SetThrottle2BarBetaMod(Math.Clamp(((10000 - (int)GetThrottle2AxisMod()) - 6120) / 2440f * 100f, 0, 100));
                // The reverse bar is 0 at a mapped 1440 and 100 at 0.
                CurrentPageViewModel.SetThrottle1BarRevMod(Math.Clamp(((10000 - (int)GetThrottle1AxisMod()) - 8560) / 1440f * 100f, 0, 100));
                CurrentPageViewModel.SetThrottle2BarRevMod(Math.Clamp(((10000 - (int)GetThrottle2AxisMod()) - 8560) / 1440f * 100f, 0, 100));
                // The propeller bar goes from 0 at a mapped 2050 to 100 at 0; the float literal
                // 10000f keeps the division fractional.
                CurrentPageViewModel.SetPropeller1BarRevMod(Math.Clamp(((10000f - (int)GetPropeller1AxisMod()) - 7950) / 2050 * 100, 0, 100));
                CurrentPageViewModel.SetPropeller2BarRevMod(Math.Clamp(((10000f - (int)GetPropeller2AxisMod()) - 7950) / 2050 * 100, 0, 100));
                // The mixture bars use the mapping without the cutoff, so they grow smoothly below
                // 2050 instead of jumping when the lever enters the cutoff zone.
                CurrentPageViewModel.SetMixture1BarRevMod(Math.Clamp(((10000f - (int)GetMixture1AxisMod(true)) - 7950) / 2050f * 100f, 0, 100));
                CurrentPageViewModel.SetMixture2BarRevMod(Math.Clamp(((10000f - (int)GetMixture2AxisMod(true)) - 7950) / 2050f * 100f, 0, 100));
            }
        }
    }
}
