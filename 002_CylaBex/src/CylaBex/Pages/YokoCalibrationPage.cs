/*
 * Drives a live calibration view for the yoke. The constructor binds named canvas controls to Rx
 * subjects and seeds the sliders from ConfigManager. After that, the overridden timer_callback
 * polls DeviceManager.GetYokoNormal() on every tick and pushes scaled axis points, button brushes,
 * hat flags and curve geometry into those subjects. The same tick is also the save path: it reads
 * the curve and correction sliders and writes to ConfigManager only when a value differs from the
 * stored one. Centre corrections go through calcCorrectionAxisValues both when loading and when
 * saving, and the hat-switch toggle updates the device and the config directly in its click
 * handler.
 */
using System;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Threading;
using CylaBex.VFDevices;
using CylaBex.Config;
using CylaBex.Pages.Models;
using CylaBex.Views;

namespace CylaBex.Pages
{
    /// <summary>
    /// Holds no device state of its own: every displayed value is polled again from DeviceManager
    /// on each timer tick.
    /// </summary>
    public class YokoCalibrationPage : VFGenericPage
    {
        private Canvas YokoCanvas;

        /// <summary>
        /// Input crosshair: yokoX/yokoXe are the two ends of the horizontal arm and yokoY/yokoYe
        /// the two ends of the vertical arm, all centred on the raw axis position.
        /// </summary>
        private Subject<Point> yokoX = new Subject<Point>();
        private Subject<Point> yokoXe = new Subject<Point>();
        private Subject<Point> yokoY = new Subject<Point>();
        private Subject<Point> yokoYe = new Subject<Point>();

        /// <summary>
        /// Output crosshair built the same way, but from the sloped axis values and shifted by
        /// (250,200) on the canvas.
        /// </summary>
        private Subject<Point> yokoXOutput = new Subject<Point>();
        private Subject<Point> yokoXeOutput = new Subject<Point>();
        private Subject<Point> yokoYOutput = new Subject<Point>();
        private Subject<Point> yokoYeOutput = new Subject<Point>();

        /// <summary>
        /// One flag per hat direction, each bound to a picture's IsVisible, so a direction picture
        /// shows only while the polled position equals that direction.
        /// </summary>
        private Subject<bool> povUp = new Subject<bool>();
        private Subject<bool> povDown = new Subject<bool>();
        private Subject<bool> povLeft = new Subject<bool>();
        private Subject<bool> povRight = new Subject<bool>();
        private Subject<bool> povUpLeft = new Subject<bool>();
        private Subject<bool> povDownLeft = new Subject<bool>();
        private Subject<bool> povUpRight = new Subject<bool>();
        private Subject<bool> povDownRight = new Subject<bool>();
        private Subject<bool> povCenter = new Subject<bool>();

        /// <summary>
        /// Fed every tick by calcCurve from the current slider positions.
        /// </summary>
        private Subject<Geometry> elevCurveData = new Subject<Geometry>();
        private Subject<Geometry> aileronCurveData = new Subject<Geometry>();

        /// <summary>
        /// These only push the stored curve values in at construction; after that the sliders are
        /// read directly through FindControl.
        /// </summary>
        private Subject<double> elevCurveSliderValue = new Subject<double>();
        private Subject<double> aileronCurveSliderValue = new Subject<double>();

        private Subject<IBrush> btnPTTColor = new Subject<IBrush>();
        private Subject<IBrush> btnAPDisengageColor = new Subject<IBrush>();

        private Subject<IBrush> TrimLeft = new Subject<IBrush>();
        private Subject<IBrush> TrimRight = new Subject<IBrush>();
        private Subject<IBrush> TrimUp = new Subject<IBrush>();
        private Subject<IBrush> TrimDown = new Subject<IBrush>();

        /// <summary>
        /// Parsed once here and reused on every tick, so no brush is created while polling.
        /// </summary>
        IBrush colorPTTActive = Brush.Parse("#A00");
        IBrush colorPTTInctive = Brush.Parse("#400");
        IBrush colorAPDisengageActive = Brush.Parse("#AAA");
        IBrush colorAPDisengageInctive = Brush.Parse("#111");
        IBrush trimActive = Brush.Parse("#E70");
        IBrush trimInactive = Brush.Parse("#000");

