/*
 * Drives a yoke settings page: the constructor binds named XAML shapes, images and sliders to Rx
 * subjects, seeds the curve and centre-correction sliders from the configuration, and wires the
 * two reset buttons. The overridden timer_callback then reads the yoke through DeviceManager on
 * each call. It pushes cross positions, hat flags, button and trim brushes and Bezier curve
 * geometry into those subjects, and writes any changed slider value back to ConfigManager. The
 * sliders are the state shared by both: the constructor fills them, the user moves them, and every
 * callback reads them. Centre corrections pass through calcCorrectionAxisValues in both
 * directions.
 */
using System;
using System.Diagnostics;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Path = Avalonia.Controls.Shapes.Path;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive;
using CylaBex;
using CylaBex.Config;
using CylaBex.Pages.Models;
using CylaBex.Views;
using CylaBex.VFDevices;

namespace CylaBex.Pages
{
    public class YokoFoCalibrationPage : VFGenericPage
    {
        Canvas YokoCanvas;

        /// <summary>
        /// Start and end points of the horizontal bar of the raw-input cross; the yokoY pair below
        /// is its vertical bar. A Subject keeps no last value, so a line shows a position only
        /// after timer_callback pushes one.
        /// </summary>
        Subject<Point> yokoX = new Subject<Point>();
        Subject<Point> yokoXe = new Subject<Point>();

        Subject<Point> yokoY = new Subject<Point>();
        Subject<Point> yokoYe = new Subject<Point>();

        /// <summary>
        /// The same cross for the curve-adjusted axes, which timer_callback shifts by 250 and 200
        /// so it is drawn apart from the raw cross.
        /// </summary>
        Subject<Point> yokoXOutput = new Subject<Point>();
        Subject<Point> yokoXeOutput = new Subject<Point>();

        Subject<Point> yokoYOutput = new Subject<Point>();
        Subject<Point> yokoYeOutput = new Subject<Point>();

        /// <summary>
        /// One visibility flag per hat direction. For any GetPOVPosition result, at most one of the
        /// eight direction flags becomes true; povCenter follows the hat push button instead.
        /// </summary>
        Subject<Boolean> povUp = new Subject<Boolean>();
        Subject<Boolean> povDown = new Subject<Boolean>();
        Subject<Boolean> povLeft = new Subject<Boolean>();
        Subject<Boolean> povRight = new Subject<Boolean>();
        Subject<Boolean> povUpLeft = new Subject<Boolean>();
        Subject<Boolean> povDownLeft = new Subject<Boolean>();
        Subject<Boolean> povUpRight = new Subject<Boolean>();
        Subject<Boolean> povDownRight = new Subject<Boolean>();
        Subject<Boolean> povCenter = new Subject<Boolean>();

        Subject<Geometry> elevCurveData = new Subject<Geometry>();
        Subject<Geometry> aileronCurveData = new Subject<Geometry>();
        Subject<double> elevCurveSliderValue = new Subject<double>();
        Subject<double> aileronCurveSliderValue = new Subject<double>();

        Subject<IBrush> btnPTTColor = new Subject<IBrush>();
        Subject<IBrush> btnAPDisengageColor = new Subject<IBrush>();

        Subject<IBrush> TrimLeft = new Subject<IBrush>();
        Subject<IBrush> TrimRight = new Subject<IBrush>();
        Subject<IBrush> TrimUp = new Subject<IBrush>();
        Subject<IBrush> TrimDown = new Subject<IBrush>();

        /// <summary>
        /// Brushes are parsed once here and reused on every callback.
        /// </summary>
        IBrush colorPTTActive = Brush.Parse("#A00");
        IBrush colorPTTInctive = Brush.Parse("#400");

        IBrush colorAPDisengageActive = Brush.Parse("#AAA");
        IBrush colorAPDisengageInctive = Brush.Parse("#111");

        IBrush trimActive = Brush.Parse("#E70");
        IBrush trimInactive = Brush.Parse("#000");

        /// <summary>
        /// Bezier control point last computed by calcCurve; each call overwrites it, so these
        /// starting values hold only until the first callback.
        /// </summary>
        int auxCurveX = 250;
        int auxCurveY = 200;

        /// <summary>
        /// The slider subjects carry slider positions, and the string subjects carry the converted
        /// correction shown as text.
        /// </summary>
        public Subject<double> CorrectionAxisX = new Subject<double>();
        public Subject<double> CorrectionAxisY = new Subject<double>();
        public Subject<string> CorrectionAxisXString = new Subject<string>();
        public Subject<string> CorrectionAxisYString = new Subject<string>();

