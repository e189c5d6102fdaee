/*
 * Drives the rudder-pedal calibration page by pushing values from reactive Subjects into Avalonia
 * bindings set up once in the constructor. A timer callback polls the device on each tick, updates
 * the brake bars, the raw and curved rudder markers, the dead-zone rectangle and both curve paths,
 * and then writes any changed slider value back to ConfigManager. The constructor reads the stored
 * configuration into the sliders, and each tick turns the slider positions back into configuration
 * values, so the two conversions must stay inverses. Button handlers open other pages, open the
 * manual and toggle pilot/FO mode.
 */
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia;
using System;
using System.Diagnostics;
using System.Reactive.Subjects;
using CylaBex.Config;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Views;

namespace CylaBex.Pages
{
    public class RuddoFoCalibrationPage : VFGenericPage
    {
        /// <summary>
        /// Holds the "RudderCanvas" control; the rudder lines, dead zone, curve paths and sliders
        /// are all looked up inside it.
        /// </summary>
        Canvas Canvas;
        // crear una data por cada barra
        Subject<double> leftBrake = new Subject<double>();
        Subject<double> rightBrake = new Subject<double>();
        Subject<double> leftBrakePress = new Subject<double>();
        Subject<double> rightBrakePress = new Subject<double>();
        Subject<double> rudder = new Subject<double>();

        // Crear para las lineas de rudder
        Subject<Point> Rudder = new Subject<Point>();
        Subject<Point> RudderEnd = new Subject<Point>();
        Subject<Point> RudderSim = new Subject<Point>();
        Subject<Point> RudderSimEnd = new Subject<Point>();

        // Crear para deadzone
        Subject<Point> deadZoneMin = new Subject<Point>();
        Subject<Point> deadZoneMinEnd = new Subject<Point>();
        Subject<Point> deadZoneMax = new Subject<Point>();
        Subject<Point> deadZoneMaxEnd = new Subject<Point>();
        Subject<Thickness> deadZoneMargin = new Subject<Thickness>();
        Subject<double> deadZoneWidth = new Subject<double>();

        // Crear para curvas
        Subject<Geometry> RudderCurveData = new Subject<Geometry>();
        Subject<Geometry> BrakeCurveData = new Subject<Geometry>();

        // Crear para los sliders
        Subject<double> rudderCurveSliderValue = new Subject<double>();
        Subject<double> brakeCurveSliderValue = new Subject<double>();
        Subject<double> maxRangeCurveSliderValue = new Subject<double>();
        Subject<double> deadZoneValue = new Subject<double>();

        /// <summary>
        /// Dead-zone half-width in canvas units, re-read from the dead-zone slider on every tick.
        /// </summary>
        double deadZoneVal = 1.0;

        /// <summary>
        /// Scale applied to the curved rudder offset so that the edge of the dead zone still
        /// reaches full deflection; 5000 divided by the stored left null point.
        /// </summary>
        double multDeadZone = 1.0;
        /// <summary>
        /// Curve multiplier from calcMultiplicator; it is zero when the rudder is exactly centred.
        /// </summary>
        double mult = 0.0;
        /// <summary>
        /// Signed rudder deflection from -1 to 1, where 5000 is the centre.
        /// </summary>
        double barPercent = 0.0;

        //Values for controlling curvature
        int auxCurveX = 250;
        int auxCurveY = 200;

