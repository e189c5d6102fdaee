/*
 * Shows the TQNeo page and links its view model to the device manager while the page is open. The
 * constructor creates a TqNeoPageViewModel as the DataContext and registers it as
 * GetTQNeo().CurrentPageViewModel. Leaving through the back arrow clears that reference again, and
 * the manual button opens the online user's manual.
 */
using Newtonsoft.Json;
using System.Reactive.Subjects;
using Avalonia.Controls;
using CylaBex.Config;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using CylaBex.Pages.Models;
using CylaBex.VFDevices;

namespace CylaBex.Pages;

public class TQNeoPage : VFGenericPage
{
  public TQNeoPage() : base()
  {
    InitializeComponent();
    DataContext = new ZalneRix.ViewModels.TqNeoPageViewModel();
    
    DeviceManager.GetTQNeo().CurrentPageViewModel = DataContext as ZalneRix.ViewModels.TqNeoPageViewModel;
  }

  private void OnBackArrowTap(object sender, RoutedEventArgs e)
  {
    Views.MainView.OnBackArrowTap();
    // The reference is cleared after navigating back, so the device no longer points at this
    // page's view model.
    DeviceManager.GetTQNeo().CurrentPageViewModel = null;
  }

  private void OnUsersManualButtonClick(object sender, RoutedEventArgs e)
  {
    var startInfo = new System.Diagnostics.ProcessStartInfo
    {
      FileName = @"https://downloads.example/docs/tqneo/latest/tqneo_user's_manual.pdf",
      UseShellExecute = true
    };
    Views.MainView.OpenUsersManual(startInfo);
  }
  
  
  private void InitializeComponent()
  {
    AvaloniaXamlLoader.Load(this);
  }
}