        public YokoFoCalibrationPage()
        {
            InitializeComponent();

            YokoCanvas = this.FindControl<Canvas>("YokoCanvas");

            // Bindings are made before any OnNext because a Subject does not replay earlier values
            // to later subscribers; seeding first would be lost.
            YokoCanvas.FindControl<Avalonia.Controls.Shapes.Line>("LineXInput").Bind(Avalonia.Controls.Shapes.Line.StartPointProperty, yokoX);
            YokoCanvas.FindControl<Avalonia.Controls.Shapes.Line>("LineXInput").Bind(Avalonia.Controls.Shapes.Line.EndPointProperty, yokoXe);
            YokoCanvas.FindControl<Avalonia.Controls.Shapes.Line>("LineYInput").Bind(Avalonia.Controls.Shapes.Line.StartPointProperty, yokoY);
            YokoCanvas.FindControl<Avalonia.Controls.Shapes.Line>("LineYInput").Bind(Avalonia.Controls.Shapes.Line.EndPointProperty, yokoYe);

            YokoCanvas.FindControl<Avalonia.Controls.Shapes.Line>("LineXOutput").Bind(Avalonia.Controls.Shapes.Line.StartPointProperty, yokoXOutput);
            YokoCanvas.FindControl<Avalonia.Controls.Shapes.Line>("LineXOutput").Bind(Avalonia.Controls.Shapes.Line.EndPointProperty, yokoXeOutput);
            YokoCanvas.FindControl<Avalonia.Controls.Shapes.Line>("LineYOutput").Bind(Avalonia.Controls.Shapes.Line.StartPointProperty, yokoYOutput);
            YokoCanvas.FindControl<Avalonia.Controls.Shapes.Line>("LineYOutput").Bind(Avalonia.Controls.Shapes.Line.EndPointProperty, yokoYeOutput);

            YokoCanvas.FindControl<Image>("PovUp").Bind(Avalonia.Visual.IsVisibleProperty, povUp);
            YokoCanvas.FindControl<Image>("PovDown").Bind(Avalonia.Visual.IsVisibleProperty, povDown);
            YokoCanvas.FindControl<Image>("PovLeft").Bind(Avalonia.Visual.IsVisibleProperty, povLeft);
            YokoCanvas.FindControl<Image>("PovRight").Bind(Avalonia.Visual.IsVisibleProperty, povRight);
            YokoCanvas.FindControl<Image>("PovUpLeft").Bind(Avalonia.Visual.IsVisibleProperty, povUpLeft);
            YokoCanvas.FindControl<Image>("PovDownLeft").Bind(Avalonia.Visual.IsVisibleProperty, povDownLeft);
            YokoCanvas.FindControl<Image>("PovUpRight").Bind(Avalonia.Visual.IsVisibleProperty, povUpRight);
            YokoCanvas.FindControl<Image>("PovDownRight").Bind(Avalonia.Visual.IsVisibleProperty, povDownRight);
            YokoCanvas.FindControl<Avalonia.Controls.Shapes.Ellipse>("PovCenter").Bind(Avalonia.Visual.IsVisibleProperty, povCenter);

            YokoCanvas.FindControl<Avalonia.Controls.Shapes.Ellipse>("btnPTT").Bind(Avalonia.Controls.Shapes.Ellipse.FillProperty, btnPTTColor);
            YokoCanvas.FindControl<Avalonia.Controls.Shapes.Ellipse>("btnAPDisengage").Bind(Avalonia.Controls.Shapes.Ellipse.FillProperty, btnAPDisengageColor);

            YokoCanvas.FindControl<Avalonia.Controls.Shapes.Polygon>("trimLeft").Bind(Avalonia.Controls.Shapes.Polygon.FillProperty, TrimLeft);
            YokoCanvas.FindControl<Avalonia.Controls.Shapes.Polygon>("trimRight").Bind(Avalonia.Controls.Shapes.Polygon.FillProperty, TrimRight);
            YokoCanvas.FindControl<Avalonia.Controls.Shapes.Polygon>("trimUp").Bind(Avalonia.Controls.Shapes.Polygon.FillProperty, TrimUp);
            YokoCanvas.FindControl<Avalonia.Controls.Shapes.Polygon>("trimDown").Bind(Avalonia.Controls.Shapes.Polygon.FillProperty, TrimDown);

            YokoCanvas.FindControl<Path>("elevCurve").Bind(Avalonia.Controls.Shapes.Path.DataProperty, elevCurveData);
            YokoCanvas.FindControl<Path>("aileronCurve").Bind(Avalonia.Controls.Shapes.Path.DataProperty, aileronCurveData);
            YokoCanvas.FindControl<Slider>("sliderElevatorCurve").Bind(Avalonia.Controls.Slider.ValueProperty, elevCurveSliderValue);
            YokoCanvas.FindControl<Slider>("sliderAileronCurve").Bind(Avalonia.Controls.Slider.ValueProperty, aileronCurveSliderValue);

            // Seeds the curve sliders from the stored settings, so the first callback finds equal
            // values and writes nothing back.
            elevCurveSliderValue.OnNext(ConfigManager.getInt("YokoFo_ElevatorCurve"));
            aileronCurveSliderValue.OnNext(ConfigManager.getInt("YokoFo_AileronCurve"));

            this.FindControl<Slider>("sliderCorrectionX").Bind(Avalonia.Controls.Slider.ValueProperty, CorrectionAxisX);
            this.FindControl<Slider>("sliderCorrectionY").Bind(Avalonia.Controls.Slider.ValueProperty, CorrectionAxisY);
            this.FindControl<TextBlock>("TxtCorrectionX").Bind(TextBlock.TextProperty, CorrectionAxisXString);
            this.FindControl<TextBlock>("TxtCorrectionY").Bind(TextBlock.TextProperty, CorrectionAxisYString);

            // Stored corrections go through calcCorrectionAxisValues before reaching the slider.
            // For example, a stored 50 puts the slider at 1200, and UpdateCorrectionValueX maps
            // 1200 back to 50, so the round trip leaves the configuration unchanged.
            CorrectionAxisX.OnNext(calcCorrectionAxisValues(ConfigManager.getInt("YokoFo_centerCorrectionAxisX")));
            CorrectionAxisY.OnNext(calcCorrectionAxisValues(ConfigManager.getInt("YokoFo_centerCorrectionAxisY")));

            // Reset sets the slider to 1250, which calcCorrectionAxisValues maps to a correction
            // of 0; the next callback saves that value.
            Observable.FromEventPattern<EventHandler<RoutedEventArgs>, RoutedEventArgs>(
                (c) => this.FindControl<Button>("ButtonResetX").Click += c,
                (c) => this.FindControl<Button>("ButtonResetX").Click -= c
            ).Subscribe(x => this.FindControl<Slider>("sliderCorrectionX").Value = calcCorrectionAxisValues(0));

            Observable.FromEventPattern<EventHandler<RoutedEventArgs>, RoutedEventArgs>(
                (c) => this.FindControl<Button>("ButtonResetY").Click += c,
                (c) => this.FindControl<Button>("ButtonResetY").Click -= c
            ).Subscribe(x => this.FindControl<Slider>("sliderCorrectionY").Value = calcCorrectionAxisValues(0));
        }