        /// <summary>
        /// Every binding must be attached before the initial OnNext calls, because a plain Subject
        /// does not replay earlier values to later subscribers.
        /// </summary>
        public RuddoFoCalibrationPage()
        {
            this.InitializeComponent();
            var rudderBrakeCurveSlider = this.FindControl<Slider>("sliderRudder");

            // Leftbrake Binding
            this.FindControl<ProgressBar>("progressLeftBrake")
                .Bind(ProgressBar.ValueProperty, leftBrake);

            // Rightbrake Binding
            this.FindControl<ProgressBar>("progressRightBrake")
                .Bind(ProgressBar.ValueProperty, rightBrake);

            // Leftbrake Binding
            this.FindControl<ProgressBar>("progressLeftBrakePress")
                .Bind(ProgressBar.ValueProperty, leftBrakePress);

            // Rightbrake Binding
            this.FindControl<ProgressBar>("progressRightBrakePress")
                .Bind(ProgressBar.ValueProperty, rightBrakePress);

            Canvas = this.FindControl<Canvas>("RudderCanvas");

            //Rudder bindings
            Canvas.FindControl<Line>("rudderBarPress").Bind(Line.StartPointProperty, Rudder);
            Canvas.FindControl<Line>("rudderBarPress").Bind(Line.EndPointProperty, RudderEnd);

            Canvas.FindControl<Line>("rudderBarSim").Bind(Line.StartPointProperty, RudderSim);
            Canvas.FindControl<Line>("rudderBarSim").Bind(Line.EndPointProperty, RudderSimEnd);

            // Rudder dead zone bindings
            Canvas.FindControl<Rectangle>("deadZone").Bind(Rectangle.MarginProperty, deadZoneMargin);
            Canvas.FindControl<Rectangle>("deadZone").Bind(Rectangle.WidthProperty, deadZoneWidth);

            Canvas.FindControl<Path>("BrakeCurve").Bind(Path.DataProperty, BrakeCurveData);
            Canvas.FindControl<Path>("RudderCurve").Bind(Path.DataProperty, RudderCurveData);

            // Binding the sliders
            Canvas.FindControl<Slider>("sliderRudderCurve").Bind(Slider.ValueProperty, rudderCurveSliderValue);
            Canvas.FindControl<Slider>("sliderBrakeCurve").Bind(Slider.ValueProperty, brakeCurveSliderValue);
            Canvas.FindControl<Slider>("sliderBrakeRange").Bind(Slider.ValueProperty, maxRangeCurveSliderValue);
            Canvas.FindControl<Slider>("sliderDeadZone").Bind(Slider.ValueProperty, deadZoneValue);


            //Initialize Graph sliders with user configuration
            rudderCurveSliderValue.OnNext(ConfigManager.getInt("RuddoFo_RudderCurve"));
            // The curve sliders hold the stored integer directly; timer_callback writes back the
            // truncated integer.
            brakeCurveSliderValue.OnNext(ConfigManager.getInt("RuddoFo_BrakeCurve"));
            // Brake range is stored as the slider value times 100, for example 300 gives a slider
            // value of 3.
            maxRangeCurveSliderValue.OnNext((ConfigManager.getInt("RuddoFo_BrakeRange") / 100.0));
            // Converts the left null point to a dead-zone half-width, for example 4700 gives
            // (5000-4700)/15 = 20; timer_callback reverses this as 5000 - 20*15.
            deadZoneValue.OnNext((5000.0 - ConfigManager.getInt("RuddoFo_NullPointLeft")) / 15.0);
        }

        /// <summary>
        /// Runs on each tick of the page timer and both redraws the page and saves the sliders.
        /// </summary>
        protected override void timer_callback(object sender, EventArgs e)
        {
            // The curved brake values and the raw brake values are both divided by 100 to fit the
            // progress bar scale.
            leftBrake.OnNext(DeviceManager.GetRuddoFo().getLeftBrakeAxisMod(false) / 100.0);

            // Rightbrake Binding
            rightBrake.OnNext(DeviceManager.GetRuddoFo().getRightBrakeAxisMod(false) / 100.0);

            leftBrakePress.OnNext(DeviceManager.GetRuddoFo().GetLeftBrakeAxis() / 100.0);

            // Rightbrake Binding
            rightBrakePress.OnNext(DeviceManager.GetRuddoFo().GetRightBrakeAxis() / 100.0);           

            //Rudder bindings

            Rudder.OnNext(new Point(DeviceManager.GetRuddoFo().GetRudderAxis() * 0.06, 0));
            // The raw rudder line is vertical from y 0 to 20; an axis value of 10000 gives x =
            // 600.
            RudderEnd.OnNext(new Point(DeviceManager.GetRuddoFo().GetRudderAxis() * 0.06, 20));
            // The curved rudder value is centred on 5000 before being scaled.
            int axisVal = DeviceManager.GetRuddoFo().getRudderAxisMod(false);
            deadZoneVal = this.FindControl<Slider>("sliderDeadZone").Value;
            // For example, axisVal 7500 gives barPercent 0.5.
            barPercent = (axisVal - 5000f) / 5000f;
            mult = calcMultiplicator(Math.Abs(barPercent));
            multDeadZone = 5000f / ConfigManager.getInt("RuddoFo_NullPointLeft");
            if (mult > 0)
            {
                // The offset from centre is scaled and then shifted to the canvas centre at 300;
                // 5000/16.66 is about 300. With mult and multDeadZone both 1, an axisVal of 7500
                // gives x ≈ 2500/16.66 + 300 ≈ 450.
                RudderSim.OnNext(new Point((axisVal - 5000f) * multDeadZone * mult / 16.66 + 300, 20));
                RudderSimEnd.OnNext(new Point((axisVal - 5000f) * multDeadZone * mult / 16.66 + 300, 40));
            }
            else
            {
                // When barPercent is zero the multiplier is zero, so the simulated line is pinned
                // to the centre.
                RudderSim.OnNext(new Point(300, 20));
                RudderSimEnd.OnNext(new Point(300, 40));
            }

            // Left margin 300 - half-width and width 2 × half-width keep the dead zone centred at
            // x 300.
            deadZoneMargin.OnNext(new Thickness(300 - deadZoneVal, 0, 0, 0));
            deadZoneWidth.OnNext(deadZoneVal * 2.0);

            // Asignación a curvas
            BrakeCurveData.OnNext(calcCurve((int)this.FindControl<Slider>("sliderBrakeCurve").Value));
            // Both curves are rebuilt from the current slider positions on every tick.
            RudderCurveData.OnNext(calcCurve((int)this.FindControl<Slider>("sliderRudderCurve").Value));

            //Update config with sliders values
            float brakecurve = ConfigManager.get("RuddoFo_BrakeCurve");
            // Config is written only when the stored value differs, which avoids a write on every
            // tick.
            if (brakecurve != (int)this.FindControl<Slider>("sliderBrakeCurve").Value)
            {
                ConfigManager.set("RuddoFo_BrakeCurve", (int)this.FindControl<Slider>("sliderBrakeCurve").Value);
            }

            float rudderCurve = ConfigManager.get("RuddoFo_RudderCurve");
            if (rudderCurve != (int)this.FindControl<Slider>("sliderRudderCurve").Value)
            {
                ConfigManager.set("RuddoFo_RudderCurve", (int)this.FindControl<Slider>("sliderRudderCurve").Value);
            }

            float brakeRange = ConfigManager.get("RuddoFo_BrakeRange");
            // The slider value is truncated to an integer before the ×100, so only whole slider
            // steps are ever stored.
            if (brakeRange != (int)this.FindControl<Slider>("sliderBrakeRange").Value * 100)
            {
                ConfigManager.set("RuddoFo_BrakeRange", (int)this.FindControl<Slider>("sliderBrakeRange").Value*100);
            }

            float leftCenter = ConfigManager.get("RuddoFo_NullPointLeft");
            // The left and right null points are written together and mirrored around 5000, for
            // example 4700 and 5300 for a half-width of 20.
            if (leftCenter != 5000 - deadZoneVal * 15)
            {
                ConfigManager.set("RuddoFo_NullPointLeft", (float)(5000 - deadZoneVal * 15));
                ConfigManager.set("RuddoFo_NullPointRight", (float)(5000 + deadZoneVal * 15));
            }
        }

