// 替代品：Xceed AvalonDock DockingManager 的简易替换实现（仅 MainView.xaml 用到的成员），
// 用普通 WPF 布局（Grid + GridSplitter + TabControl）把布局模型显示出来。
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using Xceed.Wpf.AvalonDock.Layout;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock.Layout")]
[assembly: XmlnsPrefix("http://schemas.xceed.com/wpf/xaml/avalondock", "xcad")]

namespace Xceed.Wpf.AvalonDock
{
    /// <summary>
    /// 停靠管理器：按 Layout 搭出界面。横排面板的每个子元素占一列（宽度取其 DockWidth，
    /// 列间可拖动的分隔条拖动后写回 DockWidth），每个窗格是一个 TabControl，标签上显示标题，
    /// 可关闭的内容在标题旁有关闭按钮。
    /// </summary>
    [ContentProperty("Layout")]
    public class DockingManager : ContentControl
    {
        /// <summary>
        /// Layout 依赖属性
        /// </summary>
        public static readonly DependencyProperty LayoutProperty =
            DependencyProperty.Register("Layout", typeof(LayoutRoot), typeof(DockingManager),
                new FrameworkPropertyMetadata(null, OnLayoutPropertyChanged));

        private static readonly BooleanToVisibilityConverter BoolToVisibility = new BooleanToVisibilityConverter();

        // 当前界面里的标签页（重建前要断开它们的内容，内容元素才能挂到新标签页上）
        private readonly List<TabItem> _tabItems = new List<TabItem>();