        public void updateCurves(Object sender, RoutedEventArgs e) { }

        /// <summary>
        /// One refresh pass per call: redraw both curves, colour the buttons, place both crosses,
        /// set hat flags when IsHall() is true, colour the trim arrows, then save changed slider
        /// values. GetYokoFoNormal() is called again for every read, so the values in one pass come
        /// from separate calls.
        /// </summary>
        protected override void timer_callback(Object ?sender, EventArgs e)
        {
            // YokeFo Curve Config
            elevCurveData.OnNext(calcCurve((int)this.FindControl<Slider>("sliderElevatorCurve").Value));
            // Slider values are cast to int, which truncates: a slider at 5.7 draws the curve for
            // 5.
            aileronCurveData.OnNext(calcCurve((int)this.FindControl<Slider>("sliderAileronCurve").Value));

            btnPTTColor.OnNext(DeviceManager.GetYokoFoNormal().GetPTTButtonStatus() ? colorPTTActive : colorPTTInctive);
            btnAPDisengageColor.OnNext(DeviceManager.GetYokoFoNormal().GetAPDisengageButtonStatus() ? colorAPDisengageActive : colorAPDisengageInctive);

            // The raw cross is centred at aileron times 0.05 and elevator times 0.04, with bars 25
            // either side. Example: aileron 1000 and elevator 1000 centre it at (50, 40), so the
            // horizontal bar runs from x 25 to 75.
            yokoX.OnNext(new Point(DeviceManager.GetYokoFoNormal().GetAileronsAxis(false) * 0.05 - 25, DeviceManager.GetYokoFoNormal().GetElevatorAxis(false) * 0.04));
            yokoXe.OnNext(new Point(DeviceManager.GetYokoFoNormal().GetAileronsAxis(false) * 0.05 + 25, DeviceManager.GetYokoFoNormal().GetElevatorAxis(false) * 0.04));

            yokoY.OnNext(new Point(DeviceManager.GetYokoFoNormal().GetAileronsAxis(false) * 0.05, DeviceManager.GetYokoFoNormal().GetElevatorAxis(false) * 0.04 - 25));
            yokoYe.OnNext(new Point(DeviceManager.GetYokoFoNormal().GetAileronsAxis(false) * 0.05, DeviceManager.GetYokoFoNormal().GetElevatorAxis(false) * 0.04 + 25));

            // Sloped axes use the same scaling, plus 250 on x and 200 on y. Example: sloped
            // aileron 0 and elevator 0 centre this cross at (250, 200).
            yokoXOutput.OnNext(new Point(DeviceManager.GetYokoFoNormal().getAileronsAxisSloped(false) * 0.05 + 250 - 25, DeviceManager.GetYokoFoNormal().getElevatorAxisSloped(false) * 0.04 + 200));
            yokoXeOutput.OnNext(new Point(DeviceManager.GetYokoFoNormal().getAileronsAxisSloped(false) * 0.05 + 250 + 25, DeviceManager.GetYokoFoNormal().getElevatorAxisSloped(false) * 0.04 + 200));

            yokoYOutput.OnNext(new Point(DeviceManager.GetYokoFoNormal().getAileronsAxisSloped(false) * 0.05 + 250, DeviceManager.GetYokoFoNormal().getElevatorAxisSloped(false) * 0.04 + 200 - 25));
            yokoYeOutput.OnNext(new Point(DeviceManager.GetYokoFoNormal().getAileronsAxisSloped(false) * 0.05 + 250, DeviceManager.GetYokoFoNormal().getElevatorAxisSloped(false) * 0.04 + 200 + 25));

            // When IsHall() is false no hat flags are pushed, so those controls keep their
            // previous or XAML-set visibility.
            if(DeviceManager.GetYokoFoNormal().IsHall())
            {
                povUp.OnNext(DeviceManager.GetYokoFoNormal().GetPOVPosition() == Yoko.POSITION.UP);
                povDown.OnNext(DeviceManager.GetYokoFoNormal().GetPOVPosition() == Yoko.POSITION.DOWN);
                povLeft.OnNext(DeviceManager.GetYokoFoNormal().GetPOVPosition() == Yoko.POSITION.LEFT);
                povRight.OnNext(DeviceManager.GetYokoFoNormal().GetPOVPosition() == Yoko.POSITION.RIGHT);
                povUpLeft.OnNext(DeviceManager.GetYokoFoNormal().GetPOVPosition() == Yoko.POSITION.UPLEFT);
                povDownLeft.OnNext(DeviceManager.GetYokoFoNormal().GetPOVPosition() == Yoko.POSITION.DOWNLEFT);
                povUpRight.OnNext(DeviceManager.GetYokoFoNormal().GetPOVPosition() == Yoko.POSITION.UPRIGHT);
                povDownRight.OnNext(DeviceManager.GetYokoFoNormal().GetPOVPosition() == Yoko.POSITION.DOWNRIGHT);
                povCenter.OnNext(DeviceManager.GetYokoFoNormal().GetHatSwitchButtonStatus());
            }

            // Each trim arrow takes the active brush while its button status is true and the
            // inactive brush otherwise.
            TrimLeft.OnNext(DeviceManager.GetYokoFoNormal().GetRTLeftButtonStatus() ? trimActive : trimInactive);
            TrimRight.OnNext(DeviceManager.GetYokoFoNormal().GetRTRightButtonStatus() ? trimActive : trimInactive);
            TrimUp.OnNext(DeviceManager.GetYokoFoNormal().GetETUpButtonStatus() ? trimActive : trimInactive);
            TrimDown.OnNext(DeviceManager.GetYokoFoNormal().GetETDownButtonStatus() ? trimActive : trimInactive);
            btnAPDisengageColor.OnNext(DeviceManager.GetYokoFoNormal().GetAPDisengageButtonStatus() ? colorAPDisengageActive : colorAPDisengageInctive);

            // Stored curve values are compared with the truncated slider values and written only
            // when they differ, so an unmoved slider causes no configuration write on any pass.
            float curveElevatorPosition = ConfigManager.get("YokoFo_ElevatorCurve");
            float curveAileronPosition = ConfigManager.get("YokoFo_AileronCurve");

            if (curveElevatorPosition != (int)this.FindControl<Slider>("sliderElevatorCurve").Value)
            {
                ConfigManager.set("YokoFo_ElevatorCurve", (int)this.FindControl<Slider>("sliderElevatorCurve").Value, true);
            }
            if (curveAileronPosition != (int)this.FindControl<Slider>("sliderAileronCurve").Value)
            {
                ConfigManager.set("YokoFo_AileronCurve", (int)this.FindControl<Slider>("sliderAileronCurve").Value, true);
            }

            // Passes slider positions, not corrections; the Update methods convert them before
            // display and storage.
            UpdateCorrectionValueX((int)this.FindControl<Slider>("sliderCorrectionX").Value);
            UpdateCorrectionValueY((int)this.FindControl<Slider>("sliderCorrectionY").Value);
        }

