// 替代品：Extended WPF Toolkit（Xceed）ColorPicker 的简易替换实现（仅 CDlgSystemSetting.xaml 用到的成员），
// 用普通 WPF 控件：按钮显示当前颜色，点开的弹出框里有标准色块和 A/R/G/B 输入框。
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsPrefix("http://schemas.xceed.com/wpf/xaml/toolkit", "xctk")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// 颜色选择器：SelectedColor 是选中的颜色（null 表示未选）。
    /// </summary>
    public class ColorPicker : ContentControl
    {
        /// <summary>
        /// SelectedColor 依赖属性（默认双向绑定）
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color?), typeof(ColorPicker),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnSelectedColorChanged));

        // 弹出框里的标准色
        private static readonly Color[] StandardColors =
        {
            Colors.Black, Colors.White, Colors.Gray, Colors.Silver,
            Colors.Red, Colors.DarkRed, Colors.Orange, Colors.Yellow,
            Colors.Lime, Colors.Green, Colors.Cyan, Colors.Blue,
            Colors.DarkBlue, Colors.Purple, Colors.Magenta, Colors.Brown,
        };

        private readonly Button _button;
        private readonly Border _swatch;
        private readonly Popup _popup;
        private readonly TextBox[] _argbBoxes = new TextBox[4];

        static ColorPicker()
        {
            FocusableProperty.OverrideMetadata(typeof(ColorPicker), new FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// 构造函数：搭出按钮和弹出框
        /// </summary>
        public ColorPicker()
        {
            _swatch = new Border();
            _swatch.Height = 16;
            _swatch.BorderBrush = Brushes.Gray;
            _swatch.BorderThickness = new Thickness(1);

            TextBlock arrow = new TextBlock();
            arrow.Text = "▾";
            arrow.Margin = new Thickness(4, 0, 0, 0);
            arrow.VerticalAlignment = VerticalAlignment.Center;
            DockPanel.SetDock(arrow, Dock.Right);

            DockPanel face = new DockPanel();
            face.Children.Add(arrow);
            face.Children.Add(_swatch);

            _button = new Button();
            _button.Padding = new Thickness(3);
            _button.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            _button.Content = face;
            _button.Click += (sender, e) => _popup.IsOpen = true;

            _popup = new Popup();
            _popup.PlacementTarget = _button;
            _popup.Placement = PlacementMode.Bottom;
            _popup.StaysOpen = false;
            _popup.Child = BuildPalette();
            // 弹出期间按钮不接收点击：点按钮只关闭弹出框，不会马上又打开
            _popup.Opened += (sender, e) =>
            {
                _button.IsHitTestVisible = false;
                FillArgbBoxes();
            };
            _popup.Closed += (sender, e) => _button.IsHitTestVisible = true;

            Grid root = new Grid();
            root.Children.Add(_button);
            root.Children.Add(_popup);
            Content = root;

            UpdateSwatch();
        }

        /// <summary>
        /// 选中的颜色
        /// </summary>
        public Color? SelectedColor
        {
            get { return (Color?)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        /// <summary>
        /// Only the swatch and the text boxes are refreshed here. The toolkit control also raises a
        /// SelectedColorChanged routed event, which this stub does not offer.
        /// </summary>
        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker picker = (ColorPicker)d;
            picker.UpdateSwatch();
            picker.FillArgbBoxes();
        }

        /// <summary>
        /// 弹出框：标准色块 + A/R/G/B 输入框 + 确定按钮
        /// </summary>
        private FrameworkElement BuildPalette()
        {
            UniformGrid colors = new UniformGrid();
            colors.Columns = 8;
            // The palette is the fixed sixteen colors above. The toolkit control instead shows its
            // AvailableColors and StandardColors collections, which callers can replace, plus a
            // list of recent colors.
            foreach (Color color in StandardColors)
            {
                Color chosen = color;
                Button cell = new Button();
                cell.Width = 20;
                cell.Height = 20;
                cell.Margin = new Thickness(1);
                cell.Background = new SolidColorBrush(chosen);
                cell.ToolTip = ToText(chosen);
                cell.Click += (sender, e) =>
                {
                    SelectedColor = chosen;
                    _popup.IsOpen = false;
                };
                colors.Children.Add(cell);
            }

            StackPanel argb = new StackPanel();
            argb.Orientation = Orientation.Horizontal;
            argb.Margin = new Thickness(0, 6, 0, 0);
            string[] names = { "A", "R", "G", "B" };
            for (int i = 0; i < 4; i++)
            {
                TextBlock label = new TextBlock();
                label.Text = names[i];
                label.Margin = new Thickness(i == 0 ? 0 : 4, 0, 2, 0);
                label.VerticalAlignment = VerticalAlignment.Center;
                argb.Children.Add(label);

                TextBox box = new TextBox();
                box.Width = 30;
                box.MaxLength = 3;
                box.KeyDown += (sender, e) =>
                {
                    if (e.Key == Key.Enter)
                    {
                        ApplyArgbBoxes();
                        e.Handled = true;
                    }
                };
                _argbBoxes[i] = box;
                argb.Children.Add(box);
            }

            Button ok = new Button();
            ok.Content = "确定";
            ok.Margin = new Thickness(0, 6, 0, 0);
            ok.HorizontalAlignment = HorizontalAlignment.Right;
            ok.Padding = new Thickness(10, 1, 10, 1);
            ok.Click += (sender, e) => ApplyArgbBoxes();

            StackPanel panel = new StackPanel();
            panel.Children.Add(colors);
            panel.Children.Add(argb);
            panel.Children.Add(ok);

            Border border = new Border();
            border.Background = SystemColors.WindowBrush;
            border.BorderBrush = Brushes.Gray;
            border.BorderThickness = new Thickness(1);
            border.Padding = new Thickness(4);
            border.Child = panel;
            return border;
        }

        /// <summary>
        /// 按钮上的色块和提示跟随 SelectedColor
        /// </summary>
        private void UpdateSwatch()
        {
            Color? color = SelectedColor;
            _swatch.Background = color.HasValue ? new SolidColorBrush(color.Value) : null;
            _button.ToolTip = color.HasValue ? ToText(color.Value) : "未选择";
        }

        /// <summary>
        /// 把 SelectedColor 的 A/R/G/B 填进输入框
        /// </summary>
        private void FillArgbBoxes()
        {
            Color? color = SelectedColor;
            byte[] values = color.HasValue
                ? new[] { color.Value.A, color.Value.R, color.Value.G, color.Value.B }
                : null;
            for (int i = 0; i < 4; i++)
            {
                _argbBoxes[i].Text = values == null ? "" : values[i].ToString(CultureInfo.InvariantCulture);
                _argbBoxes[i].ClearValue(Control.BackgroundProperty);
            }
        }

        /// <summary>
        /// 输入框的值都是 0~255 时设为 SelectedColor 并关闭弹出框，否则标出错的框
        /// </summary>
        private void ApplyArgbBoxes()
        {
            byte[] values = new byte[4];
            bool valid = true;
            for (int i = 0; i < 4; i++)
            {
                if (byte.TryParse(_argbBoxes[i].Text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i]))
                {
                    _argbBoxes[i].ClearValue(Control.BackgroundProperty);
                }
                else
                {
                    _argbBoxes[i].Background = Brushes.MistyRose;
                    valid = false;
                }
            }
            if (!valid)
            {
                return;
            }
            SelectedColor = Color.FromArgb(values[0], values[1], values[2], values[3]);
            _popup.IsOpen = false;
        }

        private static string ToText(Color color)
        {
            return string.Format(CultureInfo.InvariantCulture, "A={0} R={1} G={2} B={3}", color.A, color.R, color.G, color.B);
        }
    }
}
