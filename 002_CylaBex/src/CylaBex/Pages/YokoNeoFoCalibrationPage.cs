/*
 * Polls the yoke on each timer tick and pushes its readings through Rx subjects, which the
 * constructor binds to shapes on a canvas: crosshair lines for the raw and shaped axis positions,
 * hat images, button and trim fills, and two Bezier response curves. The constructor must bind
 * every control before it seeds the curve and correction sliders from ConfigManager, because a
 * plain Subject only delivers values sent after a binding subscribes. Sliders are bound one way
 * from their subjects. Later user moves are read back from the controls on each tick and written
 * to ConfigManager only when they differ from the stored value.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Path = Avalonia.Controls.Shapes.Path;
using CylaBex.Config;
using Avalonia.Interactivity;
using CylaBex.Pages.Models;
using CylaBex;
using CylaBex.VFDevices;
using System.Diagnostics;
using CylaBex.Views;

namespace CylaBex.Pages
{
    
    /// <summary>
    /// timer_callback overrides a VFGenericPage member, and apart from the initial slider seeds,
    /// every value shown on the canvas is pushed from it.
    /// </summary>
    public class YokoNeoFoCalibrationPage : VFGenericPage
    {
        private Canvas YokoCanvas;
        /// <summary>
        /// Endpoints of the two crossed input lines; each pair of subjects feeds the start and end
        /// of one line.
        /// </summary>
        private readonly Subject<Point> yokoX = new Subject<Point>();
        private readonly Subject<Point> yokoXe = new Subject<Point>();
        private readonly Subject<Point> yokoY = new Subject<Point>();
        private readonly Subject<Point> yokoYe = new Subject<Point>();
        /// <summary>
        /// Same four endpoints for the output crosshair, drawn from the sloped axis values.
        /// </summary>
        private readonly Subject<Point> yokoXOutput = new Subject<Point>();
        private readonly Subject<Point> yokoXeOutput = new Subject<Point>();
        private readonly Subject<Point> yokoYOutput = new Subject<Point>();
        private readonly Subject<Point> yokoYeOutput = new Subject<Point>();
        /// <summary>
        /// Visibility flags for the hat images; on a Hall device each tick sets each flag to
        /// whether the current POSITION equals its direction.
        /// </summary>
        private readonly Subject<bool> povUp = new Subject<bool>();
        private readonly Subject<bool> povDown = new Subject<bool>();
        private readonly Subject<bool> povLeft = new Subject<bool>();
        private readonly Subject<bool> povRight = new Subject<bool>();
        private readonly Subject<bool> povUpLeft = new Subject<bool>();
        private readonly Subject<bool> povDownLeft = new Subject<bool>();
        private readonly Subject<bool> povUpRight = new Subject<bool>();
        private readonly Subject<bool> povDownRight = new Subject<bool>();
        private readonly Subject<bool> povCenter = new Subject<bool>();
        private readonly Subject<Geometry> elevCurveData = new Subject<Geometry>();
        private readonly Subject<Geometry> aileronCurveData = new Subject<Geometry>();
        private readonly Subject<double> elevCurveSliderValue = new Subject<double>();
        private readonly Subject<double> aileronCurveSliderValue = new Subject<double>();
        private readonly Subject<IBrush> btnPTTColor = new Subject<IBrush>();
        private readonly Subject<IBrush> btnAPDisengageColor = new Subject<IBrush>();
        private readonly Subject<IBrush> btnCameraColor = new Subject<IBrush>();
        private readonly Subject<IBrush> TrimLeft = new Subject<IBrush>();
        private readonly Subject<IBrush> TrimRight = new Subject<IBrush>();
        private readonly Subject<IBrush> TrimUp = new Subject<IBrush>();
        private readonly Subject<IBrush> TrimDown = new Subject<IBrush>();
        /// <summary>
        /// Brushes are parsed once here and reused on every tick.
        /// </summary>
        private IBrush colorPTTActive = Brush.Parse("#A00");
        private IBrush colorPTTInctive = Brush.Parse("#400");
        private IBrush colorAPDisengageActive = Brush.Parse("#AAA");
        private IBrush colorAPDisengageInctive = Brush.Parse("#111");
        /// <summary>
        /// The camera button has its own inactive brush, but its active state reuses
        /// colorAPDisengageActive.
        /// </summary>
        private IBrush colorCameraInactive = Brush.Parse("Black");
        private IBrush trimActive = Brush.Parse("#E70");
        private IBrush trimInactive = Brush.Parse("#000");
        /// <summary>
        /// Control point of the most recent curve built by calcCurve; it starts at the neutral
        /// point (250,200) and is overwritten on every call, so after a tick it holds the aileron
        /// curve's point.
        /// </summary>
        private int auxCurveX = 250;
        private int auxCurveY = 200;
        /// <summary>
        /// Public subjects feeding the centre-correction sliders and their labels; the sliders hold
        /// 1250 minus the stored correction.
        /// </summary>
        public Subject<double> CorrectionAxisX = new Subject<double>();
        public Subject<double> CorrectionAxisY = new Subject<double>();
        public Subject<string> CorrectionAxisXString = new Subject<string>();
        public Subject<string> CorrectionAxisYString = new Subject<string>();

        public YokoNeoFoCalibrationPage()
        {
            InitializeComponent();

            // Axis, hat, button, trim and curve controls are looked up through this canvas, while
            // the correction sliders, labels and reset buttons are found from the page itself.
            YokoCanvas = this.FindControl<Canvas>("YokoCanvas");

            // Binding to a subject gives one-way updates: the line takes each Point that
            // timer_callback pushes.
            YokoCanvas
                .FindControl<Line>("LineXInput")
                .Bind(Line.StartPointProperty, yokoX);

            YokoCanvas
                .FindControl<Line>("LineXInput")
                .Bind(Line.EndPointProperty, yokoXe);

            YokoCanvas
                .FindControl<Line>("LineYInput")
                .Bind(Line.StartPointProperty, yokoY);

            YokoCanvas
                .FindControl<Line>("LineYInput")
                .Bind(Line.EndPointProperty, yokoYe);

            YokoCanvas
                .FindControl<Line>("LineXOutput")
                .Bind(Line.StartPointProperty, yokoXOutput);

            YokoCanvas
                .FindControl<Line>("LineXOutput")
                .Bind(Line.EndPointProperty, yokoXeOutput);

            YokoCanvas
                .FindControl<Line>("LineYOutput")
                .Bind(Line.StartPointProperty, yokoYOutput);

            YokoCanvas
                .FindControl<Line>("LineYOutput")
                .Bind(Line.EndPointProperty, yokoYeOutput);

            YokoCanvas
                .FindControl<Image>("PovUp")
                .Bind(IsVisibleProperty, povUp);

            YokoCanvas
                .FindControl<Image>("PovDown")
                .Bind(IsVisibleProperty, povDown);

            YokoCanvas
                .FindControl<Image>("PovLeft")
                .Bind(IsVisibleProperty, povLeft);

            YokoCanvas
                .FindControl<Image>("PovRight")
                .Bind(IsVisibleProperty, povRight);

            YokoCanvas
                .FindControl<Image>("PovUpLeft")
                .Bind(IsVisibleProperty, povUpLeft);

            YokoCanvas
                .FindControl<Image>("PovDownLeft")
                .Bind(IsVisibleProperty, povDownLeft);

            YokoCanvas
                .FindControl<Image>("PovUpRight")
                .Bind(IsVisibleProperty, povUpRight);

            YokoCanvas
                .FindControl<Image>("PovDownRight")
                .Bind(IsVisibleProperty, povDownRight);

            YokoCanvas
                .FindControl<Ellipse>("PovCenter")
                .Bind(IsVisibleProperty, povCenter);

            YokoCanvas
                .FindControl<Ellipse>("btnPTT")
                .Bind(Ellipse.FillProperty, btnPTTColor);

            YokoCanvas
                .FindControl<Ellipse>("btnAPDisengage")
                .Bind(Ellipse.FillProperty, btnAPDisengageColor);

            YokoCanvas
                .FindControl<Ellipse>("btnCamera")
                .Bind(Ellipse.FillProperty, btnCameraColor);

            // Ellipse.FillProperty resolves to the static Shape property, so it also sets the fill
            // of these Polygon triangles.
            YokoCanvas
                .FindControl<Polygon>("trimLeft")
                .Bind(Ellipse.FillProperty, TrimLeft);

            YokoCanvas
                .FindControl<Polygon>("trimRight")
                .Bind(Ellipse.FillProperty, TrimRight);

            YokoCanvas
                .FindControl<Polygon>("trimUp")
                .Bind(Ellipse.FillProperty, TrimUp);

            YokoCanvas
                .FindControl<Polygon>("trimDown")
                .Bind(Ellipse.FillProperty, TrimDown);

            YokoCanvas
                .FindControl<Path>("elevCurve")
                .Bind(Path.DataProperty, elevCurveData);

            YokoCanvas
                .FindControl<Path>("aileronCurve")
                .Bind(Path.DataProperty, aileronCurveData);

            YokoCanvas
                .FindControl<Slider>("sliderElevatorCurve")
                .Bind(Slider.ValueProperty, elevCurveSliderValue);

            YokoCanvas
                .FindControl<Slider>("sliderAileronCurve")
                .Bind(Slider.ValueProperty, aileronCurveSliderValue);

            // getInt values arrive as doubles on the sliders, so the first tick finds slider and
            // config equal and writes nothing back.
            elevCurveSliderValue.OnNext(ConfigManager.getInt("YokoNeoFo_ElevatorCurve"));
            aileronCurveSliderValue.OnNext(ConfigManager.getInt("YokoNeoFo_AileronCurve"));

            this.FindControl<Slider>("sliderCorrectionX").Bind(Slider.ValueProperty, CorrectionAxisX);
            this.FindControl<Slider>("sliderCorrectionY").Bind(Slider.ValueProperty, CorrectionAxisY);
            this.FindControl<TextBlock>("TxtCorrectionX").Bind(TextBlock.TextProperty, CorrectionAxisXString);
            this.FindControl<TextBlock>("TxtCorrectionY").Bind(TextBlock.TextProperty, CorrectionAxisYString);

            // A stored correction c shows as 1250 - c on the slider; for example, stored 30 puts
            // the slider at 1220, and UpdateCorrectionValueX turns 1220 back into 30.
            CorrectionAxisX.OnNext(calcCorrectionAxisValues(ConfigManager.getInt("YokoNeoFo_centerCorrectionAxisX")));
            CorrectionAxisY.OnNext(calcCorrectionAxisValues(ConfigManager.getInt("YokoNeoFo_centerCorrectionAxisY")));

            // FindControl runs again inside the add and remove delegates, so the handler attaches
            // to whichever button has that name at subscription time.
            Observable.FromEventPattern<EventHandler<RoutedEventArgs>, RoutedEventArgs>(
                    h => this.FindControl<Button>("ButtonResetX").Click += h,
                    h => this.FindControl<Button>("ButtonResetX").Click -= h)
                .Subscribe(x => 
                    {
                        // Setting the slider to 1250 makes the next tick store a correction of
                        // 1250 - 1250 = 0.
                        this.FindControl<Slider>("sliderCorrectionX").Value = calcCorrectionAxisValues(0);
                    });
            Observable.FromEventPattern<EventHandler<RoutedEventArgs>, RoutedEventArgs>(
                    h => this.FindControl<Button>("ButtonResetY").Click += h,
                    h => this.FindControl<Button>("ButtonResetY").Click -= h)
                .Subscribe(x => 
                    {
                        this.FindControl<Slider>("sliderCorrectionY").Value = calcCorrectionAxisValues(0);
                    });
        }

        protected override void timer_callback(Object sender, EventArgs e)
        {
            // Rebuilds both curves from the slider positions on every tick, truncating each value
            // to int first.
            elevCurveData.OnNext(calcCurve((int)this.FindControl<Slider>("sliderElevatorCurve").Value));
            aileronCurveData.OnNext(calcCurve((int)this.FindControl<Slider>("sliderAileronCurve").Value));

            btnPTTColor.OnNext(DeviceManager.GetYokoNeoFo().GetPTTButtonStatus() ? colorPTTActive : colorPTTInctive);
            btnAPDisengageColor.OnNext(DeviceManager.GetYokoNeoFo().GetAPDisengageButtonStatus() ? colorAPDisengageActive : colorAPDisengageInctive);
            // Input crosshair: the raw axes are scaled by 0.05 horizontally and 0.04 vertically,
            // with arms of 25 each way; for example, aileron 1000 and elevator 2500 centre it at
            // (50,100), so this line runs from (25,100) to (75,100).
            yokoX.OnNext(new Point(DeviceManager.GetYokoNeoFo().GetAileronsAxis(false) * 0.05 - 25, DeviceManager.GetYokoNeoFo().GetElevatorAxis(false) * 0.04));
            yokoXe.OnNext(new Point(DeviceManager.GetYokoNeoFo().GetAileronsAxis(false) * 0.05 + 25, DeviceManager.GetYokoNeoFo().GetElevatorAxis(false) * 0.04));
            yokoY.OnNext(new Point(DeviceManager.GetYokoNeoFo().GetAileronsAxis(false) * 0.05, DeviceManager.GetYokoNeoFo().GetElevatorAxis(false) * 0.04 - 25));
            yokoYe.OnNext(new Point(DeviceManager.GetYokoNeoFo().GetAileronsAxis(false) * 0.05, DeviceManager.GetYokoNeoFo().GetElevatorAxis(false) * 0.04 + 25));
            // Output crosshair uses the same scales on the sloped values, shifted by (250,200);
            // sloped values of 0 centre it at (250,200).
            yokoXOutput.OnNext(new Point(DeviceManager.GetYokoNeoFo().getAileronsAxisSloped(false) * 0.05 + 250 - 25, DeviceManager.GetYokoNeoFo().getElevatorAxisSloped(false) * 0.04 + 200));
            yokoXeOutput.OnNext(new Point(DeviceManager.GetYokoNeoFo().getAileronsAxisSloped(false) * 0.05 + 250 + 25, DeviceManager.GetYokoNeoFo().getElevatorAxisSloped(false) * 0.04 + 200));
            yokoYOutput.OnNext(new Point(DeviceManager.GetYokoNeoFo().getAileronsAxisSloped(false) * 0.05 + 250, DeviceManager.GetYokoNeoFo().getElevatorAxisSloped(false) * 0.04 + 200 - 25));
            yokoYeOutput.OnNext(new Point(DeviceManager.GetYokoNeoFo().getAileronsAxisSloped(false) * 0.05 + 250, DeviceManager.GetYokoNeoFo().getElevatorAxisSloped(false) * 0.04 + 200 + 25));

            // Hat images update only for Hall devices; otherwise the flags keep whatever was last
            // pushed.
            if (DeviceManager.GetYokoNeoFo().IsHall())
	    {
                povCenter.OnNext(DeviceManager.GetYokoNeoFo().GetNeoPOVPosition() == Yoko.POSITION.CENTER);
                povUp.OnNext(DeviceManager.GetYokoNeoFo().GetNeoPOVPosition() == Yoko.POSITION.UP);
                povDown.OnNext(DeviceManager.GetYokoNeoFo().GetNeoPOVPosition() == Yoko.POSITION.DOWN);
                povLeft.OnNext(DeviceManager.GetYokoNeoFo().GetNeoPOVPosition() == Yoko.POSITION.LEFT);
                povRight.OnNext(DeviceManager.GetYokoNeoFo().GetNeoPOVPosition() == Yoko.POSITION.RIGHT);
                povUpLeft.OnNext(DeviceManager.GetYokoNeoFo().GetNeoPOVPosition() == Yoko.POSITION.UPLEFT);
                povDownLeft.OnNext(DeviceManager.GetYokoNeoFo().GetNeoPOVPosition() == Yoko.POSITION.DOWNLEFT);
                povUpRight.OnNext(DeviceManager.GetYokoNeoFo().GetNeoPOVPosition() == Yoko.POSITION.UPRIGHT);
                povDownRight.OnNext(DeviceManager.GetYokoNeoFo().GetNeoPOVPosition() == Yoko.POSITION.DOWNRIGHT);
	    }
            
            // Each trim direction lights independently, so two can show at once if the device
            // reports both.
            TrimLeft.OnNext(DeviceManager.GetYokoNeoFo().PilotTrimL ? trimActive : trimInactive);
            TrimRight.OnNext(DeviceManager.GetYokoNeoFo().PilotTrimR ? trimActive : trimInactive);
            TrimUp.OnNext(DeviceManager.GetYokoNeoFo().PilotTrimUp ? trimActive : trimInactive);
            TrimDown.OnNext(DeviceManager.GetYokoNeoFo().PilotTrimDn ? trimActive : trimInactive);
            btnCameraColor.OnNext(DeviceManager.GetYokoNeoFo().PilotCameraButton ? colorAPDisengageActive : colorCameraInactive);

            // Config values come back as float and the sliders are truncated to int before the
            // comparison, so a slider move that stays below the next integer causes no write.
            float ele = ConfigManager.get("YokoNeoFo_ElevatorCurve");
            float ail = ConfigManager.get("YokoNeoFo_AileronCurve");
            if (ele != (int)this.FindControl<Slider>("sliderElevatorCurve").Value)
            {
                ConfigManager.set("YokoNeoFo_ElevatorCurve",
                              (int)this.FindControl<Slider>("sliderElevatorCurve").Value, true);
            }
            if (ail != (int)this.FindControl<Slider>("sliderAileronCurve").Value)
            {
                ConfigManager.set("YokoNeoFo_AileronCurve",
                              (int)this.FindControl<Slider>("sliderAileronCurve").Value, true);
            }

            // Correction updates run on every tick and refresh the labels even when nothing is
            // saved.
            UpdateCorrectionValueX(this.FindControl<Slider>("sliderCorrectionX").Value);
            UpdateCorrectionValueY(this.FindControl<Slider>("sliderCorrectionY").Value);
        }

        private void OnBackArrowTap(object sender, RoutedEventArgs e) => MainView.OnBackArrowTap();

        /// <summary>
        /// The shell opens the manual address in its default handler; UseShellExecute must be true
        /// for that on .NET Core, where it defaults to false.
        /// </summary>
        private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
        {
            var info =
                new System.Diagnostics.ProcessStartInfo
                {
                    FileName = "https://downloads.vendor.example/docs/yoko+/latest/yoko_yoko+_user's_manual.pdf",
                    UseShellExecute = true
                };
            MainView.OpenUsersManual(info);
        }
        
        /// <summary>
        /// Builds a cubic Bezier from (0,400) to (500,0) whose first control point sits on the
        /// start and whose second is (auxCurveX, auxCurveY). At 5 that point is (250,200),
        /// collinear with both ends, so the curve is straight; 7 moves it to (170,100) and 3 to
        /// (330,300), bending the curve to opposite sides.
        /// </summary>
        private Geometry calcCurve(int valCurve)
        {
            auxCurveX = 250 - ((valCurve - 5) * 40);
            auxCurveY = 200 - ((valCurve - 5) * 50);
            return Geometry.Parse("M 0,400 C 0,400 " + auxCurveX.ToString() + ", " + auxCurveY.ToString() + " 500,0");
        }
        
        
        /// <summary>
        /// The truncated slider value v becomes a correction of 1250 - v, which is shown as text
        /// and written to config only when it differs from the stored float.
        /// </summary>
        private void UpdateCorrectionValueX(double value)
        {   
            CorrectionAxisXString.OnNext(calcCorrectionAxisValues((int)value).ToString());
            float corrX = ConfigManager.get("YokoNeoFo_centerCorrectionAxisX");
            if (corrX != calcCorrectionAxisValues((int)value)) ConfigManager.set("YokoNeoFo_centerCorrectionAxisX", calcCorrectionAxisValues((int)value), true);
        }
        
        /// <summary>
        /// Same as UpdateCorrectionValueX, but for the Y slider, label and config key.
        /// </summary>
        private void UpdateCorrectionValueY(double value) 
        {
            CorrectionAxisYString.OnNext(calcCorrectionAxisValues((int)value).ToString());
            float corrY = ConfigManager.get("YokoNeoFo_centerCorrectionAxisY");
            if (corrY != calcCorrectionAxisValues((int)value)) ConfigManager.set("YokoNeoFo_centerCorrectionAxisY", calcCorrectionAxisValues((int)value), true);
        }
        
        /// <summary>
        /// x to 1250 - x is its own inverse, so the same method maps a stored correction to a
        /// slider value and back; for example, 1250 gives 0 and 0 gives 1250.
        /// </summary>
        private int calcCorrectionAxisValues(int valCorrectionAxis)
        {
            int returnValue = 1250;  //1250 is correct for yoko springs
            return returnValue - valCorrectionAxis;
        }
     
        private void BtnYokeCalibration_Click(object sender, RoutedEventArgs e) {
            // Replaces this page in MainView with a new YokeNeoFoCalibrationPage instance.
            MainView.LoadPage(new YokeNeoFoCalibrationPage());
        }
        private void TogglePilotFO_Click(object sender, RoutedEventArgs e) {
            // Only flips the setting through ConfigManager; nothing on this page is refreshed
            // here.
            ConfigManager.toggleYokoPilotFOPath();
        }
        /// <summary>
        /// Must run before any FindControl lookup, because it loads the XAML that creates the named
        /// controls.
        /// </summary>
        private void InitializeComponent() {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