        void OnBackArrowTap(Object sender, RoutedEventArgs e)
        {
            MainView.OnBackArrowTap();
        }

        /// <summary>
        /// UseShellExecute true makes Process.Start hand the address to the shell's default
        /// handler. On .NET Core it defaults to false, and the address would then be started as an
        /// executable.
        /// </summary>
        void OnUsersManualButtonClick(Object sender, RoutedEventArgs e)
        {
            var psi = new ProcessStartInfo
            {
                FileName = "https://downloads.example/docs/yoko+/latest/yoko_yoko+_user's_manual.pdf",
                UseShellExecute = true
            };
            MainView.OpenUsersManual(psi);
        }
        /// <summary>
        /// The path runs from (0,400) to (500,0) and has its first control point on the start
        /// point, so only the second control point shapes it. At 5 that point is (250,200), the
        /// midpoint of the chord, so all points are collinear and the curve is straight. At 6 it
        /// becomes (210,150); at 0 it becomes (450,450). Each step moves it 40 on x and 50 on y.
        /// </summary>
        private Geometry calcCurve(int valCurve)
        {
            auxCurveX = 250 - (valCurve - 5) * 40;
            auxCurveY = 200 - (valCurve - 5) * 50;
            return Geometry.Parse("M 0,400 C 0,400 " + auxCurveX.ToString() + ", " + auxCurveY.ToString() + " 500,0");
        }
        /// <summary>
        /// Shows the converted correction as text on every call, but writes to the configuration
        /// only when it differs from the stored value. Every calcCorrectionAxisValues call here
        /// gets the same input, so all three give the same number.
        /// </summary>
        private void UpdateCorrectionValueX(double value)
        {
            CorrectionAxisXString.OnNext(calcCorrectionAxisValues((int)value).ToString());
            float correctionAxisPositionX = ConfigManager.get("YokoFo_centerCorrectionAxisX");
            if (correctionAxisPositionX != calcCorrectionAxisValues((int)value)) ConfigManager.set("YokoFo_centerCorrectionAxisX", calcCorrectionAxisValues((int)value), true);
        }
        /// <summary>
        /// Mirror of UpdateCorrectionValueX for the Y slider, text and configuration key.
        /// </summary>
        private void UpdateCorrectionValueY(double value)
        {
            CorrectionAxisYString.OnNext(calcCorrectionAxisValues((int)value).ToString());
            float correctionAxisPositionY = ConfigManager.get("YokoFo_centerCorrectionAxisY");
            if (correctionAxisPositionY != calcCorrectionAxisValues((int)value)) ConfigManager.set("YokoFo_centerCorrectionAxisY", calcCorrectionAxisValues((int)value), true);
        }
        /// <summary>
        /// Maps slider position and stored correction as 1250 minus the input. Applying it twice
        /// gives back the input, since 1250 minus (1250 minus v) is v, so one method converts in
        /// both directions. For example, 0 and 1250 map to each other, as do 1300 and -50.
        /// </summary>
        private int calcCorrectionAxisValues(int valCorrectionAxis)
        {
            int valRef = 1250;
            int val = valRef - valCorrectionAxis;
            return val;
        }
        /// <summary>
        /// Replaces this page through MainView with a new YokeFoCalibrationPage instance, created
        /// on every click.
        /// </summary>
        void BtnYokeCalibration_Click(Object sender, RoutedEventArgs e)
        {
            MainView.LoadPage(new YokeFoCalibrationPage());
        }
        void TogglePilotFO_Click(Object sender, RoutedEventArgs e)
        {
            // Leaves the toggle entirely to ConfigManager.toggleYokoPilotFOPath; the page keeps no
            // state for it.
            ConfigManager.toggleYokoPilotFOPath();
        }
        /// <summary>
        /// Loads this page's XAML. It must run before the constructor's FindControl lookups, which
        /// search the loaded controls.
        /// </summary>
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
