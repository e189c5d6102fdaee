/*
 * Shows the yoke's live state and edits its saved settings. The constructor binds named canvas
 * controls to Rx subjects, then pushes the saved settings into them, so the bindings must exist
 * first. A subject does not replay earlier values to a later binding. timer_callback then polls
 * the device on every call: it pushes raw and sloped stick crosses, hat-switch, button and trim
 * states, and redraws both curves. It also writes curve and center-correction slider values back
 * to ConfigManager, but only when they differ from what is stored. Click handlers save the
 * hat-switch toggle, open the manual, go back and load the calibration page.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using System;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using CylaBex.Config;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Views;
using Path = Avalonia.Controls.Shapes.Path;

namespace CylaBex.Pages
{
	/// <summary>
	/// Page whose controls are driven through Subject fields bound in the constructor; each OnNext
	/// replaces the bound property value on the control.
	/// </summary>
	public class YokoNeoCalibrationPage : VFGenericPage
	{

		private Canvas YokoCanvas;
		/// <summary>
		/// Start and end points of the raw-input cross: a horizontal and a vertical line, each 50
		/// units long, centered on the stick position.
		/// </summary>
		private Subject<Point> yokoX = new Subject<Point>();
		private Subject<Point> yokoXe = new Subject<Point>();
		private Subject<Point> yokoY = new Subject<Point>();
		private Subject<Point> yokoYe = new Subject<Point>();
		/// <summary>
		/// Same cross for the sloped output, drawn offset by 250,200 from the raw one.
		/// </summary>
		private Subject<Point> yokoXOutput = new Subject<Point>();
		private Subject<Point> yokoXeOutput = new Subject<Point>();
		private Subject<Point> yokoYOutput = new Subject<Point>();
		private Subject<Point> yokoYeOutput = new Subject<Point>();
		/// <summary>
		/// Each hat image is visible only while its subject last received true.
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
		/// Bezier geometries drawn for the elevator and aileron response curves, rebuilt from the
		/// slider values on each timer call.
		/// </summary>
		private Subject<Geometry> elevCurveData = new Subject<Geometry>();
		private Subject<Geometry> aileronCurveData = new Subject<Geometry>();
		private Subject<double> elevCurveSliderValue = new Subject<double>();
		private Subject<double> aileronCurveSliderValue = new Subject<double>();
		private Subject<IBrush> btnPTTColor = new Subject<IBrush>();
		private Subject<IBrush> btnAPDisengageColor = new Subject<IBrush>();
		private Subject<IBrush> btnCameraColor = new Subject<IBrush>();
		private Subject<IBrush> TrimLeft = new Subject<IBrush>();
		private Subject<IBrush> TrimRight = new Subject<IBrush>();
		private Subject<IBrush> TrimUp = new Subject<IBrush>();
		private Subject<IBrush> TrimDown = new Subject<IBrush>();

		private IBrush colorPTTActive = Brush.Parse("#A00");
		private IBrush colorPTTInctive = Brush.Parse("#400");
		private IBrush colorAPDisengageActive = Brush.Parse("#AAA");
		private IBrush colorAPDisengageInctive = Brush.Parse("#111");
		private IBrush colorCameraInactive = Brush.Parse("Black");
		private IBrush trimActive = Brush.Parse("#E70");
		private IBrush trimInactive = Brush.Parse("#000");
		/// <summary>
		/// Second control point of the curve path, overwritten by every calcCurve call; the initial
		/// 250,200 match a curve value of 5.
		/// </summary>
		private int auxCurveX = 250;
		private int auxCurveY = 200;

		/// <summary>
		/// Center-correction slider values as positions on the slider, which are 1250 minus the
		/// stored setting (see calcCorrectionAxisValues).
		/// </summary>
		public Subject<double> CorrectionAxisX = new Subject<double>();
		public Subject<double> CorrectionAxisY = new Subject<double>();

		/// <summary>
		/// Text for the correction labels, showing the stored form rather than the slider position.
		/// </summary>
		public Subject<string> CorrectionAxisXString = new Subject<string>();
		public Subject<string> CorrectionAxisYString = new Subject<string>();

		public YokoNeoCalibrationPage() : base()
		{
			this.InitializeComponent();
			YokoCanvas = this.FindControl<Canvas>("YokoCanvas");
			// Bidings
			YokoCanvas.FindControl<Line>("LineXInput").Bind(Line.StartPointProperty, this.yokoX);
			YokoCanvas.FindControl<Line>("LineXInput").Bind(Line.EndPointProperty, this.yokoXe);
			YokoCanvas.FindControl<Line>("LineYInput").Bind(Line.StartPointProperty, this.yokoY);
			YokoCanvas.FindControl<Line>("LineYInput").Bind(Line.EndPointProperty, this.yokoYe);
			YokoCanvas.FindControl<Line>("LineXOutput").Bind(Line.StartPointProperty, this.yokoXOutput);
			YokoCanvas.FindControl<Line>("LineXOutput").Bind(Line.EndPointProperty, this.yokoXeOutput);
			YokoCanvas.FindControl<Line>("LineYOutput").Bind(Line.StartPointProperty, this.yokoYOutput);
			YokoCanvas.FindControl<Line>("LineYOutput").Bind(Line.EndPointProperty, this.yokoYeOutput);
			YokoCanvas.FindControl<Image>("PovUp").Bind(Visual.IsVisibleProperty, this.povUp);
			YokoCanvas.FindControl<Image>("PovDown").Bind(Visual.IsVisibleProperty, this.povDown);
			YokoCanvas.FindControl<Image>("PovLeft").Bind(Visual.IsVisibleProperty, this.povLeft);
			YokoCanvas.FindControl<Image>("PovRight").Bind(Visual.IsVisibleProperty, this.povRight);
			YokoCanvas.FindControl<Image>("PovUpLeft").Bind(Visual.IsVisibleProperty, this.povUpLeft);
			YokoCanvas.FindControl<Image>("PovDownLeft").Bind(Visual.IsVisibleProperty, this.povDownLeft);
			YokoCanvas.FindControl<Image>("PovUpRight").Bind(Visual.IsVisibleProperty, this.povUpRight);
			YokoCanvas.FindControl<Image>("PovDownRight").Bind(Visual.IsVisibleProperty, this.povDownRight);
			YokoCanvas.FindControl<Ellipse>("PovCenter").Bind(Visual.IsVisibleProperty, this.povCenter);
			YokoCanvas.FindControl<Ellipse>("btnPTT").Bind(Ellipse.FillProperty, this.btnPTTColor);
			YokoCanvas.FindControl<Ellipse>("btnAPDisengage").Bind(Ellipse.FillProperty, this.btnAPDisengageColor);
			YokoCanvas.FindControl<Ellipse>("btnCamera").Bind(Ellipse.FillProperty, this.btnCameraColor);
			YokoCanvas.FindControl<Polygon>("trimLeft").Bind(Polygon.FillProperty, this.TrimLeft);
			YokoCanvas.FindControl<Polygon>("trimRight").Bind(Polygon.FillProperty, this.TrimRight);
			YokoCanvas.FindControl<Polygon>("trimUp").Bind(Polygon.FillProperty, this.TrimUp);
			YokoCanvas.FindControl<Polygon>("trimDown").Bind(Polygon.FillProperty, this.TrimDown);
			YokoCanvas.FindControl<Path>("elevCurve").Bind(Path.DataProperty, this.elevCurveData);
			YokoCanvas.FindControl<Path>("aileronCurve").Bind(Path.DataProperty, this.aileronCurveData);
			// Binding before the OnNext calls below is required, because a Subject pushed before
			// the binding exists loses the value.
			YokoCanvas.FindControl<Slider>("sliderElevatorCurve").Bind(Avalonia.Controls.Primitives.RangeBase.ValueProperty, this.elevCurveSliderValue);
			YokoCanvas.FindControl<Slider>("sliderAileronCurve").Bind(Avalonia.Controls.Primitives.RangeBase.ValueProperty, this.aileronCurveSliderValue);
			// Load config
			this.FindControl<ToggleSwitch>("chkHatswitchDisabled").IsChecked = ConfigManager.getBool("YokoNeo_HatswitchDisabled");
			// Seeds the curve sliders from settings; from then on the sliders are the source that
			// timer_callback reads and saves.
			elevCurveSliderValue.OnNext(ConfigManager.getInt("YokoNeo_ElevatorCurve"));
			aileronCurveSliderValue.OnNext(ConfigManager.getInt("YokoNeo_AileronCurve"));

			this.FindControl<Slider>("sliderCorrectionX").Bind(Avalonia.Controls.Primitives.RangeBase.ValueProperty, this.CorrectionAxisX);
			this.FindControl<Slider>("sliderCorrectionY").Bind(Avalonia.Controls.Primitives.RangeBase.ValueProperty, this.CorrectionAxisY);

			this.FindControl<TextBlock>("TxtCorrectionX").Bind(TextBlock.TextProperty, this.CorrectionAxisXString);
			this.FindControl<TextBlock>("TxtCorrectionY").Bind(TextBlock.TextProperty, this.CorrectionAxisYString);

			// Stored correction is turned back into a slider position. The mapping is its own
			// inverse, so a stored 1200 gives slider 50, which saves as 1200 again.
			CorrectionAxisX.OnNext(calcCorrectionAxisValues(ConfigManager.getInt("YokoNeo_centerCorrectionAxisX")));
			CorrectionAxisY.OnNext(calcCorrectionAxisValues(ConfigManager.getInt("YokoNeo_centerCorrectionAxisY")));

			// Puts the slider at 1250, the position meaning a stored correction of 0; the next
			// timer call shows and saves it.
			this.FindControl<Button>("ButtonResetX").Click += (sender, e) => this.FindControl<Slider>("sliderCorrectionX").Value = calcCorrectionAxisValues(0);
			this.FindControl<Button>("ButtonResetY").Click += (sender, e) => this.FindControl<Slider>("sliderCorrectionY").Value = calcCorrectionAxisValues(0);

			ComboBox yokoneocomboboxoptionslist = this.FindControl<ComboBox>("YokoNeoComboBoxOptionsList");
			// Subscribes before restoring SelectedIndex, so setting the saved index raises
			// SelectionChanged and writes that same index back to settings.
			Observable.FromEventPattern<EventHandler<SelectionChangedEventArgs>, SelectionChangedEventArgs>(
				handler => yokoneocomboboxoptionslist.SelectionChanged += handler,
				handler => yokoneocomboboxoptionslist.SelectionChanged -= handler)
				.Subscribe(e => SelectedIndexButtonHadSwitchChanged(e));
			yokoneocomboboxoptionslist.SelectedIndex = ConfigManager.getInt("YokoNeo_SelectedComboBoxOptionsList");
		}
		private void SelectedIndexButtonHadSwitchChanged(System.Reactive.EventPattern<SelectionChangedEventArgs> e)
		{
			// Saves whatever index the combo box now has, immediately on each selection change.
			ConfigManager.set("YokoNeo_SelectedComboBoxOptionsList", ((ComboBox)e.Sender).SelectedIndex, true);
		}
		/// <summary>
		/// Each call polls the device again, reading it through DeviceManager getters for every
		/// value rather than from a cached reference.
		/// </summary>
		protected override void timer_callback(object sender, EventArgs e)
		{

			elevCurveData.OnNext(calcCurve((int)this.FindControl<Slider>("sliderElevatorCurve").Value));
			aileronCurveData.OnNext(calcCurve((int)this.FindControl<Slider>("sliderAileronCurve").Value));
			// Button ellipses switch between a bright and a dark brush according to the pressed
			// state.
			btnPTTColor.OnNext(DeviceManager.GetYokoNeo().PilotPtt ? this.colorPTTActive : this.colorPTTInctive);
			btnAPDisengageColor.OnNext(DeviceManager.GetYokoNeo().PilotApDisc ? this.colorAPDisengageActive : this.colorAPDisengageInctive);
			// Raw axes are scaled by 0.05 horizontally and 0.04 vertically. For example, aileron
			// 2000 and elevator 5000 give a cross center of 100,200, and this start point is 25
			// left of it.
			yokoX.OnNext(new Point(DeviceManager.GetYokoNeo().GetAileronsAxis(false) * 0.05 - 25, DeviceManager.GetYokoNeo().GetElevatorAxis(false) * 0.04));
			yokoXe.OnNext(new Point(DeviceManager.GetYokoNeo().GetAileronsAxis(false) * 0.05 + 25, DeviceManager.GetYokoNeo().GetElevatorAxis(false) * 0.04));
			yokoY.OnNext(new Point(DeviceManager.GetYokoNeo().GetAileronsAxis(false) * 0.05, DeviceManager.GetYokoNeo().GetElevatorAxis(false) * 0.04 - 25));
			yokoYe.OnNext(new Point(DeviceManager.GetYokoNeo().GetAileronsAxis(false) * 0.05, DeviceManager.GetYokoNeo().GetElevatorAxis(false) * 0.04 + 25));
			// Sloped output axes use the same scale plus a 250,200 offset, so both crosses share
			// the canvas without overlapping.
			yokoXOutput.OnNext(new Point(DeviceManager.GetYokoNeo().getAileronsAxisSloped(false) * 0.05 + 250 - 25, DeviceManager.GetYokoNeo().getElevatorAxisSloped(false) * 0.04 + 200));
			yokoXeOutput.OnNext(new Point(DeviceManager.GetYokoNeo().getAileronsAxisSloped(false) * 0.05 + 250 + 25, DeviceManager.GetYokoNeo().getElevatorAxisSloped(false) * 0.04 + 200));
			yokoYOutput.OnNext(new Point(DeviceManager.GetYokoNeo().getAileronsAxisSloped(false) * 0.05 + 250, DeviceManager.GetYokoNeo().getElevatorAxisSloped(false) * 0.04 + 200 - 25));
			yokoYeOutput.OnNext(new Point(DeviceManager.GetYokoNeo().getAileronsAxisSloped(false) * 0.05 + 250, DeviceManager.GetYokoNeo().getElevatorAxisSloped(false) * 0.04 + 200 + 25));
			// POV locations
			if (DeviceManager.GetYokoNeo().IsHall())
			{
				// Hat images are updated only when IsHall() is true. Otherwise nothing is pushed,
				// and each image keeps the visibility it last received.
				povCenter.OnNext(DeviceManager.GetYokoNeo().GetNeoPOVPosition() == Yoko.POSITION.CENTER);
				povUp.OnNext(DeviceManager.GetYokoNeo().GetNeoPOVPosition() == Yoko.POSITION.UP);
				povDown.OnNext(DeviceManager.GetYokoNeo().GetNeoPOVPosition() == Yoko.POSITION.DOWN);
				povLeft.OnNext(DeviceManager.GetYokoNeo().GetNeoPOVPosition() == Yoko.POSITION.LEFT);
				povRight.OnNext(DeviceManager.GetYokoNeo().GetNeoPOVPosition() == Yoko.POSITION.RIGHT);
				povUpLeft.OnNext(DeviceManager.GetYokoNeo().GetNeoPOVPosition() == Yoko.POSITION.UPLEFT);
				povDownLeft.OnNext(DeviceManager.GetYokoNeo().GetNeoPOVPosition() == Yoko.POSITION.DOWNLEFT);
				povUpRight.OnNext(DeviceManager.GetYokoNeo().GetNeoPOVPosition() == Yoko.POSITION.UPRIGHT);
				povDownRight.OnNext(DeviceManager.GetYokoNeo().GetNeoPOVPosition() == Yoko.POSITION.DOWNRIGHT);
			}
			//Trims Buttons
			TrimLeft.OnNext(DeviceManager.GetYokoNeo().PilotTrimL ? this.trimActive : this.trimInactive);
			TrimRight.OnNext(DeviceManager.GetYokoNeo().PilotTrimR ? this.trimActive : this.trimInactive);
			TrimUp.OnNext(DeviceManager.GetYokoNeo().PilotTrimUp ? this.trimActive : this.trimInactive);
			TrimDown.OnNext(DeviceManager.GetYokoNeo().PilotTrimDn ? this.trimActive : this.trimInactive);
			// Save curves data
			float estadoAnteriorElevador = ConfigManager.get("YokoNeo_ElevatorCurve");
			float estadoAnteriorAleron = ConfigManager.get("YokoNeo_AileronCurve");
			if (estadoAnteriorElevador != (int)this.FindControl<Slider>("sliderElevatorCurve").Value) ConfigManager.set("YokoNeo_ElevatorCurve", (int)Math.Floor(this.FindControl<Slider>("sliderElevatorCurve").Value), true);
			if (estadoAnteriorAleron != (int)this.FindControl<Slider>("sliderAileronCurve").Value) ConfigManager.set("YokoNeo_AileronCurve", (int)this.FindControl<Slider>("sliderAileronCurve").Value, true);

			// Correction sliders go through the Update methods, which refresh the labels and
			// persist any change.
			UpdateCorrectionValueX((int)this.FindControl<Slider>("sliderCorrectionX").Value);
			UpdateCorrectionValueY((int)this.FindControl<Slider>("sliderCorrectionY").Value);
		}
		private void HatswitchDisabled_Click(object sender, RoutedEventArgs e)
		{
			// Applies the toggle to the device at once and saves it, so the setting survives
			// restarts.
			DeviceManager.GetYokoNeo().HatswitchDisabled = this.FindControl<ToggleSwitch>("chkHatswitchDisabled").IsChecked.Value;
			ConfigManager.set("YokoNeo_HatswitchDisabled", this.FindControl<ToggleSwitch>("chkHatswitchDisabled").IsChecked.Value, true);
		}
		//BACK ARROW
		private void OnBackArrowTap(object sender, RoutedEventArgs e)
		{
			// Navigation is left to MainView.
			MainView.OnBackArrowTap();
		}
		//Download User Manual
		private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
		{
			// UseShellExecute lets the operating system open the address with its default handler
			// instead of starting it as an executable.
			ProcessStartInfo psi = new ProcessStartInfo
			{
				FileName = "https://downloads.vendor.example/docs/yokoneo/latest/yokoneo_user's_manual.pdf",
				UseShellExecute = true
			};
			MainView.OpenUsersManual(psi);

		}
		/// <summary>
		/// Builds a cubic Bezier from 0,400 to 500,0. Its first control point sits on the start and
		/// its second moves with valCurve. Value 5 gives 250,200, the box center, so the curve is a
		/// straight diagonal. Value 7 gives 170,100 and bows one way; value 3 gives 330,300 and
		/// bows the other way.
		/// </summary>
		private Geometry calcCurve(int valCurve)
		{
			auxCurveX = 250 - ((valCurve - 5) * 40);
			auxCurveY = 200 - ((valCurve - 5) * 50);
			// String concatenation with int ToString yields the path text that Geometry.Parse
			// expects, such as "M 0,400 C 0,400 170, 100 500,0".
			return Geometry.Parse("M 0,400 C 0,400 " + this.auxCurveX.ToString() + ", " + this.auxCurveY.ToString() + " 500,0");
			
		}
		/// <summary>
		/// Receives a slider position, converts it to the stored form, shows it and saves it only
		/// if it differs from the current setting.
		/// </summary>
		private void UpdateCorrectionValueX(double value)
		{
			CorrectionAxisXString.OnNext(calcCorrectionAxisValues((int)value).ToString());
			// Comparing with the stored value keeps each timer call from rewriting an unchanged
			// setting.
			float estadoAnteriorCorreccionAxisX = ConfigManager.get("YokoNeo_centerCorrectionAxisX");
			if (estadoAnteriorCorreccionAxisX != calcCorrectionAxisValues((int)value)) ConfigManager.set("YokoNeo_centerCorrectionAxisX", calcCorrectionAxisValues((int)value), true);
		}
		/// <summary>
		/// Mirror of UpdateCorrectionValueX for the Y slider and its setting key.
		/// </summary>
		private void UpdateCorrectionValueY(double value)
		{
			CorrectionAxisYString.OnNext(calcCorrectionAxisValues((int)value).ToString());
			float estadoAnteriorCorreccionAxisY = ConfigManager.get("YokoNeo_centerCorrectionAxisY");
			if (estadoAnteriorCorreccionAxisY != calcCorrectionAxisValues((int)value)) ConfigManager.set("YokoNeo_centerCorrectionAxisY", calcCorrectionAxisValues((int)value), true);
		}
		/// <summary>
		/// Maps between slider position and stored correction as 1250 minus the value. Applying it
		/// twice gives back the input, so the same function converts in both directions. For
		/// example, 0 and 1250 swap.
		/// </summary>
		private int calcCorrectionAxisValues(int valCorrectionAxis)
		{
			int PremiumX = 1250;			
			return (PremiumX - valCorrectionAxis);
		}
		//YOKE CALIBRATION BUTTON
		private void BtnYokeCalibration_Click(object sender, RoutedEventArgs e)
		{
			// Opens a fresh YokeNeoCalibrationPage instance through MainView on each click.
			MainView.LoadPage(new YokeNeoCalibrationPage());
		}
		/// <summary>
		/// Camera button state is pushed only when this is called, not from timer_callback. When
		/// pressed it reuses the AP-disengage active brush.
		/// </summary>
		internal void UpdateValuePilotCameraButton()
		{
			btnCameraColor.OnNext(DeviceManager.GetYokoNeo().PilotCameraButton ? this.colorAPDisengageActive : this.colorCameraInactive);
		}

		private void InitializeComponent()
		{
			AvaloniaXamlLoader.Load(this);
		}
	}
}
