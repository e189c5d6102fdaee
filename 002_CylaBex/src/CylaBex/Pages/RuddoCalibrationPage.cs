/*
 * Drives the rudder pedal calibration screen. The constructor binds named XAML controls to
 * reactive subjects and seeds the sliders from saved configuration. Each timer_callback call then
 * reads the pedal device and pushes bar positions, dead-zone geometry and response curves through
 * those subjects. It also writes any changed slider value back to configuration. The sliders act
 * as both input and saved state, because their values are read back with FindControl on every call
 * rather than cached.
 */
using System;
using System.Reactive.Subjects;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Diagnostics;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using CylaBex.Config;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Views;

namespace CylaBex.Pages {
    /// <summary>
    /// This class handles the rudder pedal calibration UI
    /// </summary>
    public class RuddoCalibrationPage : VFGenericPage {
        /// <summary>
        /// Brake bars receive device readings divided by 100; the Mod pair and the raw pair feed
        /// separate bars so processed and unprocessed brake input can be compared.
        /// </summary>
        Subject<double> leftBrake = new Subject<double>();
        Subject<double> rightBrake = new Subject<double>();
        Subject<double> leftBrakePress = new Subject<double>();
        Subject<double> rightBrakePress = new Subject<double>();
        Subject<double> rudder = new Subject<double>();
        /// <summary>
        /// Start and end points of two vertical lines: Rudder/RudderEnd draw the raw pedal
        /// position, and RudderSim/RudderSimEnd draw the position after the curve and dead zone are
        /// applied.
        /// </summary>
        Subject<Point> Rudder = new Subject<Point>();
        Subject<Point> RudderEnd = new Subject<Point>();
        Subject<Point> RudderSim = new Subject<Point>();
        Subject<Point> RudderSimEnd = new Subject<Point>();

        Subject<Point> deadZoneMin = new Subject<Point>();
        Subject<Point> deadZoneMinEnd = new Subject<Point>();
        Subject<Point> deadZoneMax = new Subject<Point>();
        Subject<Point> deadZoneMaxEnd = new Subject<Point>();
        /// <summary>
        /// Left margin and width of the dead-zone rectangle, kept centred on canvas x = 300, the
        /// rudder centre.
        /// </summary>
        Subject<Thickness> deadZoneMargin = new Subject<Thickness>();
        Subject<Double> deadZoneWidth = new Subject<Double>();

        Subject<Geometry> RudderCurveData = new Subject<Geometry>();
        Subject<Geometry> BrakeCurveData = new Subject<Geometry>();

        Subject<Double> rudderCurveSliderValue = new Subject<Double>();
        Subject<Double> brakeCurveSliderValue = new Subject<Double>();
        Subject<Double> maxRangeCurveSliderValue = new Subject<Double>();
        Subject<Double> deadZoneValue = new Subject<Double>();

        /// <summary>
        /// Dead-zone slider value, used as the rectangle's half-width in pixels; one slider unit
        /// equals 15 device units around the 5000 centre.
        /// </summary>
        double deadZoneVal = 1;
        double multDeadZone = 1;

        double mult = 0;
        double barPercent = 0;

        /// <summary>
        /// Second Bézier control point, overwritten by every calcCurve call.
        /// </summary>
        int auxCurveX = 250;
        int auxCurveY = 200;
        
        private Canvas Canvas;

