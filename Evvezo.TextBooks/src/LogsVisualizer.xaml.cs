/*
 * Shows analytics log entries as they are read. Once the window loads, an async loop awaits
 * AnalyticsLoggerFactory.LogReader.ReadLog(). Each entry that contains "analyticsType" in any
 * letter case is cut to start at that text, added to the Logs list and scrolled into view. Closing
 * the window sets a flag that ends the loop after the pending read returns.
 */
using Evvezo.Analytics;
using Evvezo.Content.ViewModel;
using Evvezo.ContentDelivery;
using System;
using System.ComponentModel;
using System.Windows;

namespace Evvezo.TextBooks
{
    /// <summary>
    /// Interaction logic for LogsVisualizer.xaml
    /// </summary>
    public partial class LogsVisualizer : Window
    {
        bool _stopReadingLogs;
        public LogsVisualizer()
        {
            this.InitializeComponent();
            this.Loaded += this.LogsVisualizerLoaded;
            this.Closing += this.LogsVisualizerClosing;
        }

        private void LogsVisualizerClosing(object sender, CancelEventArgs e)
        {
            this._stopReadingLogs = true;
        }

        private void LogsVisualizerLoaded(object sender, RoutedEventArgs e)
        {
            this.ReadLogs();
        }

        private  async void ReadLogs()
        {
            // Because the await resumes on the WPF dispatcher context, Logs.Items can be changed
            // directly from this loop.
            while (!_stopReadingLogs)
            {
                string item = await AnalyticsLoggerFactory.LogReader.ReadLog();
                int index = item.IndexOf("analyticsType", StringComparison.InvariantCultureIgnoreCase);
                // The flag is checked again because the window may have closed while ReadLog was
                // pending. An entry like "x analyticsType=Page" is shown as "analyticsType=Page".
                if (index >= 0 && !_stopReadingLogs)
                {
                    string dataToDisplay = item.Substring(index);
                    this.Logs.Items.Add(dataToDisplay);
                    this.Logs.ScrollIntoView(dataToDisplay);
                }
            }
           
        }
    }
}
