using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DataViewModel;
using DataViewModel.Model;
using Evvezo.TextBooks.Controls;
using Misc;

namespace Evvezo.TextBooks.Reader
{
    /// <summary>
    /// The reader's bottom bar: the library bar in its reader form (page scrubber, add note, go to,
    /// bookmarks) with a search box for the page, a highlight filter (by chapter or colour) and the
    /// list of what the filter found; picking an entry moves the scrubber to its page.
    /// </summary>
    public class BookPageBottomBarControl : BottomAppBar
    {
        private readonly BookInstance _bookInstance;
        private readonly TextBox _searchBox = new TextBox { Width = 150, Margin = new Thickness(4) };
        private readonly ComboBox _filterBox = new ComboBox { Width = 150, Margin = new Thickness(4), DisplayMemberPath = "Label" };
        private readonly ComboBox _markersBox = new ComboBox { Width = 200, Margin = new Thickness(4), DisplayMemberPath = "Label" };

        public event EventHandler<SearchEventArgs> Searchs;
        public event Action<HighlightFilterChangedEventArgs> HighlightFilterChanged;
        public event Action<object> ClearHighlights;

        private class Entry
        {
            public string Label { get; set; }
            public object Value { get; set; }
        }

        public BookPageBottomBarControl(BookInstance bookInstance, int currentPage)
            : base(bookInstance, currentPage)
        {
            _bookInstance = bookInstance;

            // The reader has no library actions.
            AddTermButtonVisibility = Visibility.Collapsed;
            Win7ImportPdfButtonVisibility = Visibility.Collapsed;
            ManageTermSelectionVisibility = Visibility.Collapsed;
            ManageCourseSelectionVisibility = Visibility.Collapsed;

            var filters = new List<Entry> { new Entry { Label = "All", Value = new HighlightFilterChangedEventArgs { _filterType = HighlightFilterType.None } } };
            filters.AddRange(bookInstance.Chapters.Select(c => new Entry
            {
                Label = c.LongLabel,
                Value = new HighlightFilterChangedEventArgs { _filterType = HighlightFilterType.ChapterFilter, ChapterSection = c }
            }));
            filters.AddRange(HighlightColorModel.HighlightColors.Select(c => new Entry
            {
                Label = c.Name,
                Value = new HighlightFilterChangedEventArgs { _filterType = HighlightFilterType.ColorFilter, Color = c.HighlightType }
            }));
            _filterBox.ItemsSource = filters;

            _searchBox.KeyUp += SearchBoxOnKeyUp;
            _filterBox.SelectionChanged += (sender, args) => RebuildMarkers();
            _markersBox.SelectionChanged += MarkersBoxOnSelectionChanged;
            var clearButton = new AppBarButton { Content = "Clear" };
            clearButton.Click += ClearButtonOnClick;

            var panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Bottom };
            panel.Children.Add(_searchBox);
            panel.Children.Add(_filterBox);
            panel.Children.Add(_markersBox);
            panel.Children.Add(clearButton);
            Menu.Children.Add(panel);
        }

        private void SearchBoxOnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Searchs?.Invoke(this, new SearchEventArgs { _searchText = _searchBox.Text });
            }
        }

        private void ClearButtonOnClick(object sender, RoutedEventArgs e)
        {
            _searchBox.Text = string.Empty;
            Searchs?.Invoke(this, new SearchEventArgs { _searchText = string.Empty });
            _filterBox.SelectedIndex = 0;
            ClearHighlights?.Invoke(this);
        }

        private void MarkersBoxOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var entry = _markersBox.SelectedItem as Entry;
            if (entry != null)
            {
                // The scrubber's change takes the reader to the page.
                Value = (int)entry.Value;
            }
        }

        /// <summary>
        /// Runs the chosen filter again, so the list shows what the book holds now.
        /// </summary>
        public void RebuildMarkers()
        {
            var filter = _filterBox.SelectedItem as Entry;
            HighlightFilterChanged?.Invoke(filter != null
                ? (HighlightFilterChangedEventArgs)filter.Value
                : new HighlightFilterChangedEventArgs { _filterType = HighlightFilterType.None });
        }

        /// <summary>
        /// The pages the colour filter found.
        /// </summary>
        public void SetHighlights(RangeObservableCollection<NavigationPage> pages)
        {
            _markersBox.ItemsSource = pages.Select(p => new Entry { Label = p.PageLabel, Value = p.PageNumber }).ToList();
        }

        /// <summary>
        /// The highlights the chapter filter found; an empty list clears the list unless the
        /// colour filter has just set its pages.
        /// </summary>
        public void ModifyAnnotations(RangeObservableCollection<ImmutableHighlight> highlights)
        {
            if (highlights.Count == 0 && ((Entry)_filterBox.SelectedItem)?.Value is HighlightFilterChangedEventArgs args && args._filterType == HighlightFilterType.ColorFilter)
            {
                return;
            }
            _markersBox.ItemsSource = highlights.Select(h => new Entry
            {
                Label = _bookInstance.GetPageLabelForAbsPage(h.PageNumber) + ": " + h.Text,
                Value = h.PageNumber
            }).ToList();
        }
    }
}