        /// <summary>
        /// Calibration page constructor.
        /// </summary>
        public RuddoCalibrationPage() {
            // Must run before any FindControl call, since the named controls exist only after the
            // XAML is loaded.
            this.InitializeComponent();

            var rSlider = this.FindControl<Slider>("sliderRudder");

            this.FindControl<ProgressBar>("progressLeftBrake").Bind(ProgressBar.ValueProperty, leftBrake);
            this.FindControl<ProgressBar>("progressRightBrake").Bind(ProgressBar.ValueProperty, rightBrake);
            this.FindControl<ProgressBar>("progressLeftBrakePress").Bind(ProgressBar.ValueProperty, leftBrakePress);
            this.FindControl<ProgressBar>("progressRightBrakePress").Bind(ProgressBar.ValueProperty, rightBrakePress);

            this.Canvas = this.FindControl<Canvas>("RudderCanvas");

            this.Canvas.FindControl<Line>("rudderBarPress").Bind(Line.StartPointProperty, Rudder);
            this.Canvas.FindControl<Line>("rudderBarPress").Bind(Line.EndPointProperty, RudderEnd);

            this.Canvas.FindControl<Line>("rudderBarSim").Bind(Line.StartPointProperty, RudderSim);
            this.Canvas.FindControl<Line>("rudderBarSim").Bind(Line.EndPointProperty, RudderSimEnd);

            this.Canvas.FindControl<Rectangle>("deadZone").Bind(Rectangle.MarginProperty, deadZoneMargin);
            this.Canvas.FindControl<Rectangle>("deadZone").Bind(Rectangle.WidthProperty, deadZoneWidth);


            this.Canvas.FindControl<Path>("BrakeCurve").Bind(Path.DataProperty, BrakeCurveData);
            this.Canvas.FindControl<Path>("RudderCurve").Bind(Path.DataProperty, RudderCurveData);
            
            this.Canvas.FindControl<Slider>("sliderRudderCurve").Bind(Slider.ValueProperty, rudderCurveSliderValue);
            this.Canvas.FindControl<Slider>("sliderBrakeCurve").Bind(Slider.ValueProperty, brakeCurveSliderValue);
            this.Canvas.FindControl<Slider>("sliderBrakeRange").Bind(Slider.ValueProperty, maxRangeCurveSliderValue);
            this.Canvas.FindControl<Slider>("sliderDeadZone").Bind(Slider.ValueProperty, deadZoneValue);

            // Seeding after Bind pushes saved values into the sliders. Brake range is stored times
            // 100 (5000 shows as 50). Dead zone inverts the null-point formula: a stored 4700
            // gives (5000 - 4700) / 15 = 20.
            rudderCurveSliderValue.OnNext(ConfigManager.getInt("Ruddo_RudderCurve"));
            brakeCurveSliderValue.OnNext(ConfigManager.getInt("Ruddo_BrakeCurve"));
            maxRangeCurveSliderValue.OnNext(ConfigManager.getInt("Ruddo_BrakeRange") / 100D);
            deadZoneValue.OnNext((5000D - ConfigManager.getInt("Ruddo_NullPointLeft")) / 15D);

        }

        protected override void timer_callback(object sender, EventArgs e) {
            leftBrake.OnNext(DeviceManager.GetRuddo().getLeftBrakeAxisMod(false) / 100D);
            rightBrake.OnNext(DeviceManager.GetRuddo().getRightBrakeAxisMod(false) / 100D);
            leftBrakePress.OnNext(DeviceManager.GetRuddo().GetLeftBrakeAxis() / 100D);
            rightBrakePress.OnNext(DeviceManager.GetRuddo().GetRightBrakeAxis() / 100D);

            // Scales the raw axis onto the canvas: 5000 maps to x = 300 and 10000 to 600.
            this.Rudder.OnNext(new Point(DeviceManager.GetRuddo().GetRudderAxis() * 0.06, 0));
            this.RudderEnd.OnNext(new Point(DeviceManager.GetRuddo().GetRudderAxis() * 0.06, 20));

            int actualPos = DeviceManager.GetRuddo().getRudderAxisMod(false);
            

            deadZoneVal = this.FindControl<Slider>("sliderDeadZone").Value;
            // Signed deflection from centre in -1..1; for example, 7500 gives 0.5.
            barPercent = ((actualPos - 5000f) / 5000f);
            // (actualPos - 5000) * mult equals the signed offset times |barPercent|^(k-1), i.e.
            // 5000·|p|^k with sign. multDeadZone stretches this by the dead-zone ratio, and
            // dividing by 16.66 maps 5000 back to about 300 px. With k = 2, 7500 and null point
            // 4700: 2500·0.5·1.064/16.66 + 300 ≈ 380.
            mult = calcMultiplicator(Math.Abs(barPercent));
            multDeadZone = 5000f / ConfigManager.getInt("Ruddo_NullPointLeft");
            // mult is 0 only at exact centre or below, where the simulated bar is pinned to x =
            // 300.
            if (mult > 0) {
                this.RudderSim.OnNext(new Point((actualPos - 5000f) * multDeadZone * mult / 16.66 + 300, 20));
                this.RudderSimEnd.OnNext(new Point((actualPos - 5000f) * multDeadZone * mult / 16.66 + 300, 40));
            } else {
                this.RudderSim.OnNext(new Point(300, 20));
                this.RudderSimEnd.OnNext(new Point(300, 40));
            }

            // A margin of 300 - d and a width of 2d span 300 ± d; d = 20 draws from 280 to 320.
            this.deadZoneMargin.OnNext(new Thickness(300 - deadZoneVal, 0, 0, 0));
            this.deadZoneWidth.OnNext(deadZoneVal * 2);

            this.BrakeCurveData.OnNext(calcCurve((int) this.FindControl<Slider>("sliderBrakeCurve").Value));
            this.RudderCurveData.OnNext(calcCurve((int) this.FindControl<Slider>("sliderRudderCurve").Value));
            
            // Settings are written only when the slider differs from the stored value, so an
            // unchanged slider causes no write on each call.
            if (ConfigManager.get("Ruddo_BrakeCurve") != (int)this.FindControl<Slider>("sliderBrakeCurve").Value) {
                ConfigManager.set("Ruddo_BrakeCurve", (int)this.FindControl<Slider>("sliderBrakeCurve").Value, true);
            }

            if (ConfigManager.get("Ruddo_RudderCurve") != (int)this.FindControl<Slider>("sliderRudderCurve").Value) {
                ConfigManager.set("Ruddo_RudderCurve", (int)this.FindControl<Slider>("sliderRudderCurve").Value, true);
            }
            
            // The cast truncates before multiplying, so a slider at 37.6 is saved as 3700.
            if (ConfigManager.get("Ruddo_BrakeRange") != (int)this.FindControl<Slider>("sliderBrakeRange").Value * 100) {
                ConfigManager.set("Ruddo_BrakeRange", (int)this.FindControl<Slider>("sliderBrakeRange").Value * 100, true);
            }
            
            // Null points stay symmetric around 5000: d = 20 stores 4700 on the left and 5300 on
            // the right.
            if (ConfigManager.get("Ruddo_NullPointLeft") != 5000d - deadZoneVal * 15) {
                ConfigManager.set("Ruddo_NullPointLeft", (float) (5000D - deadZoneVal * 15), true);
                ConfigManager.set("Ruddo_NullPointRight", (float) (5000D + deadZoneVal * 15), true);
            }
        }