        /// <summary>
        /// Returns i raised to the exponent selected by the rudder-curve slider, divided by i, so
        /// that multiplying the offset by it applies the curve; for i of 0 or less it returns 0,
        /// avoiding division by zero. The fo flag picks the same expression in both branches.
        /// </summary>
        private double calcMultiplicator(double i, bool fo = false)
        {
            if (i > 0)
            {
                if (fo)
                    return Math.Pow(i, Ruddo.logExpLevels[(int)this.FindControl<Slider>("sliderRudderCurve").Value]) / i;
                else    
                    return Math.Pow(i, Ruddo.logExpLevels[(int)this.FindControl<Slider>("sliderRudderCurve").Value]) / i;
            }
            else
            {
                return 0;
            }
            
        }

        /// <summary>
        /// Builds a cubic Bézier from (0,200) to (500,0); its first control point sits on the start
        /// point and the second moves with valCurve.
        /// </summary>
        private Geometry calcCurve(int valCurve)
        {
            // Modificamos la curvatura con curveValue 

            auxCurveX = 225 - (valCurve - 5) * 25;
            // For example, valCurve 5 gives a control point of (225,115), and valCurve 7 gives
            // (175,75), which bends the curve further.
            auxCurveY = 115 - (valCurve - 5) * 20;

            return Geometry.Parse("M 0,200 C 0," + 200 + " " + auxCurveX.ToString() + ", " + auxCurveY.ToString() + " 500,0");
        }

        /// <summary>
        /// Load the calibration page
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The args of the event</param>
        private void BtnRuddoCalibration_Click(object sender, RoutedEventArgs e)
        {
            // Replaces the current page with the calibration page.
            MainView.LoadPage(new RuddoFoCalibration1Page());
        }


        private void InitializeComponent() => AvaloniaXamlLoader.Load(this);

        private void OnBackArrowTap(object sender, RoutedEventArgs e)
        {
            MainView.OnBackArrowTap();
        }

        /// <summary>
        /// Manages the document showing
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The args of the event</param>
        private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
        {
            var psi = new ProcessStartInfo
            {
                FileName = "https://downloads.example/docs/ruddo+/latest/ruddo_ruddo+_user's_manual.pdf",
                UseShellExecute = true
            };

            // UseShellExecute lets the operating system open the document with its default
            // handler.
            MainView.OpenUsersManual(psi);
        }

        /// <summary>
        /// Sets pilot or FO as axis main controller
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The args of the event</param>
        private void TogglePilotFO_Click(object sender, RoutedEventArgs e)
        {
            // Flips the pilot/FO selection that is stored in the configuration.
            ConfigManager.toggleRuddoPilotFOPath();
        }
    }
}
