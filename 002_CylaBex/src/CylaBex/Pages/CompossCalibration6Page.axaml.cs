/*
 * Last wizard step calibrates gear backlash. After a start command, the user picks a value from 1
 * to 150 in the combo box, sends it to test, repeats as needed, then stops and finishes. The list
 * is filled before it is attached to the combo box, which starts on the value 40.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using System.Collections.Generic;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;
using CylaBex.Views;

namespace CylaBex.Pages
{
    public class CompossCalibration6Page : VFGenericPage
    {
        List<int> backlashValues = new List<int>();
        /// <summary>
        /// Only Prev keeps calibration mode on. Finish, like any other exit, lets Dispose turn it
        /// off.
        /// </summary>
        bool prev = false;
        public CompossCalibration6Page()
        {
            InitializeComponent();
            LoadBacklashValues();
            DeviceManager.GetComposs().calibrationMode = true;
            ComboBox backlash = this.Find<ComboBox>("cmbBacklash");
            backlash.ItemsSource = backlashValues;
            // Index 39 selects the value 40, because the list starts at 1.
            backlash.SelectedIndex = 39;
        }
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        private void BtnStartBacklashCal_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendHysteresisStart();
        }

        private void BtnSendBacklash_Click(object sender, RoutedEventArgs e)
        {
            ComboBox backlash = this.Find<ComboBox>("cmbBacklash");
            // Adding 1 turns the zero-based index back into the listed value, so index 39 sends
            // 40. This holds only while the list is exactly 1 to 150 in order, and with nothing
            // selected the index of -1 sends 0.
            DeviceManager.GetComposs().SendHysteresisValueTest(backlash.SelectedIndex + 1);
        }
        private void BtnFinishBacklashCal_Click(object sender, RoutedEventArgs e)
        {
            DeviceManager.GetComposs().SendHysteresisStop();
        }
        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            prev = true;
            MainView.LoadPage(new CompossCalibration5Page());
        }
        private void BtnFinish_Click(object sender, RoutedEventArgs e)
        {
            MainView.LoadPage(new CompossPage());
        }
        private void LoadBacklashValues()
        {
            const int HYSTERESIS_MAX = 150;
            for (int i = 1; i <= HYSTERESIS_MAX; i++)
            {
                backlashValues.Add(i);
            }
        }

        public override void Dispose()
        {
            if (!prev)
                DeviceManager.GetComposs().calibrationMode = false;
            base.Dispose();
        }
    }
}