        /// <summary>
        /// Returns i^k / i, which is i^(k-1). Here k is the Ruddo.logExpLevels entry indexed by the
        /// truncated rudder-curve slider value. The i &gt; 0 guard returns 0 instead of dividing by
        /// zero.
        /// </summary>
        double calcMultiplicator(double i, bool fo = false) {
            if (i > 0) {
                if (fo) return Math.Pow(i, Ruddo.logExpLevels[
                        (int) (this.FindControl<Slider>("sliderRudderCurve").Value)]) /
                    i;
                return Math.Pow(i,
                           Ruddo.logExpLevels[(int) (this.FindControl<Slider>("sliderRudderCurve").Value)]) /
                       i;
            } else {
                return 0;
            }
        }

        /// <summary>
        /// Builds a cubic Bézier from the bottom-left (0,200) to the top-right (500,0). Its first
        /// control point equals the start, and the second moves with valCurve: 5 gives (225,115), 7
        /// gives (175,75), which bows the curve upward, and 3 gives (275,155).
        /// </summary>
        Geometry calcCurve(int valCurve) {
            auxCurveX = 225 - (valCurve - 5) * 25;
            auxCurveY = 115 - (valCurve - 5) * 20;
            return Geometry.Parse("M 0,200 C 0,200 " + auxCurveX + ", " + auxCurveY + " 500,0");
        }

        private void BtnRuddoCalibration_Click(object sender, RoutedEventArgs e) {
            // Replaces this page with the first step of the guided calibration.
            MainView.LoadPage(new RuddoCalibration1Page());
        }

        private void InitializeComponent() {
            AvaloniaXamlLoader.Load(this);
        }

        private void OnBackArrowTap(object sender, RoutedEventArgs e) {
            MainView.OnBackArrowTap();
        }

        /// <summary>
        /// UseShellExecute is needed on .NET Core to open a document address with the system's
        /// default handler rather than as an executable.
        /// </summary>
        private void OnUsersManualButtonClick(object sender, RoutedEventArgs e) {
            var psi = new System.Diagnostics.ProcessStartInfo {
                FileName = "https://downloads.example/docs/ruddo+/latest/ruddo_ruddo+_user's_manual.pdf", UseShellExecute = true
            };
            MainView.OpenUsersManual(psi);
        }
    }
}
