/*
 * Builds the code-side data bindings for an export information form and switches which of its
 * sections are shown. The constructor first creates the XAML elements, then wires text boxes,
 * combo boxes and date pickers two-way to four objects held by App.GExportIETWordManage:
 * CProjectMessage, CSingleTestMessage, CDoubleTestMessage and CCrackTestMessage. Edits flow
 * straight into those shared objects, so other code reads user input from them rather than from
 * the controls. UpdateModel looks up the LData entry at CurrentSelectIndex and, from its InfoType,
 * shows only the matching pair of panels. The Loaded handler calls it, and being public it can be
 * called again after the selection changes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace OBDATEC
{
    /// <summary>
    /// ExportMessageInfo.xaml 的交互逻辑
    /// </summary>
    public partial class ExportMessageInfo : UserControl
    {
        /// <summary>
        /// Order matters here. InitializeComponent creates the named elements such as ProName,
        /// Grade and CL1. Until it runs those fields are null, and each SetBinding call in
        /// InitBinding would throw a NullReferenceException.
        /// </summary>
        public ExportMessageInfo()
        {
            InitializeComponent();
            // The converter fields below are set by field initializers, which run before this
            // constructor body, so they already exist when the bindings are built.
            InitBinding();
        }

        /// <summary>
        /// One instance of each converter is shared by every binding that uses it, so a converter
        /// must not keep per-binding state between calls.
        /// </summary>
        private TestDateConverter testDateConverter = new TestDateConverter();
        private FloatToStringConverter floatToStringConverter = new FloatToStringConverter();
        private Int32ToStringConverter int32ToStringConverter = new Int32ToStringConverter();
        /// <summary>
        /// 初始化Xaml的绑定
        /// </summary>
        private void InitBinding()
        {
            // Each call binds a different group of controls to a different source object. They do
            // not depend on each other's results, so their order only decides the order in which
            // bindings are attached.
            this.InitProjectBinding();
            this.InitSingleTestBinding();
            this.InitDoubleTestBinding();
            this.InitCrackTestBinding();
        }

        private void InitProjectBinding()
        {
            // Every binding in this file follows the same pattern. The path names a property on
            // the source object, TwoWay sends control edits back to that property, and the
            // PropertyChanged trigger writes the source on each change of the text rather than on
            // focus loss.
            Binding ProNameBinging = new Binding("StrProName");
            // Source is read once, when the binding is created. The binding stays attached to
            // whatever object CProjectMessage returned at this moment, even if the property is
            // later given a new object.
            ProNameBinging.Source = App.GExportIETWordManage.CProjectMessage;
            ProNameBinging.Mode = BindingMode.TwoWay;
            ProNameBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ProName.SetBinding(TextBox.TextProperty, ProNameBinging);

            Binding ItemNameBinging = new Binding("ItemName");
            ItemNameBinging.Source = App.GExportIETWordManage.CProjectMessage;
            ItemNameBinging.Mode = BindingMode.TwoWay;
            ItemNameBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ItemName.SetBinding(TextBox.TextProperty, ItemNameBinging);

            Binding BuilderBinging = new Binding("Builder");
            BuilderBinging.Source = App.GExportIETWordManage.CProjectMessage;
            BuilderBinging.Mode = BindingMode.TwoWay;
            BuilderBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.ConstructionUnit.SetBinding(TextBox.TextProperty, BuilderBinging);

            Binding CheckCompanyBinging = new Binding("CheckCompany");
            CheckCompanyBinging.Source = App.GExportIETWordManage.CProjectMessage;
            CheckCompanyBinging.Mode = BindingMode.TwoWay;
            CheckCompanyBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.TestUnit.SetBinding(TextBox.TextProperty, CheckCompanyBinging);

            Binding CheckBaseBinging = new Binding("CheckBase");
            CheckBaseBinging.Source = App.GExportIETWordManage.CProjectMessage;
            CheckBaseBinging.Mode = BindingMode.TwoWay;
            CheckBaseBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Binding SelectedIndex stores the item's position in the ComboBox list, not its
            // content. Reordering or inserting items in the XAML therefore changes what every
            // stored value means, and WPF reports -1 when nothing is selected.
            this.checkBase.SetBinding(ComboBox.SelectedIndexProperty, CheckBaseBinging);

            Binding InstrumentTypeBinging = new Binding("InstrumentType");
            InstrumentTypeBinging.Source = App.GExportIETWordManage.CProjectMessage;
            InstrumentTypeBinging.Mode = BindingMode.TwoWay;
            InstrumentTypeBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.equipment.SetBinding(ComboBox.SelectedIndexProperty, InstrumentTypeBinging);

            Binding BuildDayBinging = new Binding("BuildDay");
            BuildDayBinging.Source = App.GExportIETWordManage.CProjectMessage;
            BuildDayBinging.Mode = BindingMode.TwoWay;
            BuildDayBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The converter sits between the BuildDay property and DatePicker.SelectedDate. It
            // converts in both directions because the binding is TwoWay, and the same instance
            // serves CheckDay below.
            BuildDayBinging.Converter = testDateConverter;
            this.BuildTime.SetBinding(DatePicker.SelectedDateProperty, BuildDayBinging); 

            Binding CheckDayBinging = new Binding("CheckDay");
            CheckDayBinging.Source = App.GExportIETWordManage.CProjectMessage;
            CheckDayBinging.Mode = BindingMode.TwoWay;
            CheckDayBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CheckDayBinging.Converter = testDateConverter; 
            this.testDay.SetBinding(DatePicker.SelectedDateProperty, CheckDayBinging);
        }


        /// <summary>
        /// Binds the single-test panel's controls to CSingleTestMessage. The double and crack
        /// methods reuse several of the same property paths on their own source objects, so the
        /// three panels edit separate records.
        /// </summary>
        private void InitSingleTestBinding()
        {
            // The paths StrStructID, StrTestAreaID and StrTestDotID resolve against
            // CSingleTestMessage only. The D-prefixed and C-prefixed controls later get their own
            // bindings with the same names on other sources.
            Binding StrStructIDBinging = new Binding("StrStructID");
            StrStructIDBinging.Source = App.GExportIETWordManage.CSingleTestMessage;
            StrStructIDBinging.Mode = BindingMode.TwoWay;
            StrStructIDBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.structureNo.SetBinding(TextBox.TextProperty, StrStructIDBinging);

            Binding StrTestAreaIDBinging = new Binding("StrTestAreaID");
            StrTestAreaIDBinging.Source = App.GExportIETWordManage.CSingleTestMessage;
            StrTestAreaIDBinging.Mode = BindingMode.TwoWay;
            StrTestAreaIDBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.checkRangeNo.SetBinding(TextBox.TextProperty, StrTestAreaIDBinging);

            Binding StrTestDotIDBinging = new Binding("StrTestDotID");
            StrTestDotIDBinging.Source = App.GExportIETWordManage.CSingleTestMessage;
            StrTestDotIDBinging.Mode = BindingMode.TwoWay;
            StrTestDotIDBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.speedNo.SetBinding(TextBox.TextProperty, StrTestDotIDBinging);

            Binding SingleThikneessBinging = new Binding("I32TestAreaThick");
            SingleThikneessBinging.Source = App.GExportIETWordManage.CSingleTestMessage;
            SingleThikneessBinging.Mode = BindingMode.TwoWay;
            SingleThikneessBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // With the PropertyChanged trigger, every keystroke in TestAreaThick is passed through
            // the converter's back-conversion at once. Partial input such as an empty box or a
            // lone minus sign reaches the converter before the user finishes typing.
            SingleThikneessBinging.Converter = int32ToStringConverter;
            this.TestAreaThick.SetBinding(TextBox.TextProperty, SingleThikneessBinging);

            Binding SingleSectionValueBinging = new Binding("FSectionFactor");
            SingleSectionValueBinging.Source = App.GExportIETWordManage.CSingleTestMessage;
            SingleSectionValueBinging.Mode = BindingMode.TwoWay;
            // The LostFocus trigger writes SectionValue to FSectionFactor only when the box loses
            // focus. Intermediate text such as "0." is not converted mid-edit, but the source
            // keeps its old value while the box still has focus, so code reading FSectionFactor at
            // that moment sees the previous number.
            SingleSectionValueBinging.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            SingleSectionValueBinging.Converter = floatToStringConverter;
            this.SectionValue.SetBinding(TextBox.TextProperty, SingleSectionValueBinging);

            Binding I32ConcreteStrengthBinging = new Binding("I32ConcreteStrength");
            I32ConcreteStrengthBinging.Source = App.GExportIETWordManage.CSingleTestMessage;
            I32ConcreteStrengthBinging.Mode = BindingMode.TwoWay;
            I32ConcreteStrengthBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Grade's selected position is stored in I32ConcreteStrength as an index, so the
            // meaning of the stored integer depends on the order of the items in the ComboBox.
            this.Grade.SetBinding(ComboBox.SelectedIndexProperty, I32ConcreteStrengthBinging);

            Binding FPoissonRatioBinging = new Binding("FPoissonRatio");
            FPoissonRatioBinging.Source = App.GExportIETWordManage.CSingleTestMessage;
            FPoissonRatioBinging.Mode = BindingMode.TwoWay;
            FPoissonRatioBinging.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            FPoissonRatioBinging.Converter = floatToStringConverter;
            // PoissonRatio and Frequency below use the same float converter and LostFocus timing
            // as SectionValue, so their source values also update only when focus leaves each box.
            this.PoissonRatio.SetBinding(TextBox.TextProperty, FPoissonRatioBinging);

            Binding FAnalyseFrequencyBinging = new Binding("FAnalyseFrequency");
            FAnalyseFrequencyBinging.Source = App.GExportIETWordManage.CSingleTestMessage;
            FAnalyseFrequencyBinging.Mode = BindingMode.TwoWay;
            FAnalyseFrequencyBinging.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            FAnalyseFrequencyBinging.Converter = floatToStringConverter;
            this.Frequency.SetBinding(TextBox.TextProperty, FAnalyseFrequencyBinging);

            Binding I32SurSpeedBinging = new Binding("I32SurSpeed");
            I32SurSpeedBinging.Source = App.GExportIETWordManage.CSingleTestMessage;
            I32SurSpeedBinging.Mode = BindingMode.TwoWay;
            I32SurSpeedBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            I32SurSpeedBinging.Converter = int32ToStringConverter;
            // Speed is an integer field and updates on each keystroke, unlike the float fields in
            // this panel, which wait for focus loss.
            this.Speed.SetBinding(TextBox.TextProperty, I32SurSpeedBinging);

            Binding StrMeMoBinging = new Binding("StrMeMo");
            StrMeMoBinging.Source = App.GExportIETWordManage.CSingleTestMessage;
            StrMeMoBinging.Mode = BindingMode.TwoWay;
            StrMeMoBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // StrMeMo is bound without a converter, so the note text is written to the source
            // unchanged on every edit.
            this.note.SetBinding(TextBox.TextProperty, StrMeMoBinging);
        }


        /// <summary>
        /// Mirrors the single-test bindings against CDoubleTestMessage. It adds I32DeltaL, FT1 and
        /// FT2 and has no thickness or frequency fields.
        /// </summary>
        private void InitDoubleTestBinding()
        {
            Binding StrStructIDBinging = new Binding("StrStructID");
            StrStructIDBinging.Source = App.GExportIETWordManage.CDoubleTestMessage;
            StrStructIDBinging.Mode = BindingMode.TwoWay;
            StrStructIDBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.DstructureNo.SetBinding(TextBox.TextProperty, StrStructIDBinging);

            Binding StrTestAreaIDBinging = new Binding("StrTestAreaID");
            StrTestAreaIDBinging.Source = App.GExportIETWordManage.CDoubleTestMessage;
            StrTestAreaIDBinging.Mode = BindingMode.TwoWay;
            StrTestAreaIDBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.DcheckRangeNo.SetBinding(TextBox.TextProperty, StrTestAreaIDBinging);

            Binding StrTestDotIDBinging = new Binding("StrTestDotID");
            StrTestDotIDBinging.Source = App.GExportIETWordManage.CDoubleTestMessage;
            StrTestDotIDBinging.Mode = BindingMode.TwoWay;
            StrTestDotIDBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.DSpeedNo.SetBinding(TextBox.TextProperty, StrTestDotIDBinging);

            Binding I32DeltaLBinging = new Binding("I32DeltaL");
            I32DeltaLBinging.Source = App.GExportIETWordManage.CDoubleTestMessage;
            I32DeltaLBinging.Mode = BindingMode.TwoWay;
            I32DeltaLBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.DDistance.SetBinding(TextBox.TextProperty,I32DeltaLBinging);

            Binding DoubleT1VBinging = new Binding("FT1");
            DoubleT1VBinging.Source = App.GExportIETWordManage.CDoubleTestMessage;
            DoubleT1VBinging.Mode = BindingMode.TwoWay;
            // Like the other float fields, DT1 and DT2 write back only on focus loss, so a value
            // typed just before an export is committed only once the box has lost focus.
            DoubleT1VBinging.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            DoubleT1VBinging.Converter = floatToStringConverter;
            this.DT1.SetBinding(TextBox.TextProperty, DoubleT1VBinging);

            Binding DoubleT2VBinging = new Binding("FT2");
            DoubleT2VBinging.Source = App.GExportIETWordManage.CDoubleTestMessage;
            DoubleT2VBinging.Mode = BindingMode.TwoWay;
            DoubleT2VBinging.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            DoubleT2VBinging.Converter = floatToStringConverter;
            this.DT2.SetBinding(TextBox.TextProperty, DoubleT2VBinging);

            Binding SectionValueBinging = new Binding("FSectionFactor");
            SectionValueBinging.Source = App.GExportIETWordManage.CDoubleTestMessage;
            SectionValueBinging.Mode = BindingMode.TwoWay;
            SectionValueBinging.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            SectionValueBinging.Converter = floatToStringConverter;
            this.DSectionValue.SetBinding(TextBox.TextProperty, SectionValueBinging);

            Binding I32ConcreteStrengthBinging = new Binding("I32ConcreteStrength");
            I32ConcreteStrengthBinging.Source = App.GExportIETWordManage.CDoubleTestMessage;
            I32ConcreteStrengthBinging.Mode = BindingMode.TwoWay;
            I32ConcreteStrengthBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // DGrade stores an index into its own item list in
            // CDoubleTestMessage.I32ConcreteStrength, independent of the single-test Grade value.
            this.DGrade.SetBinding(ComboBox.SelectedIndexProperty, I32ConcreteStrengthBinging);

            Binding FPoissonRatioBinging = new Binding("FPoissonRatio");
            FPoissonRatioBinging.Source = App.GExportIETWordManage.CDoubleTestMessage;
            FPoissonRatioBinging.Mode = BindingMode.TwoWay;
            FPoissonRatioBinging.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            FPoissonRatioBinging.Converter = floatToStringConverter;
            this.DPoissonRatio.SetBinding(TextBox.TextProperty, FPoissonRatioBinging);

            Binding I32SurSpeedBinging = new Binding("I32SurSpeed");
            I32SurSpeedBinging.Source = App.GExportIETWordManage.CDoubleTestMessage;
            I32SurSpeedBinging.Mode = BindingMode.TwoWay;
            I32SurSpeedBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            I32SurSpeedBinging.Converter = int32ToStringConverter;
            this.DSpeed.SetBinding(TextBox.TextProperty, I32SurSpeedBinging);

            Binding StrMeMoBinging = new Binding("StrMeMo");
            StrMeMoBinging.Source = App.GExportIETWordManage.CDoubleTestMessage;
            StrMeMoBinging.Mode = BindingMode.TwoWay;
            StrMeMoBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.Dnote.SetBinding(TextBox.TextProperty, StrMeMoBinging);
        }


        /// <summary>
        /// Binds the crack panel's controls to CCrackTestMessage. The three lengths I32L1 to I32L3,
        /// I32D and I32SurSpeed are integers updated per keystroke, and FT1 and FT2 are floats
        /// updated on focus loss.
        /// </summary>
        private void InitCrackTestBinding()
        {
            Binding StrStructIDBinging = new Binding("StrStructID");
            StrStructIDBinging.Source = App.GExportIETWordManage.CCrackTestMessage;
            StrStructIDBinging.Mode = BindingMode.TwoWay;
            StrStructIDBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CstructureNo.SetBinding(TextBox.TextProperty, StrStructIDBinging);

            Binding StrTestAreaIDBinging = new Binding("StrTestAreaID");
            StrTestAreaIDBinging.Source = App.GExportIETWordManage.CCrackTestMessage;
            StrTestAreaIDBinging.Mode = BindingMode.TwoWay;
            StrTestAreaIDBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.CcheckRangeNo.SetBinding(TextBox.TextProperty, StrTestAreaIDBinging);

            // The path here is StrCrackID, not StrTestDotID as in the other two panels, so crackNo
            // edits StrCrackID on the crack record.
            Binding StrTestDotIDBinging = new Binding("StrCrackID");
            StrTestDotIDBinging.Source = App.GExportIETWordManage.CCrackTestMessage;
            StrTestDotIDBinging.Mode = BindingMode.TwoWay;
            StrTestDotIDBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.crackNo.SetBinding(TextBox.TextProperty,StrTestDotIDBinging);

            Binding CrackI32SurSpeedBinging = new Binding("I32SurSpeed");
            CrackI32SurSpeedBinging.Source = App.GExportIETWordManage.CCrackTestMessage;
            CrackI32SurSpeedBinging.Mode = BindingMode.TwoWay;
            CrackI32SurSpeedBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            CrackI32SurSpeedBinging.Converter = int32ToStringConverter;
            this.Cspeed.SetBinding(TextBox.TextProperty, CrackI32SurSpeedBinging);

            Binding I32L1VBinging = new Binding("I32L1");
            I32L1VBinging.Source = App.GExportIETWordManage.CCrackTestMessage;
            I32L1VBinging.Mode = BindingMode.TwoWay;
            I32L1VBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            I32L1VBinging.Converter = int32ToStringConverter;
            // CL1, CL2 and CL3 each go through the shared Int32 converter on every text change, so
            // each one writes its own I32L property independently.
            this.CL1.SetBinding(TextBox.TextProperty, I32L1VBinging);

            Binding I32L2VBinging = new Binding("I32L2");
            I32L2VBinging.Source = App.GExportIETWordManage.CCrackTestMessage;
            I32L2VBinging.Mode = BindingMode.TwoWay;
            I32L2VBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            I32L2VBinging.Converter = int32ToStringConverter ;
            this.CL2.SetBinding(TextBox.TextProperty, I32L2VBinging);

            Binding I32L3VBinging = new Binding("I32L3");
            I32L3VBinging.Source = App.GExportIETWordManage.CCrackTestMessage;
            I32L3VBinging.Mode = BindingMode.TwoWay;
            I32L3VBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            I32L3VBinging.Converter = int32ToStringConverter;
            this.CL3.SetBinding(TextBox.TextProperty, I32L3VBinging);

            Binding CrackT1VBinging = new Binding("FT1");
            CrackT1VBinging.Source = App.GExportIETWordManage.CCrackTestMessage;
            CrackT1VBinging.Mode = BindingMode.TwoWay;
            CrackT1VBinging.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            CrackT1VBinging.Converter = floatToStringConverter;
            this.CT1.SetBinding(TextBox.TextProperty, CrackT1VBinging);

            Binding CrackT2VBinging = new Binding("FT2");
            CrackT2VBinging.Source = App.GExportIETWordManage.CCrackTestMessage;
            CrackT2VBinging.Mode = BindingMode.TwoWay;
            CrackT2VBinging.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            CrackT2VBinging.Converter = floatToStringConverter;
            this.CT2.SetBinding(TextBox.TextProperty, CrackT2VBinging);

            Binding I32DVBinging = new Binding("I32D");
            I32DVBinging.Source = App.GExportIETWordManage.CCrackTestMessage;
            I32DVBinging.Mode = BindingMode.TwoWay;
            I32DVBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            I32DVBinging.Converter = int32ToStringConverter;
            // CD follows the same integer pattern as the lengths above and writes to I32D.
            this.CD.SetBinding(TextBox.TextProperty, I32DVBinging);

            Binding CrackStrMeMoBinging = new Binding("StrMeMo");
            CrackStrMeMoBinging.Source = App.GExportIETWordManage.CCrackTestMessage;
            CrackStrMeMoBinging.Mode = BindingMode.TwoWay;
            CrackStrMeMoBinging.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.Cnote.SetBinding(TextBox.TextProperty, CrackStrMeMoBinging);
        }


        /// <summary>
        /// Chooses which model panel and which test-message panel are visible from the InfoType of
        /// the currently selected LData entry. If there is no valid entry, or the type is none of
        /// the three handled ones, nothing is changed and the panels keep their previous
        /// visibility.
        /// </summary>
        public void UpdateModel()
        {
            // The index is read once, so the whole method works from a single snapshot of the
            // selection.
            int index = App.GExportIETWordManage.CurrentSelectIndex;
            // The index must be within the list's range. For example, with three entries an index
            // of 3 or -1 fails this check and the method returns without touching any panel.
            if (App.GExportIETWordManage.LData.Count > 0 && 
                index >= 0 && index < App.GExportIETWordManage.LData.Count)
            {
                IETDataManage IETdata = App.GExportIETWordManage.LData[index];
                // Each branch makes exactly one Model panel and one TestMessage panel visible and
                // collapses the other two of each kind. This keeps the shown inputs matched to the
                // selected record's type.
                if (IETdata.EInfoType == InfoType.Crack)
                {
                    // Collapsed removes the panels from layout entirely, unlike Hidden, which
                    // would still reserve their space.
                    this.SingleModel.Visibility = Visibility.Collapsed;
                    this.DoubleModel.Visibility = Visibility.Collapsed;
                    this.CrackModel.Visibility = Visibility.Visible;

                    this.SingleTestMessage.Visibility = Visibility.Collapsed;
                    this.DoubleTestMessage.Visibility = Visibility.Collapsed;
                    this.CrackTestMessage.Visibility = Visibility.Visible;
                }
                else if (IETdata.EInfoType == InfoType.Double)
                {
                    this.SingleModel.Visibility = Visibility.Collapsed;
                    this.DoubleModel.Visibility = Visibility.Visible;
                    this.CrackModel.Visibility = Visibility.Collapsed;

                    this.SingleTestMessage.Visibility = Visibility.Collapsed;
                    this.DoubleTestMessage.Visibility = Visibility.Visible;
                    this.CrackTestMessage.Visibility = Visibility.Collapsed;
                }
                else if (IETdata.EInfoType == InfoType.Single)
                {
                    this.SingleModel.Visibility = Visibility.Visible;
                    this.DoubleModel.Visibility = Visibility.Collapsed;
                    this.CrackModel.Visibility = Visibility.Collapsed;

                    this.SingleTestMessage.Visibility = Visibility.Visible;
                    this.DoubleTestMessage.Visibility = Visibility.Collapsed;
                    this.CrackTestMessage.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Brings the panel visibility in line with the current selection by calling UpdateModel
        /// when this handler runs.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.UpdateModel();
        }
    }
}
