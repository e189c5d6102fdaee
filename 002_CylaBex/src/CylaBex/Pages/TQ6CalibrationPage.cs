/*
 * Shows live positions of the TQ6 lever axes and drives per-group calibration and lever-function
 * settings. Each timer_callback reads all six axes from DeviceManager.GetTQ6(), maps each to a
 * forward value of 0–100 and a reverse height of 0–50, and pushes them into Subjects that the
 * constructor bound to progress bars and borders. Choosing a group button shows that group's panel
 * and locks all three group buttons until cancel or finish unlocks them. A start button disables
 * itself and starts the matching TQ6 calibration, while the function combo boxes load from and
 * write back to ConfigManager keys.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using System;
using Avalonia.Media;
using System.Reactive.Subjects;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Config;

namespace CylaBex.Pages;

public class TQ6CalibrationPage : VFGenericPage
{
  /// <summary>
  /// These are looked up by name with FindControl on every access rather than cached in a field.
  /// </summary>
  private StackPanel stackPanelThrottle => this.FindControl<StackPanel>("stackPanelThrottle");
  private StackPanel stackPanelPropeller => this.FindControl<StackPanel>("stackPanelPropeller");
  private StackPanel stackPanelMixture => this.FindControl<StackPanel>("stackPanelMixture");
  
  private Button btnCalibrationThrottle => this.FindControl<Button>("btnCalibrationThrottle");
  private Button btnCalibrationPropeller => this.FindControl<Button>("btnCalibrationPropeller");
  private Button btnCalibrationMixture => this.FindControl<Button>("btnCalibrationMixture");

  private Button btnStartCalibrationThrottle => this.FindControl<Button>("btnStartCalibrationThrottle");
  private Button btnStartCalibrationPropeller => this.FindControl<Button>("btnStartCalibrationPropeller");
  private Button btnStartCalibrationMixture => this.FindControl<Button>("btnStartCalibrationMixture");
  
  /// <summary>
  /// There is one Subject per lever, and each OnNext value goes straight into the ProgressBar.Value
  /// binding made in the constructor.
  /// </summary>
  private Subject<double> throttle1 = new Subject<double>();
  private Subject<double> throttle2 = new Subject<double>();
  private Subject<double> propeller1 = new Subject<double>();
  private Subject<double> propeller2 = new Subject<double>();
  private Subject<double> mixture1 = new Subject<double>();
  private Subject<double> mixture2 = new Subject<double>();
  
  /// <summary>
  /// The reverse-range Subjects feed Border.Height, so their values are heights in layout units,
  /// not percentages.
  /// </summary>
  private Subject<double> throttle1Rev = new Subject<double>();
  private Subject<double> propeller1Rev = new Subject<double>();
  private Subject<double> mixture1Rev = new Subject<double>();
  private Subject<double> throttle2Rev = new Subject<double>();
  private Subject<double> propeller2Rev = new Subject<double>();
  private Subject<double> mixture2Rev = new Subject<double>();

  /// <summary>
  /// These hold the last forward percentages, overwritten on every timer_callback, and this class
  /// only writes them before pushing them on.
  /// </summary>
  private double throttle1Bar = 0;
  private double Propeller1Bar = 0;
  private double Mixture1Bar = 0;
  private double throttle2Bar = 0;
  private double Propeller2Bar = 0;
  private double Mixture2Bar = 0;
  
  /// <summary>
  /// These hold the last reverse percentages (0–100), before they are scaled down to a border
  /// height.
  /// </summary>
  private double throttle1BarRev = 0;
  private double Propeller1BarRev = 0;
  private double Mixture1BarRev = 0;
  private double throttle2BarRev = 0;
  private double Propeller2BarRev = 0;
  private double Mixture2BarRev = 0;

  public TQ6CalibrationPage() : base()
  {
    // This must run first, because the FindControl and Find lookups below can only find controls
    // after the XAML has been loaded.
    InitializeComponent();
    
    {
      // The bindings are made once here, and afterwards the page changes its indicators only by
      // pushing values into the Subjects.
      var throttle1Progress = this.FindControl<ProgressBar>("progressThrottle1");
      var throttle2Progress = this.FindControl<ProgressBar>("progressThrottle2");
      var propeller1Progress = this.FindControl<ProgressBar>("progressPropeller1");
      var propeller2Progress = this.FindControl<ProgressBar>("progressPropeller2");
      var mixture1Progress = this.FindControl<ProgressBar>("progressMixture1");
      var mixture2Progress = this.FindControl<ProgressBar>("progressMixture2");
      
      // The reverse indicators are Borders whose height, rather than a bar value, shows how far a
      // lever is in reverse.
      var throttle1RevProgress = this.FindControl<Border>("progressThrottle1Rev");
      var throttle2RevProgress = this.FindControl<Border>("progressThrottle2Rev");
      var propeller1RevProgress = this.FindControl<Border>("progressPropeller1Rev");
      var propeller2RevProgress = this.FindControl<Border>("progressPropeller2Rev");
      var mixture1RevProgress = this.FindControl<Border>("progressMixture1Rev");
      var mixture2RevProgress = this.FindControl<Border>("progressMixture2Rev");

      throttle1Progress.Bind(ProgressBar.ValueProperty, throttle1);
      throttle2Progress.Bind(ProgressBar.ValueProperty, throttle2);
      propeller1Progress.Bind(ProgressBar.ValueProperty, propeller1);
      propeller2Progress.Bind(ProgressBar.ValueProperty, propeller2);
      mixture1Progress.Bind(ProgressBar.ValueProperty, mixture1);
      mixture2Progress.Bind(ProgressBar.ValueProperty, mixture2);
      
      throttle1RevProgress.Bind(Border.HeightProperty, throttle1Rev);
      throttle2RevProgress.Bind(Border.HeightProperty, throttle2Rev);
      propeller1RevProgress.Bind(Border.HeightProperty, propeller1Rev);
      propeller2RevProgress.Bind(Border.HeightProperty, propeller2Rev);
      mixture1RevProgress.Bind(Border.HeightProperty, mixture1Rev);
      mixture2RevProgress.Bind(Border.HeightProperty, mixture2Rev);
    }
    
    // Each selector gets its own list from GetLeverFunctions and starts at the index stored under
    // its ConfigManager key.
    var throttle1FunctionSelector = this.Find<ComboBox>("throttle1FunctionSelector");
    throttle1FunctionSelector.ItemsSource = DeviceManager.GetTQ6().GetLeverFunctions();
    
    throttle1FunctionSelector.SelectedIndex = ConfigManager.getInt("TQ6_throttle1Function");
    
    var throttle2FunctionSelector = this.Find<ComboBox>("throttle2FunctionSelector");
    throttle2FunctionSelector.ItemsSource = DeviceManager.GetTQ6().GetLeverFunctions();
    throttle2FunctionSelector.SelectedIndex = ConfigManager.getInt("TQ6_throttle2Function");
    
    var propeller1FunctionSelector = this.Find<ComboBox>("propeller1FunctionSelector");
    propeller1FunctionSelector.ItemsSource = DeviceManager.GetTQ6().GetLeverFunctions();
    propeller1FunctionSelector.SelectedIndex = ConfigManager.getInt("TQ6_propeller1Function");
    
    var propeller2FunctionSelector = this.Find<ComboBox>("propeller2FunctionSelector");
    propeller2FunctionSelector.ItemsSource = DeviceManager.GetTQ6().GetLeverFunctions();
    propeller2FunctionSelector.SelectedIndex = ConfigManager.getInt("TQ6_propeller2Function");
    
    var mixture1FunctionSelector = this.Find<ComboBox>("mixture1FunctionSelector");
    mixture1FunctionSelector.ItemsSource = DeviceManager.GetTQ6().GetLeverFunctions();
    mixture1FunctionSelector.SelectedIndex = ConfigManager.getInt("TQ6_mixture1Function");
    
    var mixture2FunctionSelector = this.Find<ComboBox>("mixture2FunctionSelector");
    mixture2FunctionSelector.ItemsSource = DeviceManager.GetTQ6().GetLeverFunctions();
    mixture2FunctionSelector.SelectedIndex = ConfigManager.getInt("TQ6_mixture2Function");
  }

  /// <summary>
  /// Every call re-reads all six axes twice, once for the forward bar and once for the reverse
  /// indicator, and publishes both through the Subjects.
  /// </summary>
  protected override void timer_callback(object sender, EventArgs e)
  {
    // Because int minus 2050u is computed as long, raw values below 2050 go negative instead of
    // wrapping. For example, raw 9000 gives (6950 × 1.29 + 94) / 100 ≈ 90.6, raw 2050 gives 0.94,
    // and raw 1900 gives −0.995, which is clamped to 0.
    throttle1Bar = Math.Clamp(((((int) DeviceManager.GetTQ6().GetThrottle1AxisMod() - 2050u) * 1.29 + 94) / 100), 0, 100);
    Propeller1Bar = Math.Clamp(((((int)DeviceManager.GetTQ6().GetPropeller1AxisMod() - 2050u) * 1.29 + 94) / 100), 0, 100);
    Mixture1Bar = Math.Clamp(((((int)DeviceManager.GetTQ6().GetMixture1AxisMod() - 2050u) * 1.29 + 94) / 100), 0, 100);
    
    throttle2Bar = Math.Clamp(((((int) DeviceManager.GetTQ6().GetThrottle2AxisMod() - 2050u) * 1.29 + 94) / 100), 0, 100);
    Propeller2Bar = Math.Clamp(((((int)DeviceManager.GetTQ6().GetPropeller2AxisMod() - 2050u) * 1.29 + 94) / 100), 0, 100);
    Mixture2Bar = Math.Clamp(((((int) DeviceManager.GetTQ6().GetMixture2AxisMod() - 2050u) * 1.29 + 94) / 100), 0, 100);
    
    // Pushing into the Subjects is what moves the bound progress bars.
    throttle1.OnNext(throttle1Bar);
    throttle2.OnNext(throttle2Bar);
    propeller1.OnNext(Propeller1Bar);
    propeller2.OnNext(Propeller2Bar);
    mixture1.OnNext(Mixture1Bar);
    mixture2.OnNext(Mixture2Bar);
    
    // This reduces to (2050 − raw) / 2050 × 100. Raw 0 gives 100, raw 1025 gives 50, and anything
    // at or above 2050 clamps to 0, so reverse and forward readings hand over at about raw 2050.
    throttle1BarRev = Math.Clamp((10000f - (int) DeviceManager.GetTQ6().GetThrottle1AxisMod() - 7950f) / 2050f * 100f, 0f, 100f);
    throttle2BarRev = Math.Clamp((10000f - (int) DeviceManager.GetTQ6().GetThrottle2AxisMod() - 7950f) / 2050f * 100f, 0f, 100f);
    Propeller1BarRev = Math.Clamp((10000f - (int) DeviceManager.GetTQ6().GetPropeller1AxisMod() - 7950f) / 2050f * 100f, 0f, 100f);
    Propeller2BarRev = Math.Clamp((10000f - (int) DeviceManager.GetTQ6().GetPropeller2AxisMod() - 7950f) / 2050f * 100f, 0f, 100f);
    Mixture1BarRev = Math.Clamp((10000f - (int) DeviceManager.GetTQ6().GetMixture1AxisMod() - 7950f) / 2050f * 100f, 0f, 100f);
    Mixture2BarRev = Math.Clamp((10000f - (int) DeviceManager.GetTQ6().GetMixture2AxisMod() - 7950f) / 2050f * 100f, 0f, 100f);
    
    
    // This scales the reverse percentage to a border height of 0–50, so 50 % becomes 25.
    throttle1Rev.OnNext(throttle1BarRev / 100 * 50);
    throttle2Rev.OnNext(throttle2BarRev / 100 * 50);
    propeller1Rev.OnNext(Propeller1BarRev / 100 * 50);
    propeller2Rev.OnNext(Propeller2BarRev / 100 * 50);
    mixture1Rev.OnNext(Mixture1BarRev / 100 * 50);
    mixture2Rev.OnNext(Mixture2BarRev / 100 * 50);
  }
  
  /// <summary>
  /// Replaces the current page with a new TQ6CalibrationLeversPage.
  /// </summary>
  private void BtnCalibrateDevice_Click(object sender, RoutedEventArgs e)
  {
    Views.MainView.LoadPage(new TQ6CalibrationLeversPage());
  }

  private void OnBackArrowTap(object sender, RoutedEventArgs e)
  {
    Views.MainView.OnBackArrowTap();
  }

  /// <summary>
  /// UseShellExecute is set so the manual's address is handed to the system's default handler
  /// instead of being started as an executable.
  /// </summary>
  private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
  {
    var startInfo = new System.Diagnostics.ProcessStartInfo
    {
        FileName = @"https://downloads.example/docs/tq6+/latest/tq6_tq6+_user's_manual.pdf",
        UseShellExecute = true
    };
    Views.MainView.OpenUsersManual(startInfo);
  }
  
  /// <summary>
  /// Does nothing unless the TQ6 reports enabled. Otherwise it shows only the throttle panel and
  /// locks the group buttons, so no other group can be opened at the same time.
  /// </summary>
  private void BtnCalibrationThrottle_Click(object sender, RoutedEventArgs e)
  {
    if (DeviceManager.GetTQ6().IsEnabled())
    {
      stackPanelThrottle.IsVisible = true;
      stackPanelPropeller.IsVisible = false;
      stackPanelMixture.IsVisible = false;
      
      DisableParallelismCalibrationButtons();
    }
  }

  /// <summary>
  /// Works like the throttle handler, but shows only the propeller panel.
  /// </summary>
  private void BtnCalibrationPropeller_Click(object sender, RoutedEventArgs e)
  {
    if (DeviceManager.GetTQ6().IsEnabled())
    {
      stackPanelThrottle.IsVisible = false;
      stackPanelPropeller.IsVisible = true;
      stackPanelMixture.IsVisible = false;
      
      DisableParallelismCalibrationButtons();
    }
  }

  /// <summary>
  /// Works like the throttle handler, but shows only the mixture panel.
  /// </summary>
  private void BtnCalibrationMixture_Click(object sender, RoutedEventArgs e)
  {
    if (DeviceManager.GetTQ6().IsEnabled())
    {
      stackPanelThrottle.IsVisible = false;
      stackPanelPropeller.IsVisible = false;
      stackPanelMixture.IsVisible = true;
      
      DisableParallelismCalibrationButtons();
    }
  }
  
  /// <summary>
  /// Locks all three group buttons, and within this page only BtnCancelFinishCalibration_Click
  /// unlocks them again.
  /// </summary>
  private void DisableParallelismCalibrationButtons()
  {
    btnCalibrationThrottle.IsEnabled = false;
    btnCalibrationMixture.IsEnabled = false;
    btnCalibrationPropeller.IsEnabled = false;
  }

  private void EnableParallelismCalibrationButtons()
  {
    btnCalibrationThrottle.IsEnabled = true;
    btnCalibrationMixture.IsEnabled = true;
    btnCalibrationPropeller.IsEnabled = true;
  }

  /// <summary>
  /// Resets the page to its idle state whichever group was open: group buttons unlocked, all three
  /// panels hidden and every start button enabled again.
  /// </summary>
  private void BtnCancelFinishCalibration_Click(object? sender, RoutedEventArgs e)
  {
    EnableParallelismCalibrationButtons();
    
    stackPanelMixture.IsVisible = false;
    stackPanelPropeller.IsVisible = false;
    stackPanelThrottle.IsVisible = false;

    btnStartCalibrationThrottle.IsEnabled = true;
    btnStartCalibrationPropeller.IsEnabled = true;
    btnStartCalibrationMixture.IsEnabled = true;
  }

  /// <summary>
  /// The button is disabled before the static TQ6 call, so a second click cannot start the throttle
  /// calibration again; it stays off until cancel or finish.
  /// </summary>
  private void BtnStartCalibrationThrottle_Click(object? sender, RoutedEventArgs e)
  {
    btnStartCalibrationThrottle.IsEnabled = false;
    TQ6.startCalibrateThrottle();
  }

  /// <summary>
  /// Uses the same disable-then-start order as the throttle start button, for the propeller
  /// calibration.
  /// </summary>
  private void BtnStartCalibrationPropeller_Click(object? sender, RoutedEventArgs e)
  {
    btnStartCalibrationPropeller.IsEnabled = false;
    TQ6.startCalibratePropeller();
  }

  /// <summary>
  /// Uses the same disable-then-start order, for the mixture calibration.
  /// </summary>
  private void BtnStartCalibrationMixture_Click(object? sender, RoutedEventArgs e)
  {
    btnStartCalibrationMixture.IsEnabled = false;
    TQ6.startCalibrateMixture();
  }
  
  /// <summary>
  /// SelectedItem is unboxed to int, so every lever-function item must be a boxed int. A null
  /// selection writes nothing, and the value is saved only when it differs from the stored one, so
  /// re-choosing the current function does not write the setting again.
  /// </summary>
  private void OnThrottle1FunctionSelected(object? sender, SelectionChangedEventArgs e)
  {
    var comboBox = this.Find<ComboBox>("throttle1FunctionSelector");
    var selectedItem = comboBox.SelectedItem;
    if (selectedItem != null && ConfigManager.getInt("TQ6_throttle1Function") != (int)selectedItem)
    {
      ConfigManager.set("TQ6_throttle1Function", (int)selectedItem, true);
    }
  }
  
  /// <summary>
  /// Same check-then-save pattern as throttle 1, for the TQ6_throttle2Function key.
  /// </summary>
  private void OnThrottle2FunctionSelected(object? sender, SelectionChangedEventArgs e)
  {
    var comboBox = this.Find<ComboBox>("throttle2FunctionSelector");
    var selectedItem = comboBox.SelectedItem;
    if (selectedItem != null && ConfigManager.getInt("TQ6_throttle2Function") != (int)selectedItem)
    {
      ConfigManager.set("TQ6_throttle2Function", (int)selectedItem, true);
    }
  }
  
  /// <summary>
  /// Same check-then-save pattern, for the TQ6_propeller1Function key.
  /// </summary>
  private void OnPropeller1FunctionSelected(object? sender, SelectionChangedEventArgs e)
  {
    var comboBox = this.Find<ComboBox>("propeller1FunctionSelector");
    var selectedItem = comboBox.SelectedItem;
    if (selectedItem != null && ConfigManager.getInt("TQ6_propeller1Function") != (int)selectedItem)
    {
      ConfigManager.set("TQ6_propeller1Function", (int)selectedItem, true);
    }
  }
  
  /// <summary>
  /// Same check-then-save pattern, for the TQ6_propeller2Function key.
  /// </summary>
  private void OnPropeller2FunctionSelected(object? sender, SelectionChangedEventArgs e)
  {
    var comboBox = this.Find<ComboBox>("propeller2FunctionSelector");
    var selectedItem = comboBox.SelectedItem;
    if (selectedItem != null && ConfigManager.getInt("TQ6_propeller2Function") != (int)selectedItem)
    {
      ConfigManager.set("TQ6_propeller2Function", (int)selectedItem, true);
    }
  }
  
  /// <summary>
  /// Same check-then-save pattern, for the TQ6_mixture1Function key.
  /// </summary>
  private void OnMixture1FunctionSelected(object? sender, SelectionChangedEventArgs e)
  {
    var comboBox = this.Find<ComboBox>("mixture1FunctionSelector");
    var selectedItem = comboBox.SelectedItem;
    if (selectedItem != null && ConfigManager.getInt("TQ6_mixture1Function") != (int)selectedItem)
    {
      ConfigManager.set("TQ6_mixture1Function", (int)selectedItem, true);
    }
  }
  
  /// <summary>
  /// Same check-then-save pattern, for the TQ6_mixture2Function key.
  /// </summary>
  private void OnMixture2FunctionSelected(object? sender, SelectionChangedEventArgs e)
  {
    var comboBox = this.Find<ComboBox>("mixture2FunctionSelector");
    var selectedItem = comboBox.SelectedItem;
    if (selectedItem != null && ConfigManager.getInt("TQ6_mixture2Function") != (int)selectedItem)
    {
      ConfigManager.set("TQ6_mixture2Function", (int)selectedItem, true);
    }
  }
  
  
  /// <summary>
  /// Loads this page's XAML, and the constructor calls it before any control lookup.
  /// </summary>
  private void InitializeComponent()
  {
    AvaloniaXamlLoader.Load(this);
  }
  
}