        static DockingManager()
        {
            FocusableProperty.OverrideMetadata(typeof(DockingManager), new FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// 布局根
        /// </summary>
        public LayoutRoot Layout
        {
            get { return (LayoutRoot)GetValue(LayoutProperty); }
            set { SetValue(LayoutProperty, value); }
        }

        private static void OnLayoutPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DockingManager manager = (DockingManager)d;
            LayoutRoot oldRoot = e.OldValue as LayoutRoot;
            if (oldRoot != null)
            {
                oldRoot.LayoutChanged -= manager.OnLayoutChanged;
            }
            LayoutRoot newRoot = e.NewValue as LayoutRoot;
            if (newRoot != null)
            {
                newRoot.LayoutChanged += manager.OnLayoutChanged;
            }
            manager.Rebuild();
        }

        private void OnLayoutChanged(object sender, EventArgs e)
        {
            Rebuild();
        }

        /// <summary>
        /// 按当前布局重建界面
        /// </summary>
        private void Rebuild()
        {
            foreach (TabItem item in _tabItems)
            {
                BindingOperations.ClearBinding(item, ContentControl.ContentProperty);
                item.Content = null;
            }
            _tabItems.Clear();

            LayoutRoot root = Layout;
            if (root == null || root.RootPanel == null)
            {
                Content = null;
            }
            else
            {
                Content = BuildElement(root.RootPanel);
            }
        }

        /// <summary>
        /// 为一个布局元素搭界面
        /// </summary>
        private UIElement BuildElement(LayoutElement element)
        {
            LayoutPane pane = element as LayoutPane;
            if (pane != null)
            {
                return BuildPane(pane);
            }
            LayoutPanel panel = element as LayoutPanel;
            if (panel != null)
            {
                return BuildGroup(panel, panel.Orientation);
            }
            LayoutGroup group = element as LayoutGroup;
            if (group != null)
            {
                return BuildGroup(group, Orientation.Horizontal);
            }
            return null;
        }

        /// <summary>
        /// 组：显示的子元素按方向排进 Grid，相邻两个之间放分隔条
        /// </summary>
        private Grid BuildGroup(LayoutGroup group, Orientation orientation)
        {
            Grid grid = new Grid();
            bool horizontal = orientation == Orientation.Horizontal;
            foreach (LayoutElement child in group.Children)
            {
                UIElement view = child.IsShown ? BuildElement(child) : null;
                if (view == null)
                {
                    continue;
                }
                if (grid.Children.Count > 0)
                {
                    GridSplitter splitter = new GridSplitter();
                    splitter.Background = SystemColors.ControlBrush;
                    splitter.HorizontalAlignment = HorizontalAlignment.Stretch;
                    splitter.VerticalAlignment = VerticalAlignment.Stretch;
                    splitter.ResizeBehavior = GridResizeBehavior.PreviousAndNext;
                    if (horizontal)
                    {
                        splitter.Width = 5;
                        splitter.ResizeDirection = GridResizeDirection.Columns;
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        Grid.SetColumn(splitter, grid.ColumnDefinitions.Count - 1);
                    }
                    else
                    {
                        splitter.Height = 5;
                        splitter.ResizeDirection = GridResizeDirection.Rows;
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        Grid.SetRow(splitter, grid.RowDefinitions.Count - 1);
                    }
                    grid.Children.Add(splitter);
                }

                if (horizontal)
                {
                    ColumnDefinition column = new ColumnDefinition();
                    LayoutGroup childGroup = child as LayoutGroup;
                    if (childGroup != null)
                    {
                        // 双向绑定：分隔条拖动改变列宽时写回 DockWidth（发出 PropertyChanged）
                        BindingOperations.SetBinding(column, ColumnDefinition.WidthProperty,
                            new Binding("DockWidth") { Source = childGroup, Mode = BindingMode.TwoWay });
                    }
                    grid.ColumnDefinitions.Add(column);
                    Grid.SetColumn(view, grid.ColumnDefinitions.Count - 1);
                }
                else
                {
                    // The rows of a vertical group are plain equal star rows with no DockHeight
                    // binding, so a row splitter drag is lost at the next rebuild. AvalonDock
                    // instead sizes vertical groups by their DockHeight.
                    grid.RowDefinitions.Add(new RowDefinition());
                    Grid.SetRow(view, grid.RowDefinitions.Count - 1);
                }
                grid.Children.Add(view);
            }
            return grid;
        }

        /// <summary>
        /// 窗格：TabControl，每个显示的内容一个标签页
        /// </summary>
        private TabControl BuildPane(LayoutPane pane)
        {
            // Unlike AvalonDock, these tabs cannot be dragged out to float or to dock elsewhere.
            // The user can only drag splitters and press close buttons.
            TabControl tabs = new TabControl();
            tabs.Padding = new Thickness(0);
            foreach (LayoutElement child in pane.Children)
            {
                LayoutContent content = child as LayoutContent;
                if (content == null || !content.IsShown)
                {
                    continue;
                }
                TabItem item = new TabItem();
                item.Tag = content;
                item.Header = BuildHeader(content);
                item.SetBinding(ContentControl.ContentProperty, new Binding("Content") { Source = content });
                item.SetBinding(TabItem.IsSelectedProperty,
                    new Binding("IsSelected") { Source = content, Mode = BindingMode.OneWay });
                tabs.Items.Add(item);
                _tabItems.Add(item);
            }
            tabs.SelectionChanged += OnTabSelectionChanged;
            return tabs;
        }

        /// <summary>
        /// 标签头：标题，可关闭时加关闭按钮
        /// </summary>
        private static FrameworkElement BuildHeader(LayoutContent content)
        {
            StackPanel header = new StackPanel();
            header.Orientation = Orientation.Horizontal;

            TextBlock title = new TextBlock();
            title.VerticalAlignment = VerticalAlignment.Center;
            title.SetBinding(TextBlock.TextProperty, new Binding("Title") { Source = content });
            header.Children.Add(title);

            Button close = new Button();
            close.Content = "×";
            close.Focusable = false;
            close.Margin = new Thickness(6, 0, 0, 0);
            close.Padding = new Thickness(3, 0, 3, 0);
            close.BorderThickness = new Thickness(0);
            close.Background = Brushes.Transparent;
            close.VerticalAlignment = VerticalAlignment.Center;
            close.ToolTip = content is LayoutAnchorable ? "隐藏" : "关闭";
            close.SetBinding(UIElement.VisibilityProperty,
                new Binding("CanClose") { Source = content, Converter = BoolToVisibility });
            close.Click += (sender, e) => content.Close();
            header.Children.Add(close);

            return header;
        }

        /// <summary>
        /// 标签页被选中（包括 TabControl 显示时自动选中第一页）：选中对应的内容
        /// </summary>
        private static void OnTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 内容里的 ComboBox 等的 SelectionChanged 也会冒泡到这里
            if (e.OriginalSource != sender)
            {
                return;
            }
            foreach (object added in e.AddedItems)
            {
                TabItem item = added as TabItem;
                LayoutContent content = item == null ? null : item.Tag as LayoutContent;
                if (content != null)
                {
                    content.IsSelected = true;
                }
            }
        }
    }
}
