// 替代品：Xceed AvalonDock 布局模型（LayoutRoot、LayoutPanel、各种 Pane/PaneGroup 与 LayoutAnchorable/LayoutDocument）
// 的简易替换实现，仅 MainView.xaml 用到的成员；界面由 DockingManager 用普通 WPF 布局搭出。
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// 布局元素基类：记住父元素，属性改变时发出 PropertyChanged。
    /// </summary>
    public abstract class LayoutElement : INotifyPropertyChanged
    {
        /// <summary>
        /// 属性值改变时发生
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 父元素（由所在的组或布局根设置）
        /// </summary>
        internal LayoutElement Parent { get; set; }

        /// <summary>
        /// 所在的布局根；尚未挂到根上时为 null
        /// </summary>
        internal LayoutRoot Root
        {
            get
            {
                LayoutElement element = this;
                while (element != null && !(element is LayoutRoot))
                {
                    element = element.Parent;
                }
                return element as LayoutRoot;
            }
        }

        /// <summary>
        /// 是否在界面上显示（隐藏的内容、只含隐藏内容的组都不显示）
        /// </summary>
        internal virtual bool IsShown
        {
            get { return true; }
        }

        /// <summary>
        /// 发出 PropertyChanged
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 结构改变（子元素增删、隐藏）：通知布局根，由 DockingManager 重新搭界面
        /// </summary>
        protected void NotifyLayoutChanged()
        {
            LayoutRoot root = Root;
            if (root != null)
            {
                root.OnLayoutChanged();
            }
        }
    }

    /// <summary>
    /// 布局根：持有最外层的 LayoutPanel。
    /// </summary>
    [ContentProperty("RootPanel")]
    public class LayoutRoot : LayoutElement
    {
        private LayoutPanel _rootPanel;

        /// <summary>
        /// 布局结构改变时发生（DockingManager 据此重建界面）
        /// </summary>
        internal event EventHandler LayoutChanged;

        /// <summary>
        /// 最外层的面板
        /// </summary>
        public LayoutPanel RootPanel
        {
            get { return _rootPanel; }
            set
            {
                if (_rootPanel == value)
                {
                    return;
                }
                if (_rootPanel != null)
                {
                    _rootPanel.Parent = null;
                }
                _rootPanel = value;
                if (_rootPanel != null)
                {
                    _rootPanel.Parent = this;
                }
                RaisePropertyChanged("RootPanel");
                OnLayoutChanged();
            }
        }

        /// <summary>
        /// 发出 LayoutChanged
        /// </summary>
        internal void OnLayoutChanged()
        {
            EventHandler handler = LayoutChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// 含子元素的布局组的基类；DockWidth 是它在父面板中所占的宽度（默认 1*）。
    /// </summary>
    [ContentProperty("Children")]
    public abstract class LayoutGroup : LayoutElement
    {
        private readonly ObservableCollection<LayoutElement> _children = new ObservableCollection<LayoutElement>();
        private GridLength _dockWidth = new GridLength(1.0, GridUnitType.Star);

        /// <summary>
        /// 构造函数
        /// </summary>
        protected LayoutGroup()
        {
            _children.CollectionChanged += OnChildrenCollectionChanged;
        }

        /// <summary>
        /// 子元素
        /// </summary>
        public ObservableCollection<LayoutElement> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// 在横向父面板中所占的宽度
        /// </summary>
        public GridLength DockWidth
        {
            get { return _dockWidth; }
            set
            {
                if (_dockWidth == value)
                {
                    return;
                }
                _dockWidth = value;
                RaisePropertyChanged("DockWidth");
            }
        }

        /// <summary>
        /// 有任一子元素显示时才显示
        /// </summary>
        internal override bool IsShown
        {
            get
            {
                foreach (LayoutElement child in _children)
                {
                    if (child.IsShown)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 子元素增删后（父元素已设好）调用
        /// </summary>
        internal virtual void OnChildrenChanged()
        {
        }

        private void OnChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (LayoutElement child in e.OldItems)
                {
                    if (child.Parent == this)
                    {
                        child.Parent = null;
                    }
                }
            }
            if (e.NewItems != null)
            {
                foreach (LayoutElement child in e.NewItems)
                {
                    child.Parent = this;
                }
            }
            OnChildrenChanged();
            NotifyLayoutChanged();
        }
    }

    /// <summary>
    /// 按 Orientation 横排或竖排子元素的面板。
    /// </summary>
    public class LayoutPanel : LayoutGroup
    {
        private Orientation _orientation = Orientation.Horizontal;

        /// <summary>
        /// 排列方向
        /// </summary>
        public Orientation Orientation
        {
            get { return _orientation; }
            set
            {
                if (_orientation == value)
                {
                    return;
                }
                _orientation = value;
                RaisePropertyChanged("Orientation");
                NotifyLayoutChanged();
            }
        }
    }

    /// <summary>
    /// 可停靠窗格（LayoutAnchorablePane）的组。
    /// </summary>
    public class LayoutAnchorablePaneGroup : LayoutGroup
    {
    }

    /// <summary>
    /// 文档窗格（LayoutDocumentPane）的组。
    /// </summary>
    public class LayoutDocumentPaneGroup : LayoutGroup
    {
    }

    /// <summary>
    /// 窗格基类：子元素是内容（LayoutContent），同一时刻选中其中一个。
    /// </summary>
    public abstract class LayoutPane : LayoutGroup
    {
        private int _selectedContentIndex = -1;

        /// <summary>
        /// 选中内容的下标，没有选中时为 -1
        /// </summary>
        public int SelectedContentIndex
        {
            get { return _selectedContentIndex; }
            set
            {
                if (value < 0 || value >= Children.Count)
                {
                    value = -1;
                }
                if (_selectedContentIndex == value)
                {
                    return;
                }
                _selectedContentIndex = value;
                for (int i = 0; i < Children.Count; i++)
                {
                    LayoutContent content = Children[i] as LayoutContent;
                    if (content != null)
                    {
                        content.SetIsSelected(i == value);
                    }
                }
                RaisePropertyChanged("SelectedContentIndex");
                RaisePropertyChanged("SelectedContent");
            }
        }

        /// <summary>
        /// 选中的内容
        /// </summary>
        public LayoutContent SelectedContent
        {
            get { return _selectedContentIndex < 0 ? null : Children[_selectedContentIndex] as LayoutContent; }
        }

        /// <summary>
        /// 子元素增删后，按各内容的 IsSelected 重新定出选中下标
        /// </summary>
        internal override void OnChildrenChanged()
        {
            int index = -1;
            for (int i = 0; i < Children.Count; i++)
            {
                LayoutContent content = Children[i] as LayoutContent;
                if (content != null && content.IsSelected)
                {
                    index = i;
                    break;
                }
            }
            if (index != _selectedContentIndex)
            {
                _selectedContentIndex = index;
                RaisePropertyChanged("SelectedContentIndex");
                RaisePropertyChanged("SelectedContent");
            }
        }
    }

    /// <summary>
    /// 可停靠内容（LayoutAnchorable）的窗格。
    /// </summary>
    public class LayoutAnchorablePane : LayoutPane
    {
    }

    /// <summary>
    /// 文档（LayoutDocument）的窗格；即使没有文档也占住文档区。
    /// </summary>
    public class LayoutDocumentPane : LayoutPane
    {
        /// <summary>
        /// 文档区总是显示
        /// </summary>
        internal override bool IsShown
        {
            get { return true; }
        }
    }

    /// <summary>
    /// 内容基类：标题、内容对象、能否关闭、是否选中。
    /// </summary>
    [ContentProperty("Content")]
    public abstract class LayoutContent : LayoutElement
    {
        private string _title;
        private object _content;
        private bool _canClose = true;
        private bool _isSelected;

        /// <summary>
        /// 选中状态改变时发生（所在窗格显示它时选中）
        /// </summary>
        public event EventHandler IsSelectedChanged;

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title == value)
                {
                    return;
                }
                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// 显示的内容
        /// </summary>
        public object Content
        {
            get { return _content; }
            set
            {
                if (_content == value)
                {
                    return;
                }
                _content = value;
                RaisePropertyChanged("Content");
            }
        }

        /// <summary>
        /// 标题上是否有关闭按钮
        /// </summary>
        public bool CanClose
        {
            get { return _canClose; }
            set
            {
                if (_canClose == value)
                {
                    return;
                }
                _canClose = value;
                RaisePropertyChanged("CanClose");
            }
        }

        /// <summary>
        /// 是否选中（同一窗格只选中一个）
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                LayoutPane pane = Parent as LayoutPane;
                if (pane == null)
                {
                    SetIsSelected(value);
                }
                else if (value)
                {
                    pane.SelectedContentIndex = pane.Children.IndexOf(this);
                }
                else if (_isSelected)
                {
                    pane.SelectedContentIndex = -1;
                }
            }
        }

        /// <summary>
        /// 关闭：从所在窗格移除
        /// </summary>
        public virtual void Close()
        {
            LayoutGroup group = Parent as LayoutGroup;
            if (CanClose && group != null)
            {
                group.Children.Remove(this);
            }
        }

        /// <summary>
        /// 设置选中状态，改变时发出 PropertyChanged 和 IsSelectedChanged
        /// </summary>
        internal void SetIsSelected(bool value)
        {
            if (_isSelected == value)
            {
                return;
            }
            _isSelected = value;
            RaisePropertyChanged("IsSelected");
            EventHandler handler = IsSelectedChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// 可停靠内容：标题上的关闭按钮把它隐藏（先发出可取消的 Hiding）。
    /// </summary>
    public class LayoutAnchorable : LayoutContent
    {
        private bool _isHidden;

        /// <summary>
        /// 隐藏之前发生；置 Cancel 为 true 可取消隐藏
        /// </summary>
        public event EventHandler<CancelEventArgs> Hiding;

        /// <summary>
        /// 是否已隐藏
        /// </summary>
        public bool IsHidden
        {
            get { return _isHidden; }
        }

        /// <summary>
        /// 隐藏已隐藏的内容不显示
        /// </summary>
        internal override bool IsShown
        {
            get { return !_isHidden; }
        }

        /// <summary>
        /// 隐藏：发出 Hiding，未被取消则隐藏并通知布局重建
        /// </summary>
        public void Hide()
        {
            if (_isHidden)
            {
                return;
            }
            CancelEventArgs args = new CancelEventArgs();
            EventHandler<CancelEventArgs> handler = Hiding;
            if (handler != null)
            {
                handler(this, args);
            }
            if (args.Cancel)
            {
                return;
            }
            // Unlike AvalonDock, where hiding moves an anchorable out of its pane into the layout
            // root's hidden list, this stub only sets a flag and leaves it among the pane's
            // children. IsShown then leaves it out, along with any group that has no shown
            // children left.
            _isHidden = true;
            RaisePropertyChanged("IsHidden");
            NotifyLayoutChanged();
        }

        /// <summary>
        /// 可停靠内容的关闭即隐藏
        /// </summary>
        public override void Close()
        {
            if (CanClose)
            {
                Hide();
            }
        }
    }

    /// <summary>
    /// 文档：显示在文档区。
    /// </summary>
    public class LayoutDocument : LayoutContent
    {
    }
}
