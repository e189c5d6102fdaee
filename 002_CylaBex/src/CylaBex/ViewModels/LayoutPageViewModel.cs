/*
 * Builds 10,000 numbered items for a layout page, each paired with a color picked from an
 * eight-color palette. Items are filled once in the constructor and never changed afterwards.
 */
using System;
using System.Collections.ObjectModel;
using Avalonia.Collections;
using Avalonia.Media;
using Avalonia.ReactiveUI;
using ReactiveUI;

namespace CylaBex.ViewModels
{
    public class ItemViewModel
    {
        public ItemViewModel(int i, Color color)
        {
            // The label is the item's index in the list, so item 42 shows "42".
            Text = i.ToString();
            Color = color;
        }

        public string Text { get; }

        public Color Color { get; }
    }

    public class LayoutPageViewModel : ViewModelBase
    {
        public LayoutPageViewModel()
        {
            Items = new ObservableCollection<ItemViewModel>();

            var brushes = new[]
            {
                Colors.Red,
                Colors.Blue,
                Colors.CornflowerBlue,
                Colors.Gray,
                Colors.Magenta,
                Colors.Brown,
                Colors.Orange,
                Colors.Crimson
            };

            // Seed 0 yields the same color sequence every time the view model is created.
            var rand = new Random(0);

            for (int i = 0; i < 10000; i++)
            {
                // Next(0, 8) returns 0 through 7, so the index always stays inside the palette.
                var color = brushes[rand.Next(0, brushes.Length)];
                var item = new ItemViewModel(i, color);
                Items.Add(item);
            }
        }

        public ObservableCollection<ItemViewModel> Items { get; }
    }
}
