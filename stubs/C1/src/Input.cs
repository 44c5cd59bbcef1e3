// Stand-in for the C1.Win.C1Input controls (label, button, text box, picture box, date edit and
// their format and parse settings), written from the callers in this tree only. Each is the plain
// WinForms control of the same kind with the extra properties the callers set. Drawing stays plain.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    public enum VisualStyle
    {
        Custom,
        System,
        Office2007Blue,
        Office2007Silver,
        Office2007Black,
        Office2010Blue,
        Office2010Silver,
        Office2010Black
    }

    public enum FormatTypeEnum
    {
        DefaultFormat,
        CustomFormat,
        ShortDate,
        LongDate,
        GeneralDate
    }

    [Flags]
    public enum FormatInfoInheritFlags
    {
        None = 0,
        FormatType = 1,
        CustomFormat = 2,
        NullText = 4,
        EmptyAsNull = 8,
        TrimStart = 16,
        TrimEnd = 32,
        All = 63
    }

    [Flags]
    public enum ParseInfoInheritFlags
    {
        None = 0,
        FormatType = 1,
        CustomFormat = 2,
        NullText = 4,
        EmptyAsNull = 8,
        TrimStart = 16,
        TrimEnd = 32,
        CaseSensitive = 64,
        ErrorMessage = 128,
        All = 255
    }

    /// <summary>How a value is shown; a custom format is handed to the owning control.</summary>
    public class FormatInfo
    {
        private readonly Action changed;
        private string customFormat = string.Empty;
        private FormatTypeEnum formatType;

        internal FormatInfo(Action changed)
        {
            this.changed = changed;
        }

        public string CustomFormat
        {
            get { return customFormat; }
            set { customFormat = value ?? string.Empty; changed?.Invoke(); }
        }

        public FormatTypeEnum FormatType
        {
            get { return formatType; }
            set { formatType = value; changed?.Invoke(); }
        }

        public FormatInfoInheritFlags Inherit { get; set; }
        public string NullText { get; set; } = string.Empty;
    }

    public class ParseInfo
    {
        public string CustomFormat { get; set; } = string.Empty;
        public FormatTypeEnum FormatType { get; set; }
        public ParseInfoInheritFlags Inherit { get; set; }
    }

    public class ErrorInfo
    {
        public string ErrorMessage { get; set; } = string.Empty;
    }

    public class CalendarSettings
    {
        public Font Font { get; set; }
        public bool ShowClearButton { get; set; }
        public bool ShowToday { get; set; } = true;
        public bool ShowTodayButton { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBaseStyle { get; set; }
    }

    public class C1Label : Label, ISupportInitialize
    {
        private object value;

        /// <summary>When true the label shows Text; otherwise it shows Value.</summary>
        public bool TextDetached { get; set; }
        public VisualStyle VisualStyleBaseStyle { get; set; }
        public Color BorderColor { get; set; }

        public object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                if (!TextDetached) Text = Convert.ToString(value);
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class C1Button : Button
    {
        public VisualStyle VisualStyleBaseStyle { get; set; }
        public VisualStyle VisualStyle { get; set; }
    }

    public class C1TextBox : TextBox, ISupportInitialize
    {
        public bool TextDetached { get; set; }
        public VisualStyle VisualStyleBaseStyle { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public Color BorderColor { get; set; }

        public object Value
        {
            get { return Text; }
            // In this stub Value is always the Text string. The C1 text box converts its value to
            // its DataType, so a caller that expects a number or a date gets a string here.
            set { Text = Convert.ToString(value); }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class C1PictureBox : PictureBox, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A date picker whose Value is an object holding a DateTime.</summary>
    public class C1DateEdit : DateTimePicker, ISupportInitialize
    {
        public C1DateEdit()
        {
            DisplayFormat = new FormatInfo(ApplyFormat);
            // EditFormat gets no change action, so in this stub it never affects the control. C1
            // applies it while the value is being edited.
            EditFormat = new FormatInfo(null);
        }

        public FormatInfo DisplayFormat { get; }
        public FormatInfo EditFormat { get; }
        public ParseInfo ParseInfo { get; } = new ParseInfo();
        public ErrorInfo ErrorInfo { get; } = new ErrorInfo();
        public CalendarSettings Calendar { get; } = new CalendarSettings();
        public FormatTypeEnum FormatType { get; set; }
        public AutoCompleteStringCollection AutoCompleteCustomSource { get; } = new AutoCompleteStringCollection();
        public AutoCompleteMode AutoCompleteMode { get; set; }
        public AutoCompleteSource AutoCompleteSource { get; set; }
        public BorderStyle BorderStyle { get; set; }
        public VisualStyle VisualStyleBaseStyle { get; set; }
        public VisualStyle VisualStyle { get; set; }

        public new object Value
        {
            get { return base.Value; }
            set
            {
                // In this stub null, DBNull and strings that fail to parse are ignored, and the
                // old date stays. The getter always returns a DateTime. The C1 date edit can also
                // hold DBNull as an empty value.
                if (value is DateTime) base.Value = (DateTime)value;
                else if (value is string && DateTime.TryParse((string)value, out DateTime parsed)) base.Value = parsed;
            }
        }

        private void ApplyFormat()
        {
            if (DisplayFormat.FormatType == FormatTypeEnum.CustomFormat && DisplayFormat.CustomFormat.Length > 0)
            {
                Format = DateTimePickerFormat.Custom;
                CustomFormat = DisplayFormat.CustomFormat;
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