        /// <summary>
        /// Hold the control point last computed by calcCurve and are overwritten on every call.
        /// </summary>
        private int auxCurveX = 250;
        private int auxCurveY = 200;

        /// <summary>
        /// These carry slider positions, which are mirrored from the stored corrections; the string
        /// subjects show the stored form produced by calcCorrectionAxisValues.
        /// </summary>
        public Subject<double> CorrectionAxisX = new Subject<double>();
        public Subject<double> CorrectionAxisY = new Subject<double>();
        public Subject<string> CorrectionAxisXString = new Subject<string>();
        public Subject<string> CorrectionAxisYString = new Subject<string>();

        public YokoCalibrationPage()
        {
            // Must run before any FindControl call, or the named elements would not exist yet.
            InitializeComponent();
            YokoCanvas = this.FindControl<Canvas>("YokoCanvas");
            // All bindings are attached before any OnNext, because a Subject does not replay, so a
            // value pushed before Bind would never reach the control.
            YokoCanvas.FindControl<Line>("LineXInput")
                .Bind(Line.StartPointProperty, yokoX, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Line>("LineXInput")
                .Bind(Line.EndPointProperty, yokoXe, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Line>("LineYInput")
                .Bind(Line.StartPointProperty, yokoY, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Line>("LineYInput")
                .Bind(Line.EndPointProperty, yokoYe, BindingPriority.LocalValue);

            YokoCanvas.FindControl<Line>("LineXOutput")
                .Bind(Line.StartPointProperty, yokoXOutput, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Line>("LineXOutput")
                .Bind(Line.EndPointProperty, yokoXeOutput, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Line>("LineYOutput")
                .Bind(Line.StartPointProperty, yokoYOutput, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Line>("LineYOutput")
                .Bind(Line.EndPointProperty, yokoYeOutput, BindingPriority.LocalValue);

            YokoCanvas.FindControl<Image>("PovUp")
                .Bind(IsVisibleProperty, povUp, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Image>("PovDown")
                .Bind(IsVisibleProperty, povDown, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Image>("PovLeft")
                .Bind(IsVisibleProperty, povLeft, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Image>("PovRight")
                .Bind(IsVisibleProperty, povRight, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Image>("PovUpLeft")
                .Bind(IsVisibleProperty, povUpLeft, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Image>("PovDownLeft")
                .Bind(IsVisibleProperty, povDownLeft, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Image>("PovUpRight")
                .Bind(IsVisibleProperty, povUpRight, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Image>("PovDownRight")
                .Bind(IsVisibleProperty, povDownRight, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Ellipse>("PovCenter")
                .Bind(IsVisibleProperty, povCenter, BindingPriority.LocalValue);

            YokoCanvas.FindControl<Ellipse>("btnPTT")
                .Bind(Ellipse.FillProperty, btnPTTColor, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Ellipse>("btnAPDisengage")
                .Bind(Ellipse.FillProperty, btnAPDisengageColor, BindingPriority.LocalValue);

            YokoCanvas.FindControl <Polygon>("trimLeft")
                .Bind(Polygon.FillProperty, TrimLeft, BindingPriority.LocalValue);
            YokoCanvas.FindControl <Polygon>("trimRight")
                .Bind(Polygon.FillProperty, TrimRight, BindingPriority.LocalValue);
            YokoCanvas.FindControl <Polygon>("trimUp")
                .Bind(Polygon.FillProperty, TrimUp, BindingPriority.LocalValue);
            YokoCanvas.FindControl <Polygon>("trimDown")
                .Bind(Polygon.FillProperty, TrimDown, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Path>("elevCurve")
                .Bind(Path.DataProperty, elevCurveData, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Path>("aileronCurve")
                .Bind(Path.DataProperty, aileronCurveData, BindingPriority.LocalValue);
        
            YokoCanvas.FindControl<Slider>("sliderElevatorCurve")
                .Bind(Slider.ValueProperty, elevCurveSliderValue, BindingPriority.LocalValue);
            YokoCanvas.FindControl<Slider>("sliderAileronCurve")
                .Bind(Slider.ValueProperty, aileronCurveSliderValue, BindingPriority.LocalValue);

            // Only the toggle is set from config here; the device's HatswitchDisabled flag is
            // written only by HatswitchDisabled_Click.
            this.FindControl<ToggleSwitch>("chkHatswitchDisabled").IsChecked = ConfigManager.getBool("Yoko_HatswitchDisabled");
            // Pushes the stored curve values into the already bound sliders, so the first tick
            // neither sees a change nor saves one.
            elevCurveSliderValue.OnNext(ConfigManager.getInt("Yoko_ElevatorCurve"));
            aileronCurveSliderValue.OnNext(ConfigManager.getInt("Yoko_AileronCurve"));
      
            this.FindControl<Slider>("sliderCorrectionX")
                .Bind(Slider.ValueProperty, CorrectionAxisX, BindingPriority.LocalValue);
            this.FindControl<Slider>("sliderCorrectionY")
                .Bind(Slider.ValueProperty, CorrectionAxisY, BindingPriority.LocalValue);
            this.FindControl<TextBlock>("TxtCorrectionX")
                .Bind(TextBlock.TextProperty, CorrectionAxisXString, BindingPriority.LocalValue);
            this.FindControl<TextBlock>("TxtCorrectionY")
                .Bind(TextBlock.TextProperty, CorrectionAxisYString, BindingPriority.LocalValue);

            // Stored corrections become slider positions through calcCorrectionAxisValues: a
            // stored 100 gives slider 1150, and saving maps it back to 100.
            CorrectionAxisX.OnNext(calcCorrectionAxisValues(ConfigManager.getInt("Yoko_centerCorrectionAxisX")));
            CorrectionAxisY.OnNext(calcCorrectionAxisValues(ConfigManager.getInt("Yoko_centerCorrectionAxisY")));

            // Reset sets the slider to 1250 - 0 = 1250; on the next tick UpdateCorrectionValueX
            // turns 1250 back into 1250 - 1250 = 0 and stores that as the correction.
            Observable.FromEventPattern<RoutedEventArgs>(
                x => this.FindControl<Button>("ButtonResetX").Click += x,
                x => this.FindControl<Button>("ButtonResetX").Click -= x)
                .Subscribe(x =>
                    this.FindControl<Slider>("sliderCorrectionX").Value = (int) calcCorrectionAxisValues(0));
            Observable.FromEventPattern<RoutedEventArgs>(
                x => this.FindControl<Button>("ButtonResetY").Click += x,
                x => this.FindControl<Button>("ButtonResetY").Click -= x)
                .Subscribe(x =>
                    this.FindControl<Slider>("sliderCorrectionY").Value = (int) calcCorrectionAxisValues(0));
        }

        public void updateCurves(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on every timer tick. It redraws both curves, sets the button and trim colours,
        /// moves both crosshairs and the hat flags from the device, then saves any slider change.
        /// Writes happen here rather than in slider events, so a change reaches the config within
        /// one tick.
        /// </summary>
        protected override void timer_callback(object sender, System.EventArgs e)
        {
            // The slider value is truncated to int before building the curve, so fractional slider
            // positions draw the same curve as the integer below them.
            elevCurveData.OnNext(calcCurve((int) this.FindControl<Slider>("sliderElevatorCurve").Value));
            aileronCurveData.OnNext(calcCurve((int) this.FindControl<Slider>("sliderAileronCurve").Value));

            btnPTTColor.OnNext(DeviceManager.GetYokoNormal().GetPTTButtonStatus()?colorPTTActive:colorPTTInctive);
            btnAPDisengageColor.OnNext(DeviceManager.GetYokoNormal().GetAPDisengageButtonStatus()
                ?colorAPDisengageActive:colorAPDisengageInctive);

            // Raw axes are scaled by 0.05 horizontally and 0.04 vertically, and each arm extends
            // 25 units either side: aileron 1000 with elevator 500 gives a horizontal arm from
            // (25,20) to (75,20).
            yokoX.OnNext(new Point((DeviceManager.GetYokoNormal().GetAileronsAxis(false)*0.05)-25,
                DeviceManager.GetYokoNormal().GetElevatorAxis(false)*0.04));
            yokoXe.OnNext(new Point((DeviceManager.GetYokoNormal().GetAileronsAxis(false)*0.05)+25,
                DeviceManager.GetYokoNormal().GetElevatorAxis(false)*0.04));
            yokoY.OnNext(new Point((DeviceManager.GetYokoNormal().GetAileronsAxis(false)*0.05),
                (DeviceManager.GetYokoNormal().GetElevatorAxis(false)*0.04)-25));
            yokoYe.OnNext(new Point((DeviceManager.GetYokoNormal().GetAileronsAxis(false)*0.05),
                (DeviceManager.GetYokoNormal().GetElevatorAxis(false)*0.04)+25));

            // Same scaling as the input crosshair, plus 250 in x and 200 in y, so a sloped zero on
            // both axes puts the output cross at (250,200).
            yokoXOutput.OnNext(new Point((DeviceManager.GetYokoNormal().getAileronsAxisSloped(false)*0.05)+250-25,
                (DeviceManager.GetYokoNormal().getElevatorAxisSloped(false)*0.04)+200));
            yokoXeOutput.OnNext(new Point((DeviceManager.GetYokoNormal().getAileronsAxisSloped(false)*0.05)+250+25,
                (DeviceManager.GetYokoNormal().getElevatorAxisSloped(false)*0.04)+200));
            yokoYOutput.OnNext(new Point((DeviceManager.GetYokoNormal().getAileronsAxisSloped(false)*0.05)+250,
                (DeviceManager.GetYokoNormal().getElevatorAxisSloped(false)*0.04)+200-25));
            yokoYeOutput.OnNext(new Point((DeviceManager.GetYokoNormal().getAileronsAxisSloped(false)*0.05)+250,
                (DeviceManager.GetYokoNormal().getElevatorAxisSloped(false)*0.04)+200+25));

            // When IsHall() is false, none of the hat flags are pushed, so the hat pictures keep
            // the visibility set in markup.
            if(DeviceManager.GetYokoNormal().IsHall())
            {
                povUp.OnNext(DeviceManager.GetYokoNormal().GetPOVPosition() == Yoko.POSITION.UP);
                povDown.OnNext(DeviceManager.GetYokoNormal().GetPOVPosition() == Yoko.POSITION.DOWN);
                povLeft.OnNext(DeviceManager.GetYokoNormal().GetPOVPosition() == Yoko.POSITION.LEFT);
                povRight.OnNext(DeviceManager.GetYokoNormal().GetPOVPosition() == Yoko.POSITION.RIGHT);
                povUpLeft.OnNext(DeviceManager.GetYokoNormal().GetPOVPosition() == Yoko.POSITION.UPLEFT);
                povDownLeft.OnNext(DeviceManager.GetYokoNormal().GetPOVPosition() == Yoko.POSITION.DOWNLEFT);
                povUpRight.OnNext(DeviceManager.GetYokoNormal().GetPOVPosition() == Yoko.POSITION.UPRIGHT);
                povDownRight.OnNext(DeviceManager.GetYokoNormal().GetPOVPosition() == Yoko.POSITION.DOWNRIGHT);
                // The centre dot follows the hat's push button, not a position value.
                povCenter.OnNext(DeviceManager.GetYokoNormal().GetHatSwitchButtonStatus());
            }

            // RT buttons drive the left and right trim arrows and ET buttons drive the up and down
            // arrows.
            TrimLeft.OnNext(DeviceManager.GetYokoNormal().GetRTLeftButtonStatus()?trimActive:trimInactive);
            TrimRight.OnNext(DeviceManager.GetYokoNormal().GetRTRightButtonStatus()?trimActive:trimInactive);
            TrimUp.OnNext(DeviceManager.GetYokoNormal().GetETUpButtonStatus()?trimActive:trimInactive);
            TrimDown.OnNext(DeviceManager.GetYokoNormal().GetETDownButtonStatus()?trimActive:trimInactive);

            btnAPDisengageColor.OnNext(DeviceManager.GetYokoNormal().GetAPDisengageButtonStatus()
                ?colorAPDisengageActive:colorAPDisengageInctive);
            
            // The stored values are read as float and compared with the truncated slider value, so
            // a write happens only on the tick after the slider reaches a different integer.
            float CurveElevator = ConfigManager.get("Yoko_ElevatorCurve");
            float CurveAileron = ConfigManager.get("Yoko_AileronCurve");
            if (CurveElevator != (int) this.FindControl<Slider>("sliderElevatorCurve").Value)
            {
                ConfigManager.set("Yoko_ElevatorCurve", (int) this.FindControl<Slider>("sliderElevatorCurve").Value, true);
            }
            if (CurveAileron != (int) this.FindControl<Slider>("sliderAileronCurve").Value)
            {
                ConfigManager.set("Yoko_AileronCurve", (int) this.FindControl<Slider>("sliderAileronCurve").Value, true);
            }
            
            // Corrections are saved on every tick through the same compare-before-write step as
            // the curves.
            UpdateCorrectionValueX((int) this.FindControl<Slider>("sliderCorrectionX").Value);
            UpdateCorrectionValueY((int) this.FindControl<Slider>("sliderCorrectionY").Value);
        }

        /// <summary>
        /// Applies the toggle to the device at once and persists it, so the setting holds now and
        /// on the next load.
        /// </summary>
        private void HatswitchDisabled_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetYokoNormal().HatswitchDisabled =
                this.FindControl<ToggleSwitch>("chkHatswitchDisabled").IsChecked.Value;
            ConfigManager.set("Yoko_HatswitchDisabled", this.FindControl<ToggleSwitch>("chkHatswitchDisabled").IsChecked.Value, true); 
        }

        /// <summary>
        /// Navigation is left entirely to MainView.
        /// </summary>
        private void OnBackArrowTap(object sender, RoutedEventArgs e)
        {
            MainView.OnBackArrowTap();
        }

        /// <summary>
        /// UseShellExecute lets the operating system open the document address with its default
        /// handler, because Process.Start cannot run it as a program.
        /// </summary>
        private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
        {
            var psi = new ProcessStartInfo();
            psi.FileName = "https://downloads.vendor.example/docs/yoko+/latest/yoko_yoko+_user's_manual.pdf";
            psi.UseShellExecute = true;
            MainView.OpenUsersManual(psi); 
        }

        /// <summary>
        /// Builds a cubic Bezier from (0,400) to (500,0), whose first control point equals the
        /// start and whose second control point moves with valCurve. At 5 the control point is
        /// (250,200), on the straight diagonal; at 7 it is 250-80=170 and 200-100=100, giving
        /// (170,100), which bows the curve toward the top-left; at 3 it is (330,300).
        /// </summary>
        private Geometry calcCurve(int valCurve)
        {
            auxCurveX = 250 - ((valCurve - 5) * 40);
            auxCurveY = 200 - ((valCurve - 5) * 50);
            // The text is assembled with int.ToString(), so no decimal separator from the current
            // culture can reach Geometry.Parse.
            return Geometry.Parse("M 0,400 C 0,400 " + auxCurveX.ToString() + ", " + auxCurveY.ToString() + " 500,0");
        }

        /// <summary>
        /// Shows and saves the stored form of the slider position: slider 1150 is displayed and
        /// stored as 100, and nothing is written while the stored value already matches.
        /// </summary>
        private void UpdateCorrectionValueX(double value)
        {
            CorrectionAxisXString.OnNext(calcCorrectionAxisValues((int) value).ToString());
            float CorrectionX = ConfigManager.get("Yoko_centerCorrectionAxisX");
            if(CorrectionX !=  calcCorrectionAxisValues((int) value))
            ConfigManager.set("Yoko_centerCorrectionAxisX", calcCorrectionAxisValues((int) value), true);
        }

        /// <summary>
        /// Mirrors UpdateCorrectionValueX for the Y slider and its own config key.
        /// </summary>
        private void UpdateCorrectionValueY(double value)
        {
            CorrectionAxisYString.OnNext(calcCorrectionAxisValues((int) value).ToString());
            float CorrectionY = ConfigManager.get("Yoko_centerCorrectionAxisY");
            if(CorrectionY !=  calcCorrectionAxisValues((int) value))
            ConfigManager.set("Yoko_centerCorrectionAxisY", calcCorrectionAxisValues((int) value), true);
        }
        
        /// <summary>
        /// Maps slider position to stored correction and back, since 1250 - (1250 - v) = v; the
        /// same call therefore serves both loading and saving. A slider at 1250 means no
        /// correction.
        /// </summary>
        private int calcCorrectionAxisValues(int valCorrectionAxis)
        {
            int CounterMargin = 1250;
            return CounterMargin - valCorrectionAxis;
        }
        
        /// <summary>
        /// Each click builds a new YokeCalibrationPage instance and hands it to MainView.LoadPage.
        /// </summary>
        private void BtnYokeCalibration_Click(object sender, RoutedEventArgs e)
        {
            MainView.LoadPage(new YokeCalibrationPage());
        }
        
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
