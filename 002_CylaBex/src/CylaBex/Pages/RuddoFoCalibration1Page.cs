/*
 * Lets the user calibrate the RuddoFo pedals. After Start, each timer tick widens six recorded
 * limits from live axis readings and pushes them as text through Subjects bound to TextBlocks. The
 * rudder is a single axis, so its lowest reading becomes the left-pedal limit and its highest the
 * right-pedal limit, while each brake keeps its own min and max. Save writes the limits to
 * ConfigManager as ints and marks the device calibrated, while Start and Reset clear that flag.
 * Start, Save and Reset switch each other's enabled state, and every action except Close does
 * nothing unless the device is enabled.
 */
using System;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

using CylaBex.Views;
using CylaBex.Pages.Models;
using CylaBex.Config;
using CylaBex.VFDevices;

namespace CylaBex.Pages;
public class RuddoFoCalibration1Page : VFGenericPage
{
    /// <summary>
    /// Each Subject drives the Text of the TextBlock with the same name once the constructor binds
    /// them, and a Subject keeps no value for late subscribers.
    /// </summary>
    System.Reactive.Subjects.Subject<string> leftPedalMax = new System.Reactive.Subjects.Subject<string>();
    System.Reactive.Subjects.Subject<string> rightPedalMax = new System.Reactive.Subjects.Subject<string>();
    System.Reactive.Subjects.Subject<string> leftBrakeMax = new System.Reactive.Subjects.Subject<string>();
    System.Reactive.Subjects.Subject<string> leftBrakeMin = new System.Reactive.Subjects.Subject<string>();
    System.Reactive.Subjects.Subject<string> rightBrakeMax = new System.Reactive.Subjects.Subject<string>();
    System.Reactive.Subjects.Subject<string> rightBrakeMin = new System.Reactive.Subjects.Subject<string>();
    /// <summary>
    /// Gates the work in timer_callback; only Start sets it and only Save clears it.
    /// </summary>
    bool calibrating = false;
    /// <summary>
    /// Running limits, each seeded from a current reading so a min/max pair starts equal and can
    /// only move apart.
    /// </summary>
    private uint topLeftPedalMax;
    private uint topRightPedalMax;
    private uint topLeftBrakeMax;
    private uint topLeftBrakeMin;
    private uint topRightBrakeMax;
    private uint topRightBrakeMin;
    private Button btnStartCalibration => this.FindControl<Button>("btnStartCalibration");
    private Button btnSaveCalibration => this.FindControl<Button>("btnSaveCalibration");
    private Button btnResetCalibration => this.FindControl<Button>("btnResetCalibration");
    public RuddoFoCalibration1Page()
    {
        InitializeComponent();


        var leftPedalMaxTextBox = this.FindControl<TextBlock>("leftPedalMax");
        var rightPedalMaxTextBox = this.FindControl<TextBlock>("rightPedalMax");
        var leftBrakeMaxTextBox = this.FindControl<TextBlock>("leftBrakeMax");
        var leftBrakeMinTextBox = this.FindControl<TextBlock>("leftBrakeMin");
        var rightBrakeMaxTextBox = this.FindControl<TextBlock>("rightBrakeMax");
        var rightBrakeMinTextBox = this.FindControl<TextBlock>("rightBrakeMin");

        leftPedalMaxTextBox.Bind(TextBlock.TextProperty, leftPedalMax);
        rightPedalMaxTextBox.Bind(TextBlock.TextProperty, rightPedalMax);
        leftBrakeMaxTextBox.Bind(TextBlock.TextProperty, leftBrakeMax);
        leftBrakeMinTextBox.Bind(TextBlock.TextProperty, leftBrakeMin);
        rightBrakeMaxTextBox.Bind(TextBlock.TextProperty, rightBrakeMax);
        rightBrakeMinTextBox.Bind(TextBlock.TextProperty, rightBrakeMin);

		// Seeding from live readings gives the first comparisons a real baseline, because a uint
		// min starting at zero could never drop to the true lowest value.
		topLeftPedalMax = DeviceManager.GetRuddoFo().GetRudderAxis();
		topRightPedalMax = DeviceManager.GetRuddoFo().GetRudderAxis();
		topLeftBrakeMax = DeviceManager.GetRuddoFo().GetLeftBrakeAxis();
		topLeftBrakeMin = DeviceManager.GetRuddoFo().GetLeftBrakeAxis();
		topRightBrakeMax = DeviceManager.GetRuddoFo().GetRightBrakeAxis();
		topRightBrakeMin = DeviceManager.GetRuddoFo().GetRightBrakeAxis();

    }




    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }

    /// <summary>
    /// Example: with the rudder seeded at 5000, readings of 1200 and then 8700 leave
    /// topLeftPedalMax at 1200 and topRightPedalMax at 8700, and later readings inside that range
    /// change nothing.
    /// </summary>
    protected override void timer_callback(object sender, EventArgs e)
    {
        // Check calibration value if calibrating on
        if (calibrating)
        {
	        uint rudderNow = DeviceManager.GetRuddoFo().GetRudderAxis();
	        uint leftBrakeNow = DeviceManager.GetRuddoFo().GetLeftBrakeAxis();
	        uint rightBrakeNow = DeviceManager.GetRuddoFo().GetRightBrakeAxis();
	        if (rudderNow < topLeftPedalMax) topLeftPedalMax = rudderNow;
	        if (rudderNow > topRightPedalMax) topRightPedalMax = rudderNow;

	        if (leftBrakeNow > topLeftBrakeMax) topLeftBrakeMax = leftBrakeNow;
	        if (leftBrakeNow < topLeftBrakeMin) topLeftBrakeMin = leftBrakeNow;
            if (rightBrakeNow > topRightBrakeMax) topRightBrakeMax = rightBrakeNow;
	        if (rightBrakeNow < topRightBrakeMin) topRightBrakeMin = rightBrakeNow;

            if (topLeftPedalMax < 0) topLeftPedalMax = 0;
            // Maxima are capped at 10000, so no higher reading is ever shown or saved.
            if (topRightPedalMax > 10000) topRightPedalMax = 10000;
            if (topLeftBrakeMax > 10000) topLeftBrakeMax = 10000;
            if (topLeftBrakeMin < 0) topLeftBrakeMin = 0;
            if (topRightBrakeMax > 10000) topRightBrakeMax = 10000;
            if (topRightBrakeMin < 0) topRightBrakeMin = 0;

            // Pushing every tick keeps the bound TextBlocks following the pedals live, even when
            // no limit changed.
            leftPedalMax.OnNext(topLeftPedalMax.ToString());
            rightPedalMax.OnNext(topRightPedalMax.ToString());

            leftBrakeMax.OnNext(topLeftBrakeMax.ToString());
            leftBrakeMin.OnNext(topLeftBrakeMin.ToString());

            rightBrakeMax.OnNext(topRightBrakeMax.ToString());
            rightBrakeMin.OnNext(topRightBrakeMin.ToString());
        }
    }

    private void BtnStartCalibration_Click(object sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        if(DeviceManager.GetRuddoFo().IsEnabled())
        {
            // The flag stays false until Save writes true, so leaving the page mid-run leaves the
            // device marked uncalibrated.
            ConfigManager.set("RuddoFo_calibrated", false, true);

            // Re-seeding throws away limits from any earlier run.
            topLeftPedalMax = DeviceManager.GetRuddoFo().GetRudderAxis();
            topRightPedalMax = DeviceManager.GetRuddoFo().GetRudderAxis();
            topLeftBrakeMax = DeviceManager.GetRuddoFo().GetLeftBrakeAxis();
            topLeftBrakeMin = DeviceManager.GetRuddoFo().GetLeftBrakeAxis();
            topRightBrakeMax = DeviceManager.GetRuddoFo().GetRightBrakeAxis();
            topRightBrakeMin = DeviceManager.GetRuddoFo().GetRightBrakeAxis();

            // With Start and Reset disabled, only Save can end the run.
            calibrating = true;
            btnSaveCalibration.IsEnabled = true;
            btnStartCalibration.IsEnabled = false;
            btnResetCalibration.IsEnabled = false;
        }
    }

    private void BtnSaveCalibration_Click(object sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        if(DeviceManager.GetRuddoFo().IsEnabled())
        {
            // The uint limits are stored as int; capped maxima of at most 10000 fit unchanged.
            ConfigManager.set("RuddoFo_topLeftPedalMax", (int)topLeftPedalMax, true);
            ConfigManager.set("RuddoFo_topRightPedalMax", (int)topRightPedalMax, true);
            ConfigManager.set("RuddoFo_topLeftBrakeMax", (int)topLeftBrakeMax, true);
            ConfigManager.set("RuddoFo_topLeftBrakeMin", (int)topLeftBrakeMin, true);
            ConfigManager.set("RuddoFo_topRightBrakeMax", (int)topRightBrakeMax, true);
            ConfigManager.set("RuddoFo_topRightBrakeMin", (int)topRightBrakeMin, true);

            ConfigManager.set("RuddoFo_calibrated", true, true);

            btnSaveCalibration.IsEnabled = false;
            btnStartCalibration.IsEnabled = true;
            btnResetCalibration.IsEnabled = true;

            // Clearing the flag stops ticks from moving the limits after saving, so the displayed
            // values match the stored ones.
            calibrating = false;
        }
    }

    private void BtnResetCalibration_Click(object sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        if(DeviceManager.GetRuddoFo().IsEnabled())
        {
            ConfigManager.set("RuddoFo_calibrated", false, true);

            // Reset only clears the flag and shows dashes. The limit fields keep their values
            // until the next Start re-seeds them.
            leftPedalMax.OnNext("-");
            rightPedalMax.OnNext("-");
            leftBrakeMax.OnNext("-");
            leftBrakeMin.OnNext("-");
            rightBrakeMax.OnNext("-");
            rightBrakeMin.OnNext("-");
        }
    }

    private void BtnClose_Click(object sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        // Navigates by building a new RuddoFoCalibrationPage, so nothing from this page is carried
        // over except what Save stored.
        MainView.LoadPage(new RuddoFoCalibrationPage());
    }
}
