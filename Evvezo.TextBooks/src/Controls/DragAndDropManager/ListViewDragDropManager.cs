using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using DataViewModel;

namespace Evvezo.TextBooks.Controls.DragAndDropManager
{
    /// <summary>
    /// Lets the items of a ListView be dragged onto drop targets such as course tiles. The drag
    /// data carries the strings "book_id", "source_type" and, for a course source,
    /// "source_course_id". While dragging, a faded copy of the item follows the mouse over the
    /// Container.
    /// </summary>
    public class ListViewDragDropManager<T> where T : ModelCommon
    {
        private ListView _listView;
        private Point _dragStartPoint;
        private ListViewItem _itemUnderDragCursor;
        private DragAdorner _dragAdorner;

        public ListViewDragDropManager()
        {
            SourceType = "MyStuff";
        }

        /// <summary>
        /// The element the dragged item is drawn over.
        /// </summary>
        public Panel Container { get; set; }

        public string SourceType { get; set; }

        public string SourceCourseId { get; set; }

        /// <summary>
        /// True from the start of a drag until the next mouse press, so the mouse-up that ends a
        /// drag does not count as a click.
        /// </summary>
        public bool IsDragInProgress { get; private set; }

        public ListView ListView
        {
            get { return _listView; }
            set
            {
                CleanUp();
                _listView = value;
                if (_listView != null)
                {
                    _listView.PreviewMouseLeftButtonDown += ListView_PreviewMouseLeftButtonDown;
                    _listView.PreviewMouseMove += ListView_PreviewMouseMove;
                }
            }
        }

        public void CleanUp()
        {
            if (_listView != null)
            {
                _listView.PreviewMouseLeftButtonDown -= ListView_PreviewMouseLeftButtonDown;
                _listView.PreviewMouseMove -= ListView_PreviewMouseMove;
            }
            RemoveDragAdorner();
            _itemUnderDragCursor = null;
        }

        private void ListView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsDragInProgress = false;
            _dragStartPoint = e.GetPosition(_listView);
            _itemUnderDragCursor = FindAncestor<ListViewItem>(e.OriginalSource as DependencyObject);
        }

        private void ListView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed || _itemUnderDragCursor == null || IsDragInProgress)
            {
                return;
            }

            var position = e.GetPosition(_listView);
            if (Math.Abs(position.X - _dragStartPoint.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(position.Y - _dragStartPoint.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            var item = _itemUnderDragCursor.DataContext as T;
            if (item == null)
            {
                return;
            }

            IsDragInProgress = true;

            var data = new DataObject();
            data.SetData("book_id", item.UniqueId.ToString());
            data.SetData("source_type", SourceType);
            if (SourceCourseId != null)
            {
                data.SetData("source_course_id", SourceCourseId);
            }

            var effects = SourceType == "MyStuff" ? DragDropEffects.Copy : DragDropEffects.Move;

            AddDragAdorner(_itemUnderDragCursor);
            try
            {
                DragDrop.DoDragDrop(_itemUnderDragCursor, data, effects);
            }
            finally
            {
                RemoveDragAdorner();
                _itemUnderDragCursor = null;
            }
        }

        private void AddDragAdorner(ListViewItem item)
        {
            if (Container == null)
            {
                return;
            }

            var layer = AdornerLayer.GetAdornerLayer(Container);
            if (layer == null)
            {
                return;
            }

            _dragAdorner = new DragAdorner(Container, item);
            layer.Add(_dragAdorner);
            Container.PreviewDragOver += Container_PreviewDragOver;
        }

        private void RemoveDragAdorner()
        {
            if (_dragAdorner == null)
            {
                return;
            }

            Container.PreviewDragOver -= Container_PreviewDragOver;
            var layer = AdornerLayer.GetAdornerLayer(Container);
            if (layer != null)
            {
                layer.Remove(_dragAdorner);
            }
            _dragAdorner = null;
        }

        private void Container_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (_dragAdorner != null)
            {
                _dragAdorner.MoveTo(e.GetPosition(Container));
            }
        }

        private static TAncestor FindAncestor<TAncestor>(DependencyObject current) where TAncestor : DependencyObject
        {
            while (current != null && !(current is TAncestor))
            {
                current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current);
            }
            return current as TAncestor;
        }

        /// <summary>
        /// A faded picture of the dragged item, drawn at the mouse position.
        /// </summary>
        private class DragAdorner : Adorner
        {
            private readonly Rectangle _child;
            private Point _position;

            public DragAdorner(UIElement adornedElement, FrameworkElement draggedElement)
                : base(adornedElement)
            {
                _child = new Rectangle
                {
                    Width = draggedElement.ActualWidth,
                    Height = draggedElement.ActualHeight,
                    Fill = new VisualBrush(draggedElement),
                    Opacity = 0.6
                };
                AddVisualChild(_child);
                IsHitTestVisible = false;
            }

            public void MoveTo(Point position)
            {
                _position = position;
                InvalidateArrange();
            }

            protected override int VisualChildrenCount
            {
                get { return 1; }
            }

            protected override Visual GetVisualChild(int index)
            {
                return _child;
            }

            protected override Size MeasureOverride(Size constraint)
            {
                _child.Measure(constraint);
                return _child.DesiredSize;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                _child.Arrange(new Rect(_position, _child.DesiredSize));
                return finalSize;
            }
        }
    }
}
