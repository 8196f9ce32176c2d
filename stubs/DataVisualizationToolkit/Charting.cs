// Stand-in for the WPF charting toolkit (System.Windows.Controls.DataVisualization.Toolkit), which no registry serves:
// only the types and members FENVELIX's MonitorCurve uses. A Chart lays its LineSeries over each other and each
// series draws its points as a plain polyline scaled to the chart's X (DateTime) and Y (linear) axes.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public enum AxisOrientation { None, X, Y }

    public abstract class Axis : FrameworkElement
    {
        public AxisOrientation Orientation { get; set; }
    }

    public class DateTimeAxis : Axis
    {
        public DateTime? Minimum { get; set; }
        public DateTime? Maximum { get; set; }
    }

    public class LinearAxis : Axis
    {
        public double? Minimum { get; set; }
        public double? Maximum { get; set; }
    }

    [ContentProperty("Series")]
    public class Chart : Grid
    {
        public Chart()
        {
            // Only added series become children here; a series removed from Series stays drawn,
            // unlike the toolkit's Chart, which drops it.
            Series.CollectionChanged += (s, e) => { if (e.NewItems != null) foreach (UIElement u in e.NewItems) Children.Add(u); };
        }
        public Collection<Axis> Axes { get; } = new Collection<Axis>();
        public ObservableCollection<LineSeries> Series { get; } = new ObservableCollection<LineSeries>();
    }

    public class LineSeries : FrameworkElement
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(object), typeof(LineSeries));
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(LineSeries),
            new PropertyMetadata((d, e) =>
            {
                var s = (LineSeries)d;
                if (e.OldValue is INotifyCollectionChanged o) o.CollectionChanged -= s.Changed;
                if (e.NewValue is INotifyCollectionChanged n) n.CollectionChanged += s.Changed;
                s.InvalidateVisual();
            }));

        public object Title { get => GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string IndependentValuePath { get; set; }
        public string DependentValuePath { get; set; }

        private void Changed(object sender, NotifyCollectionChangedEventArgs e) => InvalidateVisual();

        protected override void OnRender(DrawingContext dc)
        {
            var chart = Parent as Chart;
            var x = chart?.Axes.OfType<DateTimeAxis>().FirstOrDefault();
            var y = chart?.Axes.OfType<LinearAxis>().FirstOrDefault();
            // Nothing is drawn unless both axes have Minimum and Maximum set, whereas the toolkit
            // ranges an axis from the data when these are null.
            if (ItemsSource == null || x?.Minimum == null || x.Maximum == null || y?.Minimum == null || y.Maximum == null) return;
            double xs = (x.Maximum.Value - x.Minimum.Value).Ticks, ys = y.Maximum.Value - y.Minimum.Value;
            if (xs <= 0 || ys <= 0) return;
            var pts = ItemsSource.Cast<object>().Select(p => new Point(
                (Convert.ToDateTime(Value(p, IndependentValuePath)) - x.Minimum.Value).Ticks / xs * ActualWidth,
                (y.Maximum.Value - Convert.ToDouble(Value(p, DependentValuePath))) / ys * ActualHeight)).ToList();
            // Only a plain line is drawn, with no point markers, axis labels, title or legend as
            // the toolkit draws them.
            var pen = new Pen(Brushes.SteelBlue, 1);
            for (int i = 1; i < pts.Count; i++) dc.DrawLine(pen, pts[i - 1], pts[i]);
        }

        private static object Value(object item, string path) => path == null ? item : item.GetType().GetProperty(path).GetValue(item);
    }
}
