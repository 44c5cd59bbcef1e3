/*
 * Builds and caches one input-panel theme per VisualStyle. GetTheme creates an instance on first
 * request. The constructor pulls state images from a ThemeRenderer, fills the brush table, then
 * builds TextStyle objects into eight enum-indexed category arrays. Where a style has state
 * variants, the disabled one sits in BottomStyle, the hot one in TopStyle and the pressed one in
 * LeftStyle, and RightStyle holds pressed-hot images for menu toggle cells. Each style is then
 * named prefix plus enum member and added to the base Theme collection. WriteCustomContent and
 * ReadCustomContent save and restore images by fixed XML names, and ReadCustomContent rebinds the
 * arrays by those same prefixed names.
 */
using System;
using System.Drawing; 
using System.Drawing.Text;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml;
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
    [DefaultMember("Item")]
    internal class VisualStyleTheme : Theme
    {
        /// <summary>
        /// Cache of built themes, indexed by the integer value of VisualStyle. Slots start null and
        /// GetTheme fills a slot the first time its style is asked for. Later GetTheme calls reuse
        /// that instance, so its images and brushes are computed once for the life of the cache
        /// entry.
        /// </summary>
        private static VisualStyleTheme[] themes;

        internal static readonly Color GrayBorderColor = Color.FromArgb(139, 139, 139);
        internal static readonly Color ErrorColor = Color.Red;
        /// <summary>
        /// Starts as white. InitializeBrushes writes it only in its default branch, and only when
        /// the system window colour is not opaque white. The Office and Windows7 branches leave it
        /// at white.
        /// </summary>
        internal Color windowColor = Color.White;

        /// <summary>
        /// Read by GetVisualStyle, IsCustomStyle and IsOffice2010Family. InitializeBrushes switches
        /// on it to choose the brush palette.
        /// </summary>
        private VisualStyle visualStyle;
        /// <summary>
        /// The same renderer object as the constructor's local themeUxTheme. The constructor reads
        /// most images through the local and reads the two slider tick images through this field.
        /// </summary>
        private ThemeRenderer renderer;
        /// <summary>
        /// Category arrays are sized from Enum.GetNames and indexed by casting the enum to int.
        /// This assumes each enum's values run from 0 to count minus 1. A larger or negative value
        /// makes the Get and Set accessors throw IndexOutOfRangeException.
        /// </summary>
        private TextStyle[] coreStyles;
        private TextStyle[] comboBoxStyles;
        private TextStyle[] groupStyles;
        private TextStyle[] menuStyles;
        private TextStyle[] navigatorStyles;
        private TextStyle[] scrollBarStyles;
        private TextStyle[] calendarStyles;
        private TextStyle[] trackBarStyles;
        /// <summary>
        /// Brush table indexed by InputThemeBrush. Several entries share one Brush object; for
        /// example, ComboBoxOption is set to the very brush stored for DefaultInner. Some entries
        /// hold the shared library instance System.Drawing.Brushes.White.
        /// </summary>
        private Brush[] themeBrushes;
        /// <summary>
        /// Thirteen slots for check boxes and nine for radio buttons. The constructor leaves slot 0
        /// of both arrays empty, and GetCheckBoxImage and GetRadioButtonImage read them by casting
        /// the state enum to int.
        /// </summary>
        private Image[] checkBoxImages;
        private Image[] radioButtonImages;
        /// <summary>
        /// Loose images filled once in the constructor and returned as they stand by the Get
        /// accessors further down. WriteCustomContent saves them and ReadCustomContent may replace
        /// them.
        /// </summary>
        private Image menuPopupBackground, comboBoxPopupBackground, splitButtonLightHot;
        private Image hScrollButtonNormal, hScrollButtonHot, hScrollThumbNormal, hScrollThumbHot, hThumbGripperNormal;
        private Image vScrollButtonNormal, vScrollButtonHot, vScrollThumbNormal, vScrollThumbHot, vThumbGripperNormal;
        private Image comboBoxItemHot, comboBoxDropDown, comboBoxDropDownDisabled, comboBoxDropDownEditorHot, comboBoxDropDownHot, comboBoxDropDownPressed;
        private Image comboBoxTextArea, comboBoxTextAreaDisabled, comboBoxTextAreaHot;
        private Image textBoxArea, textBoxAreaDisabled, textBoxAreaHot;
        private Image spinUpHot, spinUpLightHot, spinUpPressed, spinDownHot, spinDownLightHot, spinDownPressed;
        private Image groupCollapsedImage, groupExpandedImage;
        private Image sliderHorizontalTick, sliderVerticalTick;

        /// <summary>
        /// Sizes the cache to the number of VisualStyle names. A VisualStyle cast from an integer
        /// at or above that count, or below zero, makes GetTheme throw IndexOutOfRangeException.
        /// </summary>
        static VisualStyleTheme()
        {
            // create VisualStyle selector array:
            string[] names = Enum.GetNames( typeof( VisualStyle ) );
            themes = new VisualStyleTheme[names.Length];
        }

        /// <summary>
        /// Lazily builds and caches the theme for vs. Example: the first call for a style finds a
        /// null slot, runs the whole constructor and stores the result. The next call for the same
        /// style returns that stored object without touching the renderer again. Calling the public
        /// constructor directly instead builds a separate instance that the cache never sees.
        /// </summary>
        public static VisualStyleTheme GetTheme( VisualStyle vs )
        {
            int index = (int) vs;
            VisualStyleTheme visualStyleTheme = themes[ index ];

            if ( visualStyleTheme == null )
            {
                visualStyleTheme = new VisualStyleTheme( vs );
                themes[ index ] = visualStyleTheme;
            }

            return visualStyleTheme;
        }

        /// <summary>
        /// Passes the style's enum name to the base Theme, then works in a fixed order. It gets the
        /// renderer, allocates empty category arrays, fills the brushes, then loads loose images.
        /// It builds the styles category by category and finally names every style and adds it to
        /// the base collection. The naming loops come last because they read every array slot.
        /// </summary>
        public VisualStyleTheme( VisualStyle vs )
            : base( vs.ToString() )
        {
            this.visualStyle = vs;

            // The renderer is picked per visual style, and each later image call asks it for one
            // state of one control part.
            ThemeRenderer themeUxTheme = ThemeRenderer.GetRenderer( vs );
            this.renderer = themeUxTheme;

            // create Core styles:
            string[] coreNames = Enum.GetNames( typeof( CoreStyles ) );
            // Each array starts as all nulls, and every slot has to be filled by a Set...Style
            // call further down before the naming loops run. The coreNames array and its siblings
            // are kept in locals because those loops reuse them to build the style keys.
            this.coreStyles = new TextStyle[coreNames.Length];

            // create ComboBox styles:
            string[] comboBoxNames = Enum.GetNames( typeof( ComboBoxStyles ) );
            this.comboBoxStyles = new TextStyle[comboBoxNames.Length];

            // create Group styles:
            string[] groupNames = Enum.GetNames( typeof( GroupStyles ) );
            this.groupStyles = new TextStyle[groupNames.Length];

            // create Menu styles:
            string[] menuNames = Enum.GetNames( typeof( MenuStyles ) );
            this.menuStyles = new TextStyle[menuNames.Length];

            // create Navigator styles:
            string[] navigatorNames = Enum.GetNames( typeof( NavigatorStyles ) );
            this.navigatorStyles = new TextStyle[navigatorNames.Length];

            // create ScrollBar styles:
            string[] scrollBarNames = Enum.GetNames( typeof( ScrollBarStyles ) );
            this.scrollBarStyles = new TextStyle[scrollBarNames.Length];

            // create Calendar styles:
            string[] calendarNames = Enum.GetNames( typeof( CalendarStyles ) );
            this.calendarStyles = new TextStyle[calendarNames.Length];

            // create TrackBar styles:
            string[] trackBarNames = Enum.GetNames( typeof( TrackBarStyles ) );
            this.trackBarStyles = new TextStyle[trackBarNames.Length];

            // Has to run here, after the arrays exist and before the first GetThemeBrush call
            // below. Until it runs, themeBrushes is unallocated, so reading a brush earlier would
            // fail.
            InitializeBrushes();

            // initialize images:
            this.checkBoxImages = new Image[13];
            // Renderer indices are shifted by one: slot 1 takes image 0 and slot 12 takes image
            // 11. This matches the UncheckedNormal through MixedDisabled order that
            // WriteCustomContent and ReadCustomContent use for slots 1 to 12. Slot 0 is never
            // assigned.
            this.checkBoxImages[1] = themeUxTheme.GetCheckBoxImage( 0 );
            this.checkBoxImages[2] = themeUxTheme.GetCheckBoxImage( 1 );
            this.checkBoxImages[3] = themeUxTheme.GetCheckBoxImage( 2 );
            this.checkBoxImages[4] = themeUxTheme.GetCheckBoxImage( 3 );
            this.checkBoxImages[5] = themeUxTheme.GetCheckBoxImage( 4 );
            this.checkBoxImages[6] = themeUxTheme.GetCheckBoxImage( 5 );
            this.checkBoxImages[7] = themeUxTheme.GetCheckBoxImage( 6 );
            this.checkBoxImages[8] = themeUxTheme.GetCheckBoxImage( 7 );
            this.checkBoxImages[9] = themeUxTheme.GetCheckBoxImage( 8 );
            this.checkBoxImages[10] = themeUxTheme.GetCheckBoxImage( 9 );
            this.checkBoxImages[11] = themeUxTheme.GetCheckBoxImage( 10 );
            this.checkBoxImages[12] = themeUxTheme.GetCheckBoxImage( 11 );
            
            this.radioButtonImages = new Image[9];
            // Same shift as the check boxes: slots 1 to 8 hold renderer images 0 to 7 and slot 0
            // stays null. The XML methods use slots 1 to 8 in the same Unchecked then Checked
            // order.
            this.radioButtonImages[1] = themeUxTheme.GetRadioButtonImage( 0 );
            this.radioButtonImages[2] = themeUxTheme.GetRadioButtonImage( 1 );
            this.radioButtonImages[3] = themeUxTheme.GetRadioButtonImage( 2 );
            this.radioButtonImages[4] = themeUxTheme.GetRadioButtonImage( 3 );
            this.radioButtonImages[5] = themeUxTheme.GetRadioButtonImage( 4 );
            this.radioButtonImages[6] = themeUxTheme.GetRadioButtonImage( 5 );
            this.radioButtonImages[7] = themeUxTheme.GetRadioButtonImage( 6 );
            this.radioButtonImages[8] = themeUxTheme.GetRadioButtonImage( 7 );
            
            // These fields are filled here and not attached to any TextStyle in this block. They
            // are reached through their own accessors and through the MiscImages XML group.
            menuPopupBackground = themeUxTheme.GetMenuPopupBackground();
            comboBoxPopupBackground = themeUxTheme.GetComboBoxPopupBackground();
            splitButtonLightHot = themeUxTheme.GetSplitButtonImage( SplitButtonState.LightHot );
            hScrollButtonNormal = themeUxTheme.GetHScrollButtonImage( ScrollBarButtonState.Normal );
            // The hot scroll button and thumb fields use the ScrollBarHot states. The
            // HScrollButton, VScrollButton, HScrollThumb and VScrollThumb styles built later take
            // the plain Hot state for their TopStyle. So the field and the style hot image come
            // from different renderer states.
            hScrollButtonHot = themeUxTheme.GetHScrollButtonImage( ScrollBarButtonState.ScrollBarHot );
            hScrollThumbNormal = themeUxTheme.GetHScrollThumbImage( ScrollBarThumbState.Normal );
            hScrollThumbHot = themeUxTheme.GetHScrollThumbImage( ScrollBarThumbState.ScrollBarHot );
            // The gripper images are kept only in their Normal state; no hot or pressed gripper
            // image is fetched anywhere in this constructor.
            hThumbGripperNormal = themeUxTheme.GetHGripperImage( ScrollBarGripperState.Normal );
            vScrollButtonNormal = themeUxTheme.GetVScrollButtonImage( ScrollBarButtonState.Normal );
            vScrollButtonHot = themeUxTheme.GetVScrollButtonImage( ScrollBarButtonState.ScrollBarHot );
            vScrollThumbNormal = themeUxTheme.GetVScrollThumbImage( ScrollBarThumbState.Normal );
            vScrollThumbHot = themeUxTheme.GetVScrollThumbImage( ScrollBarThumbState.ScrollBarHot );
            vThumbGripperNormal = themeUxTheme.GetVGripperImage( ScrollBarGripperState.Normal );
            comboBoxItemHot = themeUxTheme.GetComboBoxItemHotImage();
            // All five drop-down button states are fetched into fields. The ComboBox DropDownArrow
            // style built later uses DropDownArrowState images instead of these.
            comboBoxDropDown = themeUxTheme.GetComboBoxDropDownImage( ComboBoxDropDownState.Normal );
            comboBoxDropDownDisabled = themeUxTheme.GetComboBoxDropDownImage( ComboBoxDropDownState.Disabled );
            comboBoxDropDownEditorHot = themeUxTheme.GetComboBoxDropDownImage( ComboBoxDropDownState.EditorHot );
            comboBoxDropDownHot = themeUxTheme.GetComboBoxDropDownImage( ComboBoxDropDownState.Hot );
            comboBoxDropDownPressed = themeUxTheme.GetComboBoxDropDownImage( ComboBoxDropDownState.Pressed );

            // The combo box text area fields map Active to the Hot field, as the text box fields
            // below do. The ComboBox TextArea style sets a stretch layout but takes none of these
            // images.
            comboBoxTextArea = themeUxTheme.GetComboBoxTextAreaImage( TextAreaState.Normal );
            comboBoxTextAreaDisabled = themeUxTheme.GetComboBoxTextAreaImage( TextAreaState.Disabled );
            comboBoxTextAreaHot = themeUxTheme.GetComboBoxTextAreaImage( TextAreaState.Active );
            textBoxArea = themeUxTheme.GetTextBoxAreaImage( TextAreaState.Normal );
            textBoxAreaDisabled = themeUxTheme.GetTextBoxAreaImage( TextAreaState.Disabled );
            textBoxAreaHot = themeUxTheme.GetTextBoxAreaImage( TextAreaState.Active );
            // The LightHot fields are filled from the EditorHot spin states. The accessors and the
            // XML names keep the LightHot wording, so search for both when tracing these images.
            spinUpHot = themeUxTheme.GetSpinButtonImage( SpinUpDownButtonState.UpHot );
            spinUpLightHot = themeUxTheme.GetSpinButtonImage( SpinUpDownButtonState.UpEditorHot );
            spinUpPressed = themeUxTheme.GetSpinButtonImage( SpinUpDownButtonState.UpPressed );
            spinDownHot = themeUxTheme.GetSpinButtonImage( SpinUpDownButtonState.DownHot );
            spinDownLightHot = themeUxTheme.GetSpinButtonImage( SpinUpDownButtonState.DownEditorHot );
            spinDownPressed = themeUxTheme.GetSpinButtonImage( SpinUpDownButtonState.DownPressed );
            // The Plus state fills the collapsed field and the Minus state fills the expanded
            // field.
            groupCollapsedImage = themeUxTheme.GetGroupCollapsedImage( GroupCollapsedState.Plus );
            groupExpandedImage = themeUxTheme.GetGroupCollapsedImage( GroupCollapsedState.Minus );

            // Fetched through the renderer field rather than the local; both refer to the same
            // renderer object.
            sliderHorizontalTick = this.renderer.GetSliderHorizontalTick();
            sliderVerticalTick = this.renderer.GetSliderVerticalTick();

            // create Core styles:

            TextStyle coreStyle, coreHotStyle, corePressedStyle, coreActiveStyle, coreDisabledStyle;

            // These three brushes are reused by many styles below. coreDisabled becomes the fore
            // brush of nearly every BottomStyle variant, and coreInner becomes the normal fore
            // brush of the text-bearing elements.
            Brush coreInner = GetThemeBrush( InputThemeBrush.DefaultInner );
            Brush coreOuter = GetThemeBrush( InputThemeBrush.DefaultOuter );
            Brush coreDisabled = GetThemeBrush( InputThemeBrush.Disabled );

            // The four toggle-button images serve ButtonInner. They are reused by ComboBox
            // DropDownNotEditable and Menu DropDownElement, and the hot image is also used by Menu
            // ItemInner, so changing one state here changes all of those.
            Image coreStyleImage         = themeUxTheme.GetToggleButtonImage( ToggleButtonState.Normal );
            Image coreStyleDisabledImage = themeUxTheme.GetToggleButtonImage( ToggleButtonState.Disabled );
            Image coreStyleHotImage      = themeUxTheme.GetToggleButtonImage( ToggleButtonState.Hot );
            Image coreStylePressedImage  = themeUxTheme.GetToggleButtonImage( ToggleButtonState.Pressed );

            // Normal and disabled drop-down arrow images serve both the ComboBox and Menu
            // DropDownArrow styles. Only the menu one uses the HotPressed image; the combo box
            // fetches ComboBoxHotPressed instead. The split hot images are shared by SplitButton
            // with ItemSplitButton and by SplitDropDown with ItemSplitDropDown.
            Image coreImageCellImage   = themeUxTheme.GetImageCellImage( ImageCellStyle.Normal );
            Image coreDropDownBgImage  = themeUxTheme.GetDropDownArrowImage( DropDownArrowState.Normal );
            Image coreDropDownDBgImage = themeUxTheme.GetDropDownArrowImage( DropDownArrowState.Disabled );
            Image coreDropDownHBgImage = themeUxTheme.GetDropDownArrowImage( DropDownArrowState.HotPressed );
            Image coreSplitBtnHot      = themeUxTheme.GetSplitButtonImage( SplitButtonState.Hot );
            Image coreSplitDDHot       = themeUxTheme.GetSplitDropDownImage( SplitDropDownState.Hot );

            // Template for text-bearing styles. Every baseStyle.Clone() below starts with the
            // hotkey prefix shown and word wrap off, while styles built from new TextStyle() do
            // not receive these two settings from here. baseStyle itself is never stored in an
            // array or added to the collection.
            TextStyle baseStyle = new TextStyle();
            baseStyle.HotkeyPrefix( HotkeyPrefix.Show );
            baseStyle.WordWrap( false );

            // params: CoreStyles.ButtonImageCell
            coreStyle = new TextStyle();
            // ButtonImageCell is registered as an empty style. It exists so the
            // Core_ButtonImageCell key and its array slot are filled.
            SetCoreStyle( CoreStyles.ButtonImageCell, coreStyle );

            // params: CoreStyles.ButtonInner
            coreStyle = baseStyle.Clone();
            // ButtonInner starts from baseStyle so its caption keeps the hotkey prefix. It is
            // registered before its variants are attached, so the later calls act on the object
            // already in the array.
            coreStyle.HorizontalAlign( BorderStyle2.Dashed );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.InnerMargin( new Thickness( 4, 4 ) );
            coreStyle.MinimumSize( new Size( 4, 4 ) );
            SetCoreStyle( CoreStyles.ButtonInner, coreStyle );

            // Hot and pressed variants are cloned before BottomStyle is attached and before any
            // image is set. They start from the shared alignment, margin and minimum size, and
            // each then receives only its own toggle image.
            coreHotStyle = coreStyle.Clone();
            corePressedStyle = coreStyle.Clone();

            // The disabled variant is cloned next. The normal image goes on coreStyle only after
            // this clone is taken, and the clone gets the disabled image and coreDisabled as its
            // fore brush.
            coreStyle.BottomStyle( coreStyle.Clone() );

            coreStyle.Image( coreStyleImage );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );
            coreStyle.BottomStyle().Image( coreStyleDisabledImage );

            coreHotStyle.Image( coreStyleHotImage );
            corePressedStyle.Image( coreStylePressedImage );

            // Hot goes in TopStyle and pressed in LeftStyle; ButtonInner gets no RightStyle.
            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // params: CoreStyles.ButtonTextCell
            coreStyle = new TextStyle();
            // ButtonTextCell sets only a margin, with no alignment. The cell is built from new
            // TextStyle(), so it has no hotkey or word-wrap settings from baseStyle.
            coreStyle.InnerMargin( new Thickness( 0, 0, 0, 1 ) );
            SetCoreStyle( CoreStyles.ButtonTextCell, coreStyle );

            // params: CoreStyles.CheckRadio
            coreStyle = new TextStyle();
            // CheckRadio is the glyph holder with an even margin of 2 and no state variants.
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            coreStyle.InnerMargin( new Thickness( 2, 2, 2, 2 ) );
            SetCoreStyle( CoreStyles.CheckRadio, coreStyle );

            // params: CoreStyles.CheckRadioLeft
            coreStyle = baseStyle.Clone();
            // CheckRadioLeft, CheckRadioRight and CheckRadioTop clone baseStyle, so their label
            // text shows hotkey prefixes, unlike CheckRadio itself. Their margins differ only in
            // which position of the Thickness carries the non-zero value: 4 in the first or third
            // position, or 2 in the second. Their alignment pairs differ in the same way.
            coreStyle.HorizontalAlign( BorderStyle2.Solid );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.InnerMargin( new Thickness( 4, 0, 0, 0 ) );
            SetCoreStyle( CoreStyles.CheckRadioLeft, coreStyle );

            // params: CoreStyles.CheckRadioRight
            coreStyle = baseStyle.Clone();
            coreStyle.HorizontalAlign( BorderStyle2.Dotted );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.InnerMargin( new Thickness( 0, 0, 4, 0 ) );
            SetCoreStyle( CoreStyles.CheckRadioRight, coreStyle );

            // params: CoreStyles.CheckRadioTop
            coreStyle = baseStyle.Clone();
            coreStyle.HorizontalAlign( BorderStyle2.Dashed );
            coreStyle.VerticalAlign( BorderStyle2.Solid );
            coreStyle.InnerMargin( new Thickness( 0, 2, 0, 0 ) );
            SetCoreStyle( CoreStyles.CheckRadioTop, coreStyle );

            // params: CoreStyles.DropDownDateArrow
            coreStyle = new TextStyle();
            SetCoreStyle( CoreStyles.DropDownDateArrow, coreStyle );

            // Only one extra clone is made, and that same object is set as both TopStyle and
            // LeftStyle. The hot and pressed states therefore share the single HotPressed arrow
            // image, and a later change to one would change both.
            coreHotStyle = coreStyle.Clone();
            coreStyle.BottomStyle( coreStyle.Clone() );

            // The disabled image goes on the BottomStyle clone and the normal image on coreStyle.
            // Both calls follow the clone, so the two stay separate.
            coreStyle.BottomStyle().Image( themeUxTheme.GetDatePickerArrowImage( DatePickerDropDownArrowState.Disabled ) );
            coreStyle.Image( themeUxTheme.GetDatePickerArrowImage( DatePickerDropDownArrowState.Normal ) );
            coreHotStyle.Image( themeUxTheme.GetDatePickerArrowImage( DatePickerDropDownArrowState.HotPressed ) );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( coreHotStyle );

            // params: CoreStyles.DropDownDateElement
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Dashed );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.MinimumSize( new Size( 0, 0 ) );
            SetCoreStyle( CoreStyles.DropDownDateElement, coreStyle );

            // The hot, pressed and disabled variants are plain clones with nothing changed
            // afterwards. They exist so the state slots are filled, but nothing in this block
            // makes them differ from the normal style.
            coreHotStyle = coreStyle.Clone();
            corePressedStyle = coreStyle.Clone();
            coreStyle.BottomStyle( coreStyle.Clone() );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // params: CoreStyles.ErrorFrame
            coreStyle = new TextStyle();
            // ErrorFrame takes only a fill pattern and is registered with no state variants.
            coreStyle.FillPattern( Placement.Center );
            SetCoreStyle( CoreStyles.ErrorFrame, coreStyle );

            // params: CoreStyles.ImageElement
            coreStyle = new TextStyle();
            SetCoreStyle( CoreStyles.ImageElement, coreStyle );

            // params: CoreStyles.ImageCell
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Dashed );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            SetCoreStyle( CoreStyles.ImageCell, coreStyle );

            // params: CoreStyles.InnerText
            coreStyle = baseStyle.Clone();
            // InnerText takes coreInner as its normal fore brush. Its disabled variant is cloned
            // after registration and swaps only the fore brush to coreDisabled.
            coreStyle.ForeBrush( coreInner );
            SetCoreStyle( CoreStyles.InnerText, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );
            
            // params: CoreStyles.InnerPanel
            coreStyle = baseStyle.Clone();
            // InnerPanel is a baseStyle clone with a small minimum size and no variants.
            coreStyle.MinimumSize( new Size( 4, 2 ) );
            SetCoreStyle( CoreStyles.InnerPanel, coreStyle );

            // params: CoreStyles.InputImage
            coreStyle = new TextStyle();
            // InputImage has an even margin of 2 and a disabled variant that changes only the fore
            // brush.
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            coreStyle.InnerMargin( new Thickness( 2, 2, 2, 2 ) );
            SetCoreStyle( CoreStyles.InputImage, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            // params: CoreStyles.InputLabel
            coreStyle = baseStyle.Clone();
            // InputLabel is a baseStyle clone, so it keeps the hotkey prefix, and its disabled
            // variant changes only the fore brush.
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            SetCoreStyle( CoreStyles.InputLabel, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            // params: CoreStyles.InputPanel
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            // The padding default is converted to a Thickness for the panel margin. The fill comes
            // from the InputPanel brush, which in the default palette depends on the system window
            // colour read in InitializeBrushes.
            coreStyle.InnerMargin( InputUtil.PaddingToThickness( InputPanelDefaults.DefaultPadding ) );
            coreStyle.FillBrush( this.GetThemeBrush( InputThemeBrush.InputPanel ) );
            SetCoreStyle( CoreStyles.InputPanel, coreStyle );

            // params: CoreStyles.InputSeparator
            coreStyle = new TextStyle();
            // The separator is drawn only from its fill brush; InitializeBrushes gives each
            // palette its own separator colour.
            coreStyle.FillBrush( this.GetThemeBrush( InputThemeBrush.InputSeparator ) );
            SetCoreStyle( CoreStyles.InputSeparator, coreStyle );

            // params: CoreStyles.OuterElement
            coreStyle = new TextStyle();
            // OuterElement, TopAlignedElement and CenterAlignedElement share the same horizontal
            // setting and differ only in their VerticalAlign value.
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            SetCoreStyle( CoreStyles.OuterElement, coreStyle );

            // params: CoreStyles.TopAlignedElement
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Solid );
            SetCoreStyle( CoreStyles.TopAlignedElement, coreStyle );

            // params: CoreStyles.CenterAlignedElement
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            SetCoreStyle( CoreStyles.CenterAlignedElement, coreStyle );

            // params: CoreStyles.OuterText
            coreStyle = baseStyle.Clone();
            // OuterText uses coreOuter rather than coreInner and has no disabled variant. In the
            // Office2007Black and Office2010Black palettes, coreOuter is a separate light brush;
            // elsewhere it is the same object as coreInner.
            coreStyle.ForeBrush( coreOuter );
            SetCoreStyle( CoreStyles.OuterText, coreStyle );

            // params: CoreStyles.ProgressBar
            coreStyle = new TextStyle();
            // The ProgressBar frame and its element each get a disabled variant that changes only
            // the fore brush. The element also carries the renderer's progress bar background
            // image.
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.InnerMargin( new Thickness( 2 ) );
            SetCoreStyle( CoreStyles.ProgressBar, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            // params: CoreStyles.ProgressBarElement
            coreStyle = new TextStyle();
            coreStyle.Image( themeUxTheme.GetProgressBarBackground() );
            coreStyle.InnerMargin( new Thickness( 2 ) );
            SetCoreStyle( CoreStyles.ProgressBarElement, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            // params: CoreStyles.ProgressBarProgress
            coreStyle = new TextStyle();
            // The progress fill is stretched. The disabled clone is taken before the normal image
            // is set, and it then receives the disabled progress image and the disabled fore
            // brush.
            coreStyle.ImageLayout( ImageLayout2.Stretch );
            SetCoreStyle( CoreStyles.ProgressBarProgress, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().Image( themeUxTheme.GetProgressImage( ProgressBarProgressState.Disabled ) );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );
            coreStyle.Image( themeUxTheme.GetProgressImage( ProgressBarProgressState.Normal ) );

            // params: CoreStyles.SpinUpArrow
            coreStyle = new TextStyle();
            SetCoreStyle( CoreStyles.SpinUpArrow, coreStyle );

            // The spin arrows get only hot and disabled variants, with no LeftStyle. No pressed
            // arrow image is set here.
            coreHotStyle = coreStyle.Clone();
            coreStyle.BottomStyle( coreStyle.Clone() );
            // The hot image goes on the TopStyle clone. The normal and disabled images are set
            // after the BottomStyle clone exists, so each lands on its own object.
            coreHotStyle.Image( themeUxTheme.GetSpinArrowImage( SpinUpDownArrowState.UpHot ) );

            coreStyle.Image( themeUxTheme.GetSpinArrowImage( SpinUpDownArrowState.UpNormal ) );
            coreStyle.BottomStyle().Image( themeUxTheme.GetSpinArrowImage( SpinUpDownArrowState.UpDisabled ) );
            coreStyle.TopStyle( coreHotStyle );

            // params: CoreStyles.SpinDownArrow
            coreStyle = new TextStyle();
            SetCoreStyle( CoreStyles.SpinDownArrow, coreStyle );

            coreHotStyle = coreStyle.Clone();
            coreStyle.BottomStyle( coreStyle.Clone() );
            coreHotStyle.Image( themeUxTheme.GetSpinArrowImage( SpinUpDownArrowState.DownHot ) );

            coreStyle.Image( themeUxTheme.GetSpinArrowImage( SpinUpDownArrowState.DownNormal ) );
            coreStyle.BottomStyle().Image( themeUxTheme.GetSpinArrowImage( SpinUpDownArrowState.DownDisabled ) );
            coreStyle.TopStyle( coreHotStyle );

            // params: CoreStyles.SpinUpButton
            coreStyle = new TextStyle();
            // Both spin buttons get hot, pressed and disabled clones, but no images are set on
            // them here. The spin button state images live in the spinUp and spinDown fields
            // instead.
            coreStyle.HorizontalAlign( BorderStyle2.Dashed );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            SetCoreStyle( CoreStyles.SpinUpButton, coreStyle );

            coreHotStyle = coreStyle.Clone();
            corePressedStyle = coreStyle.Clone();
            coreStyle.BottomStyle( coreStyle.Clone() );
 
            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // params: CoreStyles.SpinDownButton
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Dashed );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            SetCoreStyle( CoreStyles.SpinDownButton, coreStyle );

            coreHotStyle = coreStyle.Clone();
            corePressedStyle = coreStyle.Clone();
            coreStyle.BottomStyle( coreStyle.Clone() );
 
            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // Fetched again rather than read from the textBoxArea fields, though the calls and
            // states are identical. These locals feed TextBoxElement and UpDownTextBox.
            Image textAreaImage = themeUxTheme.GetTextBoxAreaImage( TextAreaState.Normal );
            Image textAreaDisabledImage = themeUxTheme.GetTextBoxAreaImage( TextAreaState.Disabled );
            Image textAreaHotImage = themeUxTheme.GetTextBoxAreaImage( TextAreaState.Active );

            // params: CoreStyles.TextBoxElement
            coreStyle = baseStyle.Clone();
            // Text box frame: a stretched background image with a TextArea fill behind it and
            // coreInner for text.
            coreStyle.InnerMargin( new Thickness( 4, 4, 3, 5 ) );
            coreStyle.ImageLayout( ImageLayout2.Stretch );
            coreStyle.Image( textAreaImage );                    // background
            coreStyle.ForeBrush( coreInner );                    // foreground (inner)
            coreStyle.FillBrush( this.GetThemeBrush( InputThemeBrush.TextArea ) );
            SetCoreStyle( CoreStyles.TextBoxElement, coreStyle );

            // The hot variant swaps both the image and the fill to their Active and TextAreaHot
            // versions.
            coreHotStyle = coreStyle.Clone();
            coreHotStyle.Image( textAreaHotImage );
            coreHotStyle.FillBrush( this.GetThemeBrush( InputThemeBrush.TextAreaHot ) );

            // The disabled clone is taken after the hot clone and then gets all three disabled
            // pieces: fore brush, image and fill.
            coreStyle.BottomStyle( coreStyle.Clone() );

            coreStyle.BottomStyle().ForeBrush( coreDisabled );
            coreStyle.BottomStyle().Image( textAreaDisabledImage );
            coreStyle.BottomStyle().FillBrush( this.GetThemeBrush( InputThemeBrush.TextAreaDisabled ) );

            coreStyle.TopStyle( coreHotStyle );

            // params: CoreStyles.UpDownTextBoxElement
            coreStyle = baseStyle.Clone();
            // The inner text area of the up-down box has fill and fore brushes but no image. Its
            // state changes come only from brushes; the image frame belongs to UpDownTextBox
            // further down.
            coreStyle.ForeBrush( coreInner );                    // foreground (inner)
            coreStyle.InnerMargin( new Thickness( 2, 2, 1, 2 ) );
            coreStyle.FillBrush( this.GetThemeBrush( InputThemeBrush.TextArea ) );
            SetCoreStyle( CoreStyles.UpDownTextBoxElement, coreStyle );

            coreHotStyle = coreStyle.Clone();
            coreHotStyle.FillBrush( this.GetThemeBrush( InputThemeBrush.TextAreaHot ) );

            coreStyle.BottomStyle( coreStyle.Clone() );

            coreStyle.BottomStyle().ForeBrush( coreDisabled );
            coreStyle.BottomStyle().FillBrush( this.GetThemeBrush( InputThemeBrush.TextAreaDisabled ) );

            coreStyle.TopStyle( coreHotStyle );

            // params: CoreStyles.UpDownTextBoxElementNoUpDown
            coreStyle = coreStyle.Clone();
            // Starts from a clone of UpDownTextBoxElement, variants included. The InnerMargin is
            // then changed and copied into TopStyle and BottomStyle, so all three states use the
            // same margin. Example: the last margin value goes from 2 to 3 while the others stay
            // 2, 2, 1.
            SetCoreStyle( CoreStyles.UpDownTextBoxElementNoUpDown, coreStyle );
            coreStyle.InnerMargin( new Thickness( 2, 2, 1, 3 ) );
            coreStyle.TopStyle().InnerMargin( coreStyle.InnerMargin() );
            coreStyle.BottomStyle().InnerMargin( coreStyle.InnerMargin() );

            // params: CoreStyles.UpDownTextBox
            coreStyle = baseStyle.Clone();
            // UpDownTextBox is the outer frame around the spin box. It carries the text area
            // images and fills with the same hot and disabled swaps as TextBoxElement, but with an
            // even margin of 2.
            coreStyle.InnerMargin( new Thickness( 2 ) );
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            coreStyle.ImageLayout( ImageLayout2.Stretch );
            coreStyle.Image( textAreaImage );                    // background
            coreStyle.FillBrush( this.GetThemeBrush( InputThemeBrush.TextArea ) );
            SetCoreStyle( CoreStyles.UpDownTextBox, coreStyle );

            coreHotStyle = coreStyle.Clone();
            coreHotStyle.Image( textAreaHotImage );
            coreHotStyle.FillBrush( this.GetThemeBrush( InputThemeBrush.TextAreaHot ) );

            coreStyle.BottomStyle( coreStyle.Clone() );

            coreStyle.BottomStyle().ForeBrush( coreDisabled );
            coreStyle.BottomStyle().Image( textAreaDisabledImage );
            coreStyle.BottomStyle().FillBrush( this.GetThemeBrush( InputThemeBrush.TextAreaDisabled ) );

            coreStyle.TopStyle( coreHotStyle );

            // params: ComboBoxStyles.TextArea
            coreStyle = baseStyle.Clone();
            // The ComboBox TextArea mirrors UpDownTextBoxElement's brush swaps. It sets a stretch
            // layout but no image, even though combo box text area images are kept in their own
            // fields.
            coreStyle.InnerMargin( new Thickness( 4, 4, 2, 5 ) );
            coreStyle.ImageLayout( ImageLayout2.Stretch );
            coreStyle.ForeBrush( coreInner );                    // foreground (inner)
            coreStyle.FillBrush( this.GetThemeBrush( InputThemeBrush.TextArea ) );
            SetComboBoxStyle( ComboBoxStyles.TextArea, coreStyle );

            coreHotStyle = coreStyle.Clone();
            coreHotStyle.FillBrush( this.GetThemeBrush( InputThemeBrush.TextAreaHot ) );

            coreStyle.BottomStyle( coreStyle.Clone() );

            coreStyle.BottomStyle().ForeBrush( coreDisabled );
            coreStyle.BottomStyle().FillBrush( this.GetThemeBrush( InputThemeBrush.TextAreaDisabled ) );

            coreStyle.TopStyle( coreHotStyle );

            // params: ComboBoxStyles.TextCell
            coreStyle = baseStyle.Clone();
            // TextCell is a baseStyle clone with a disabled variant that changes only the fore
            // brush.
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.InnerMargin( new Thickness( 4, 0, 1, 0 ) );
            SetComboBoxStyle( ComboBoxStyles.TextCell, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            // params: ComboBoxStyles.DockPanel
            coreStyle = new TextStyle();
            // The ComboBox DockPanel has the same settings as the Menu DockPanel further down.
            // They are still two separate objects, so changing one leaves the other as it is.
            coreStyle.VerticalAlign( BorderStyle2.Double );
            coreStyle.InnerMargin( new Thickness( 1, 4, 0, 4 ) );
            coreStyle.MinimumSize( new Size( 0, 0 ) );
            SetComboBoxStyle( ComboBoxStyles.DockPanel, coreStyle );

            // params: ComboBoxStyles.DropDownArrow
            coreStyle = new TextStyle();
            // As with DropDownDateArrow, a single hot clone is used for both TopStyle and
            // LeftStyle. This clone gets the ComboBoxHotPressed image rather than the shared
            // HotPressed one.
            SetComboBoxStyle( ComboBoxStyles.DropDownArrow, coreStyle );

            coreHotStyle = coreStyle.Clone();
            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().Image( coreDropDownDBgImage );
            coreStyle.Image( coreDropDownBgImage );
            coreHotStyle.Image( themeUxTheme.GetDropDownArrowImage( DropDownArrowState.ComboBoxHotPressed ) );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( coreHotStyle );

            // params: ComboBoxStyles.DropDownCell
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Solid );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.InnerMargin( new Thickness( 4, 0, 0, 0 ) );
            SetComboBoxStyle( ComboBoxStyles.DropDownCell, coreStyle );

            // params: ComboBoxStyles.DropDownEditable
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            coreStyle.MinimumSize( new Size( 0, 0 ) );
            SetComboBoxStyle( ComboBoxStyles.DropDownEditable, coreStyle );

            // The editable drop-down's hot, pressed and disabled variants are plain clones with no
            // images. The non-editable one below is the variant that draws toggle-button images.
            coreHotStyle = coreStyle.Clone();
            corePressedStyle = coreStyle.Clone();
            coreStyle.BottomStyle( coreStyle.Clone() );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // params: ComboBoxStyles.DropDownNotEditable
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            coreStyle.MinimumSize( new Size( 0, 0 ) );
            SetComboBoxStyle( ComboBoxStyles.DropDownNotEditable, coreStyle );

            // Uses the same toggle-button image set as ButtonInner, applied in a fixed order. The
            // hot and pressed images go on their clones, the disabled image on the BottomStyle
            // clone, and the normal image goes on coreStyle last, after every clone is taken.
            coreHotStyle = coreStyle.Clone();
            coreHotStyle.Image( coreStyleHotImage );
            corePressedStyle = coreStyle.Clone();
            corePressedStyle.Image( coreStylePressedImage );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().Image( coreStyleDisabledImage );
            coreStyle.Image( coreStyleImage );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // params: ComboBoxStyles.OptionElement
            coreStyle = baseStyle.Clone();
            coreStyle.ForeBrush( coreInner );                     // foreground (inner)
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            coreStyle.InnerMargin( new Thickness( 0, 0, 2, 0 ) );
            SetComboBoxStyle( ComboBoxStyles.OptionElement, coreStyle );

            // The hot clone and the disabled clone are both taken while the fore brush is still
            // coreInner. The disabled clone then switches to coreDisabled.
            coreHotStyle = coreStyle.Clone();
            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            // The hot item image is set on one clone, which then serves as both TopStyle and
            // LeftStyle.
            coreHotStyle.Image( themeUxTheme.GetComboBoxItemHotImage() );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( coreHotStyle );
            // Set after the hot clone, so only the normal state takes ComboBoxOption while the hot
            // state keeps coreInner. In the Office and Windows7 palettes these are the same brush.
            // In the default palette with a non-white window, the normal option text uses
            // ControlText and the hot text uses black.
            coreStyle.ForeBrush( GetThemeBrush( InputThemeBrush.ComboBoxOption ) );

            // params: ComboBoxStyles.OptionTextCell
            coreStyle = baseStyle.Clone();
            coreStyle.HorizontalAlign( BorderStyle2.Solid );
            coreStyle.VerticalAlign( BorderStyle2.Solid );
            // OptionTextCell is a baseStyle clone with padding on all four positions and no
            // variants.
            coreStyle.InnerMargin( new Thickness( 5, 3, 4, 4 ) );
            SetComboBoxStyle( ComboBoxStyles.OptionTextCell, coreStyle );

            // params: ComboBoxStyles.OptionText
            coreStyle = new TextStyle();
            // OptionText is built from new TextStyle(), so only word wrap is switched off here and
            // no hotkey setting is applied. Its disabled variant changes only the fore brush.
            coreStyle.WordWrap( false );
            SetComboBoxStyle( ComboBoxStyles.OptionText, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            // params: ComboBoxStyles.OptionOuter
            coreStyle = new TextStyle();
            // OptionOuter and the ComboBox Pane are layout holders with alignment only.
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            SetComboBoxStyle( ComboBoxStyles.OptionOuter, coreStyle );

            // params: ComboBoxStyles.GripHandle
            coreStyle = new TextStyle();
            // The grip handle shows a single renderer image and has no state variants.
            coreStyle.Image( themeUxTheme.GetGripHandleImage() );
            SetComboBoxStyle( ComboBoxStyles.GripHandle, coreStyle );

            // params: ComboBoxStyles.GripPanel
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Dashed );
            coreStyle.VerticalAlign( BorderStyle2.Solid );
            coreStyle.InnerMargin( new Thickness( 0, 4, 0, 0 ) );
            // The resize grip panels show a north-south sizing cursor. The bottom grip uses the
            // Bottom panel image with a margin of 4 in the second position. The top grip uses the
            // Top image with 2 in that position.
            coreStyle.Image( themeUxTheme.GetGripPanelImage( GripPanelStyle.Bottom ) );
            coreStyle.Cursor( Cursors.SizeNS );
            SetComboBoxStyle( ComboBoxStyles.GripPanel, coreStyle );

            // params: ComboBoxStyles.GripTopPanel
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Dashed );
            coreStyle.VerticalAlign( BorderStyle2.Solid );
            coreStyle.InnerMargin( new Thickness( 0, 2, 0, 0 ) );
            coreStyle.Image( themeUxTheme.GetGripPanelImage( GripPanelStyle.Top ) );
            coreStyle.Cursor( Cursors.SizeNS );
            SetComboBoxStyle( ComboBoxStyles.GripTopPanel, coreStyle );

            // params: ComboBoxStyles.Pane
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            SetComboBoxStyle( ComboBoxStyles.Pane, coreStyle );

            // params: GroupStyles.CollapseCell
            coreStyle = new TextStyle();
            // CollapseCell sets only vertical alignment; its disabled variant changes only the
            // fore brush.
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            SetGroupStyle( GroupStyles.CollapseCell, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            // params: GroupStyles.GroupHeader
            coreStyle = new TextStyle();
            // The group header has a stretched header image over a GroupHeader fill, with equal
            // margins of 5 in the first and third positions.
            coreStyle.Image( themeUxTheme.GetGroupHeaderImage() );
            coreStyle.ImageLayout( ImageLayout2.Stretch );
            coreStyle.InnerMargin( new Thickness( 5, 0, 5, 0 ) );
            coreStyle.HorizontalAlign( BorderStyle2.Solid );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.FillBrush( this.GetThemeBrush( InputThemeBrush.GroupHeader ) );
            SetGroupStyle( GroupStyles.GroupHeader, coreStyle );

            // params: GroupStyles.ImageCell
            coreStyle = new TextStyle();
            // The two group image cells differ only in margin: the collapsible one adds 5 in the
            // first position. Both have a disabled variant that changes only the fore brush.
            SetGroupStyle( GroupStyles.ImageCell, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            // params: GroupStyles.ImageCellCollapsible
            coreStyle = new TextStyle();
            coreStyle.InnerMargin( new Thickness( 5, 0, 0, 0 ) );
            SetGroupStyle( GroupStyles.ImageCellCollapsible, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            // params: GroupStyles.MenuGroupHeader
            coreStyle = new TextStyle();
            // The menu group header follows the group header pattern with its own image, a
            // MenuGroupHeader fill and margins of 4 instead of 5.
            coreStyle.Image( themeUxTheme.GetMenuGroupHeaderImage() );
            coreStyle.ImageLayout( ImageLayout2.Stretch );
            coreStyle.InnerMargin( new Thickness( 4, 0, 4, 0 ) );
            coreStyle.HorizontalAlign( BorderStyle2.Solid );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.FillBrush( this.GetThemeBrush( InputThemeBrush.MenuGroupHeader ) );
            SetGroupStyle( GroupStyles.MenuGroupHeader, coreStyle );

            // params: GroupStyles.TextCell
            coreStyle = baseStyle.Clone();
            // The group TextCell is a baseStyle clone with a disabled variant that changes only
            // the fore brush.
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.HorizontalAlign( BorderStyle2.Solid );
            coreStyle.InnerMargin( new Thickness( 5, 0, 5, 1 ) );
            SetGroupStyle( GroupStyles.TextCell, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            // params: MenuStyles.ImageCell
            coreStyle = new TextStyle();
            // The menu ImageCell is padding and alignment only, with no state variants.
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.InnerMargin( new Thickness( 3, 0, 1, 0 ) );
            SetMenuStyle( MenuStyles.ImageCell, coreStyle );

            // params: MenuStyles.TextElement
            coreStyle = new TextStyle();
            // Built from new TextStyle() with HotkeyPrefix.None and no word wrap, where baseStyle
            // clones use HotkeyPrefix.Show. Its disabled variant changes only the fore brush.
            coreStyle.ForeBrush( coreInner );
            coreStyle.HotkeyPrefix( HotkeyPrefix.None );
            coreStyle.WordWrap( false );
            SetMenuStyle( MenuStyles.TextElement, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            // params: MenuStyles.TextCell
            coreStyle = baseStyle.Clone();
            // The menu TextCell is a baseStyle clone, so it keeps HotkeyPrefix.Show, unlike the
            // TextElement above. Its disabled variant changes only the fore brush.
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.InnerMargin( new Thickness( 3, 0, 1, 1 ) );
            SetMenuStyle( MenuStyles.TextCell, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            // params: MenuStyles.DropDownArrow
            coreStyle = new TextStyle();
            SetMenuStyle( MenuStyles.DropDownArrow, coreStyle );

            // One hot clone serves both TopStyle and LeftStyle and gets the shared HotPressed
            // arrow image. The normal and disabled images come from the locals that ComboBox
            // DropDownArrow also uses.
            coreHotStyle = coreStyle.Clone();
            coreStyle.BottomStyle( coreStyle.Clone() );

            coreStyle.BottomStyle().Image( coreDropDownDBgImage );
            coreStyle.Image( coreDropDownBgImage );
            coreHotStyle.Image( coreDropDownHBgImage );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( coreHotStyle );

            // params: MenuStyles.DropDownElement	
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            SetMenuStyle( MenuStyles.DropDownElement, coreStyle );

            // The menu drop-down element repeats the ComboBox DropDownNotEditable pattern, with
            // the toggle-button images applied in the same order.
            coreHotStyle = coreStyle.Clone();
            coreHotStyle.Image( coreStyleHotImage );
            corePressedStyle = coreStyle.Clone();
            corePressedStyle.Image( coreStylePressedImage );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().Image( coreStyleDisabledImage );
            coreStyle.Image( coreStyleImage );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // params: MenuStyles.DockPanel
            coreStyle = new TextStyle();
            coreStyle.VerticalAlign( BorderStyle2.Double );
            coreStyle.InnerMargin( new Thickness( 1, 4, 0, 4 ) );
            coreStyle.MinimumSize( new Size( 0, 0 ) );
            SetMenuStyle( MenuStyles.DockPanel, coreStyle );

            // params: MenuStyles.ItemInner
            coreStyle = baseStyle.Clone();
            // The menu ItemInner has a hot variant with the toggle hot image and a disabled
            // variant that changes the fore brush. It has no pressed variant, so no LeftStyle is
            // set.
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            SetMenuStyle( MenuStyles.ItemInner, coreStyle );

            coreHotStyle = coreStyle.Clone();
            coreHotStyle.Image( coreStyleHotImage );
            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );
            coreStyle.TopStyle( coreHotStyle );

            // params: MenuStyles.ItemImageCell
            coreStyle = new TextStyle();
            coreStyle.InnerMargin( new Thickness( 4, 4, 3, 4 ) );
            coreStyle.BackgroundAlign( ImageAlignment.CenterCenter );
            coreStyle.ImageAlign( ImageAlignment.CenterCenter );
            SetMenuStyle( MenuStyles.ItemImageCell, coreStyle );

            // The hot and pressed clones are taken before the normal image is set, and neither
            // gets an image of its own. The disabled clone is taken after coreImageCellImage is
            // applied and then switches only its fore brush.
            coreHotStyle = coreStyle.Clone();
            corePressedStyle = coreStyle.Clone();

            coreStyle.Image( coreImageCellImage );
            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );
            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // params: MenuStyles.ToggleButtonImageCell
            coreStyle = new TextStyle();
            coreStyle.InnerMargin( new Thickness( 4, 4, 3, 4 ) );
            coreStyle.BackgroundAlign( ImageAlignment.CenterCenter );
            coreStyle.ImageAlign( ImageAlignment.CenterCenter );
            SetMenuStyle( MenuStyles.ToggleButtonImageCell, coreStyle );

            // Adds RightStyle: the pressed clone gets PressedImage and the RightStyle clone gets
            // PressedHotImage. The disabled clone is taken before the normal image is set and
            // receives PressedDisabledImage, so it keeps its own picture.
            coreHotStyle = coreStyle.Clone();
            corePressedStyle = coreStyle.Clone();
            coreActiveStyle = coreStyle.Clone();

            corePressedStyle.Image( themeUxTheme.GetImageCellImage( ImageCellStyle.PressedImage ) );
            coreActiveStyle.Image( themeUxTheme.GetImageCellImage( ImageCellStyle.PressedHotImage ) );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.Image( coreImageCellImage );
            coreStyle.BottomStyle().Image( themeUxTheme.GetImageCellImage( ImageCellStyle.PressedDisabledImage ) );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );
            coreStyle.RightStyle( coreActiveStyle );

            // params: MenuStyles.ToggleButtonNoImageCell
            coreStyle = new TextStyle();
            coreStyle.InnerMargin( new Thickness( 4, 4, 3, 4 ) );
            coreStyle.BackgroundAlign( ImageAlignment.CenterCenter );
            coreStyle.ImageAlign( ImageAlignment.CenterCenter );
            SetMenuStyle( MenuStyles.ToggleButtonNoImageCell, coreStyle );

            // Mirrors ToggleButtonImageCell, using the NoImage members of ImageCellStyle for
            // pressed, pressed-hot and disabled. The normal image is the same coreImageCellImage.
            coreHotStyle = coreStyle.Clone();
            corePressedStyle = coreStyle.Clone();
            coreActiveStyle = coreStyle.Clone();

            corePressedStyle.Image( themeUxTheme.GetImageCellImage( ImageCellStyle.PressedNoImage ) );
            coreActiveStyle.Image( themeUxTheme.GetImageCellImage( ImageCellStyle.PressedHotNoImage ) );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.Image( coreImageCellImage );
            coreStyle.BottomStyle().Image( themeUxTheme.GetImageCellImage( ImageCellStyle.PressedDisabledNoImage ) );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );
            coreStyle.RightStyle( coreActiveStyle );

            // params: MenuStyles.ItemImage
            coreStyle = new TextStyle();
            // ItemImage centres its background and has a disabled variant that changes only the
            // fore brush.
            coreStyle.BackgroundAlign( ImageAlignment.CenterCenter );
            SetMenuStyle( MenuStyles.ItemImage, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            // params: MenuStyles.ItemTextCell
            coreStyle = new TextStyle();
            // Built from new TextStyle() but sets HotkeyPrefix.Show and no word wrap itself, so it
            // matches a baseStyle clone on those two settings.
            coreStyle.HorizontalAlign( BorderStyle2.Solid );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.InnerMargin( new Thickness( 8, 0, 8, 0 ) );
            coreStyle.HotkeyPrefix( HotkeyPrefix.Show );
            coreStyle.WordWrap( false );
            SetMenuStyle( MenuStyles.ItemTextCell, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            // params: MenuStyles.ItemArrowCell
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Solid );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            // The arrow cell and the arrow element inside it are separate styles. The element has
            // normal and disabled submenu arrow images and no hot variant.
            coreStyle.InnerMargin( new Thickness( 4, 0, 8, 0 ) );
            SetMenuStyle( MenuStyles.ItemArrowCell, coreStyle );

            // params: MenuStyles.ArrowElement
            coreStyle = new TextStyle();
            SetMenuStyle( MenuStyles.ArrowElement, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().Image( themeUxTheme.GetSubMenuArrowImage( SubMenuArrowState.Disabled ) );
            coreStyle.Image( themeUxTheme.GetSubMenuArrowImage( SubMenuArrowState.Normal ) );

            // params: MenuStyles.ItemSeparator
            coreStyle = new TextStyle();
            // The separator is a single image and has no state variants.
            coreStyle.Image( themeUxTheme.GetMenuSeparatorImage() );
            SetMenuStyle( MenuStyles.ItemSeparator, coreStyle );

            // params: MenuStyles.SplitDockPanel
            coreStyle = new TextStyle();
            // The split dock panel differs from the menu DockPanel by having no inner margin.
            coreStyle.VerticalAlign( BorderStyle2.Double );
            coreStyle.MinimumSize( new Size( 0, 0 ) );
            SetMenuStyle( MenuStyles.SplitDockPanel, coreStyle );

            // params: MenuStyles.SplitButton
            coreStyle = baseStyle.Clone();
            coreStyle.HorizontalAlign( BorderStyle2.Solid );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            coreStyle.InnerMargin( new Thickness( 1, 4, 2, 4 ) );
            // The split button's hot state uses the shared coreSplitBtnHot image and its pressed
            // state fetches the Pressed image. Its disabled variant changes only the fore brush,
            // with no disabled image.
            SetMenuStyle( MenuStyles.SplitButton, coreStyle );

            coreHotStyle = coreStyle.Clone();
            corePressedStyle = coreStyle.Clone();

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            coreHotStyle.Image( coreSplitBtnHot );
            corePressedStyle.Image( themeUxTheme.GetSplitButtonImage( SplitButtonState.Pressed ) );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // params: MenuStyles.SplitDropDown
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Solid );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.InnerMargin( new Thickness( 3, 4, 5, 4 ) );
            // The split drop-down part follows the same pattern, using coreSplitDDHot for hot and
            // the Pressed drop-down image for pressed.
            SetMenuStyle( MenuStyles.SplitDropDown, coreStyle );

            coreHotStyle = coreStyle.Clone();
            corePressedStyle = coreStyle.Clone();

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            coreHotStyle.Image( coreSplitDDHot );
            corePressedStyle.Image( themeUxTheme.GetSplitDropDownImage( SplitDropDownState.Pressed ) );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // params: MenuStyles.SplitOuter
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            SetMenuStyle( MenuStyles.SplitOuter, coreStyle );

            // SplitOuter gets a LightHot hot image, plus normal and disabled images. It has no
            // pressed variant.
            coreHotStyle = coreStyle.Clone();
            coreHotStyle.Image( themeUxTheme.GetSplitOuterImage( SplitOuterState.LightHot ) );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().Image( themeUxTheme.GetSplitOuterImage( SplitOuterState.Disabled ) );
            coreStyle.Image( themeUxTheme.GetSplitOuterImage( SplitOuterState.Normal ) );

            coreStyle.TopStyle( coreHotStyle );

            // params: MenuStyles.ItemSplitButton
            coreStyle = baseStyle.Clone();
            coreStyle.HorizontalAlign( BorderStyle2.Solid );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            SetMenuStyle( MenuStyles.ItemSplitButton, coreStyle );

            // The item split button reuses coreSplitBtnHot for hot and has a disabled variant that
            // changes the fore brush. It has no pressed variant.
            coreHotStyle = coreStyle.Clone();
            coreHotStyle.Image( coreSplitBtnHot );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            coreStyle.TopStyle( coreHotStyle );

            // params: MenuStyles.ItemSplitDropDown
            coreStyle = baseStyle.Clone();
            coreStyle.HorizontalAlign( BorderStyle2.Solid );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.InnerMargin( new Thickness( 6, 0, 8, 0 ) );
            SetMenuStyle( MenuStyles.ItemSplitDropDown, coreStyle );

            // The item split drop-down mirrors the item split button, using coreSplitDDHot and its
            // own margins.
            coreHotStyle = coreStyle.Clone();
            coreHotStyle.Image( coreSplitDDHot );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );

            coreStyle.TopStyle( coreHotStyle );

            // params: MenuStyles.ItemSplitOuter
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            SetMenuStyle( MenuStyles.ItemSplitOuter, coreStyle );

            // Only a TopStyle variant is made, and it gets the HotMenu image. ItemSplitOuter has
            // no normal image and no disabled variant.
            coreStyle.TopStyle( coreStyle.Clone() );
            coreStyle.TopStyle().Image( themeUxTheme.GetSplitOuterImage( SplitOuterState.HotMenu ) );

            // params: MenuStyles.Pane
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            SetMenuStyle( MenuStyles.Pane, coreStyle );

            // params: NavigatorStyles.Button
            coreStyle = new TextStyle();
            // The navigator's single button has hot, pressed and disabled variants, each with its
            // ToolBarButton Single image.
            coreStyle.InnerMargin( new Thickness( 4, 4 ) );
            coreStyle.HorizontalAlign( BorderStyle2.Dashed );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            SetNavigatorStyle( NavigatorStyles.Button, coreStyle );

            coreHotStyle = coreStyle.Clone();
            coreHotStyle.Image( themeUxTheme.GetToolBarButtonImage( ToolBarButtonState.SingleHot ) );
            corePressedStyle = coreStyle.Clone();
            corePressedStyle.Image( themeUxTheme.GetToolBarButtonImage( ToolBarButtonState.SinglePressed ) );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().ForeBrush( coreDisabled );
            coreStyle.BottomStyle().Image( themeUxTheme.GetToolBarButtonImage( ToolBarButtonState.SingleDisabled ) );
            coreStyle.Image( themeUxTheme.GetToolBarButtonImage( ToolBarButtonState.SingleNormal ) );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // params: NavigatorStyles.ButtonCenter
            coreStyle = coreStyle.Clone();
            // Starts from a clone of Button, so it has the same margin, alignment and variant
            // slots. It replaces all four state images with the Middle set, reaching into the
            // variants through TopStyle, LeftStyle and BottomStyle. Registration comes after these
            // changes here.
            coreStyle.Image( themeUxTheme.GetToolBarButtonImage( ToolBarButtonState.MiddleNormal ) );
            coreStyle.BottomStyle().Image( themeUxTheme.GetToolBarButtonImage( ToolBarButtonState.MiddleDisabled ) );
            coreStyle.TopStyle().Image( themeUxTheme.GetToolBarButtonImage( ToolBarButtonState.MiddleHot ) );
            coreStyle.LeftStyle().Image( themeUxTheme.GetToolBarButtonImage( ToolBarButtonState.MiddlePressed ) );
            SetNavigatorStyle( NavigatorStyles.ButtonCenter, coreStyle );

            // params: NavigatorStyles.ButtonLeft
            coreStyle = coreStyle.Clone();
            // Chained from ButtonCenter and then overwriting all four images with the First set.
            // Because each step replaces every image, none of the Middle images carry over.
            coreStyle.Image( themeUxTheme.GetToolBarButtonImage( ToolBarButtonState.FirstNormal ) );
            coreStyle.BottomStyle().Image( themeUxTheme.GetToolBarButtonImage( ToolBarButtonState.FirstDisabled ) );
            coreStyle.TopStyle().Image( themeUxTheme.GetToolBarButtonImage( ToolBarButtonState.FirstHot ) );
            coreStyle.LeftStyle().Image( themeUxTheme.GetToolBarButtonImage( ToolBarButtonState.FirstPressed ) );
            SetNavigatorStyle( NavigatorStyles.ButtonLeft, coreStyle );

            // params: NavigatorStyles.ButtonRight
            coreStyle = coreStyle.Clone();
            // Chained from ButtonLeft in the same way, with the Last images. The chain depends on
            // Button having TopStyle, LeftStyle and BottomStyle set, since each step writes into
            // those variants.
            coreStyle.Image( themeUxTheme.GetToolBarButtonImage( ToolBarButtonState.LastNormal ) );
            coreStyle.BottomStyle().Image( themeUxTheme.GetToolBarButtonImage( ToolBarButtonState.LastDisabled ) );
            coreStyle.TopStyle().Image( themeUxTheme.GetToolBarButtonImage( ToolBarButtonState.LastHot ) );
            coreStyle.LeftStyle().Image( themeUxTheme.GetToolBarButtonImage( ToolBarButtonState.LastPressed ) );
            SetNavigatorStyle( NavigatorStyles.ButtonRight, coreStyle );

            // params: NavigatorStyles.Navigator
            coreStyle = new TextStyle();
            // Navigator and CenterPanel are alignment-only containers with no variants.
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Solid );
            SetNavigatorStyle( NavigatorStyles.Navigator, coreStyle );

            // params: NavigatorStyles.CenterPanel
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            SetNavigatorStyle( NavigatorStyles.CenterPanel, coreStyle );

            // params: ScrollBarStyles.ArrowLeft
            coreStyle = new TextStyle();
            // The scroll arrows are centred with Clip layout and get only normal and disabled
            // images. The horizontal pair uses UpLeft for left and DownRight for right from the
            // horizontal arrow set.
            coreStyle.ImageAlign( ImageAlignment.CenterCenter );
            coreStyle.ImageLayout( ImageLayout2.Clip );
            SetScrollBarStyle( ScrollBarStyles.ArrowLeft, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().Image( themeUxTheme.GetHScrollArrowImage( ScrollBarArrowState.UpLeftDisabled ) );
            coreStyle.Image( themeUxTheme.GetHScrollArrowImage( ScrollBarArrowState.UpLeftNormal ) );

            // params: ScrollBarStyles.ArrowRight
            coreStyle = new TextStyle();
            coreStyle.ImageAlign( ImageAlignment.CenterCenter );
            coreStyle.ImageLayout( ImageLayout2.Clip );
            SetScrollBarStyle( ScrollBarStyles.ArrowRight, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().Image( themeUxTheme.GetHScrollArrowImage( ScrollBarArrowState.DownRightDisabled ) );
            coreStyle.Image( themeUxTheme.GetHScrollArrowImage( ScrollBarArrowState.DownRightNormal ) );

            // params: ScrollBarStyles.ArrowUp
            coreStyle = new TextStyle();
            // The vertical arrows use the same UpLeft and DownRight states, taken from the
            // vertical arrow set.
            coreStyle.ImageAlign( ImageAlignment.CenterCenter );
            coreStyle.ImageLayout( ImageLayout2.Clip );
            SetScrollBarStyle( ScrollBarStyles.ArrowUp, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().Image( themeUxTheme.GetVScrollArrowImage( ScrollBarArrowState.UpLeftDisabled ) );
            coreStyle.Image( themeUxTheme.GetVScrollArrowImage( ScrollBarArrowState.UpLeftNormal ) );

            // params: ScrollBarStyles.ArrowDown
            coreStyle = new TextStyle();
            coreStyle.ImageAlign( ImageAlignment.CenterCenter );
            coreStyle.ImageLayout( ImageLayout2.Clip );
            SetScrollBarStyle( ScrollBarStyles.ArrowDown, coreStyle );

            coreStyle.BottomStyle( coreStyle.Clone() );
            coreStyle.BottomStyle().Image( themeUxTheme.GetVScrollArrowImage( ScrollBarArrowState.DownRightDisabled ) );
            coreStyle.Image( themeUxTheme.GetVScrollArrowImage( ScrollBarArrowState.DownRightNormal ) );

            // params: ScrollBarStyles.HScrollButton
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Dashed );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            SetScrollBarStyle( ScrollBarStyles.HScrollButton, coreStyle );

            // All three variants are cloned up front, before the normal image is set. The disabled
            // clone is attached as BottomStyle at the end rather than cloned at attach time, so it
            // carries only the Disabled image.
            coreHotStyle      = coreStyle.Clone();
            corePressedStyle  = coreStyle.Clone();
            coreDisabledStyle = coreStyle.Clone();

            coreStyle.Image( hScrollButtonNormal );

            coreHotStyle.Image( themeUxTheme.GetHScrollButtonImage( ScrollBarButtonState.Hot ) );
            corePressedStyle.Image( themeUxTheme.GetHScrollButtonImage( ScrollBarButtonState.Pressed ) );
            coreDisabledStyle.Image( themeUxTheme.GetHScrollButtonImage( ScrollBarButtonState.Disabled ) );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );
            coreStyle.BottomStyle( coreDisabledStyle );

            // params: ScrollBarStyles.VScrollButton
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Dashed );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            SetScrollBarStyle( ScrollBarStyles.VScrollButton, coreStyle );

            // The vertical scroll button repeats the horizontal pattern with the vertical button
            // images. Its normal image comes from the vScrollButtonNormal field.
            coreHotStyle      = coreStyle.Clone();
            corePressedStyle  = coreStyle.Clone();
            coreDisabledStyle = coreStyle.Clone();

            coreStyle.Image( vScrollButtonNormal );

            coreHotStyle.Image( themeUxTheme.GetVScrollButtonImage( ScrollBarButtonState.Hot ) );
            corePressedStyle.Image( themeUxTheme.GetVScrollButtonImage( ScrollBarButtonState.Pressed ) );
            coreDisabledStyle.Image( themeUxTheme.GetVScrollButtonImage( ScrollBarButtonState.Disabled ) );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );
            coreStyle.BottomStyle( coreDisabledStyle );

            // params: ScrollBarStyles.HScrollPage
            coreStyle = new TextStyle();
            // The page track has only a LeftStyle (pressed) variant. The hot and disabled track
            // states get no variant, and the pressed clone is taken before the normal track image
            // is set.
            SetScrollBarStyle( ScrollBarStyles.HScrollPage, coreStyle );

            coreStyle.LeftStyle( coreStyle.Clone() );
            coreStyle.LeftStyle().Image( themeUxTheme.GetHScrollTrackImage( ScrollBarTrackState.Pressed ) );
            coreStyle.Image( themeUxTheme.GetHScrollTrackImage( ScrollBarTrackState.Normal ) );

            // params: ScrollBarStyles.VScrollPage
            coreStyle = new TextStyle();
            SetScrollBarStyle( ScrollBarStyles.VScrollPage, coreStyle );

            coreStyle.LeftStyle( coreStyle.Clone() );
            coreStyle.LeftStyle().Image( themeUxTheme.GetVScrollTrackImage( ScrollBarTrackState.Pressed ) );
            coreStyle.Image( themeUxTheme.GetVScrollTrackImage( ScrollBarTrackState.Normal ) );

            // params: ScrollBarStyles.HScrollThumb
            coreStyle = new TextStyle();
            // The thumb is centred and gets hot, pressed and disabled variants. Its normal image
            // comes from the hScrollThumbNormal field, and the other three states are fetched
            // here.
            coreStyle.BackgroundAlign( ImageAlignment.CenterCenter );
            SetScrollBarStyle( ScrollBarStyles.HScrollThumb, coreStyle );

            coreHotStyle = coreStyle.Clone();
            corePressedStyle = coreStyle.Clone();
            coreStyle.BottomStyle( coreStyle.Clone() );

            coreStyle.Image( hScrollThumbNormal );

            coreHotStyle.Image( themeUxTheme.GetHScrollThumbImage( ScrollBarThumbState.Hot ) );
            corePressedStyle.Image( themeUxTheme.GetHScrollThumbImage( ScrollBarThumbState.Pressed ) );
            coreStyle.BottomStyle().Image( themeUxTheme.GetHScrollThumbImage( ScrollBarThumbState.Disabled ) );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // params: ScrollBarStyles.VScrollThumb
            coreStyle = new TextStyle();
            coreStyle.BackgroundAlign( ImageAlignment.CenterCenter );
            // The vertical thumb repeats the horizontal one with vertical images.
            SetScrollBarStyle( ScrollBarStyles.VScrollThumb, coreStyle );

            coreHotStyle = coreStyle.Clone();
            corePressedStyle = coreStyle.Clone();
            coreStyle.BottomStyle( coreStyle.Clone() );

            coreStyle.Image( vScrollThumbNormal );

            coreHotStyle.Image( themeUxTheme.GetVScrollThumbImage( ScrollBarThumbState.Hot ) );
            corePressedStyle.Image( themeUxTheme.GetVScrollThumbImage( ScrollBarThumbState.Pressed ) );
            coreStyle.BottomStyle().Image( themeUxTheme.GetVScrollThumbImage( ScrollBarThumbState.Disabled ) );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // calendar base styles:
            TextStyle dayBaseStyle = new TextStyle();
            // dayBaseStyle seeds Day, DayTrail and DayToday, and dayCellBaseStyle seeds DayCell,
            // DayCellFocused and DayCellSelected. Neither template is itself stored or added to
            // the collection.
            dayBaseStyle.InnerMargin( new Thickness( 0, 2, 4, 2 ) );
            dayBaseStyle.HorizontalAlign( BorderStyle2.Dotted );
            dayBaseStyle.VerticalAlign( BorderStyle2.Dashed );
            dayBaseStyle.WordWrap( false );

            TextStyle dayCellBaseStyle = new TextStyle();
            dayCellBaseStyle.HorizontalAlign( BorderStyle2.Double );
            dayCellBaseStyle.VerticalAlign( BorderStyle2.Double );

            // Two fixed colours used as TopStyle fore brushes for days. They are new brushes for
            // each theme instance and are not taken from the brush table, so they do not change
            // with the visual style.
            Brush coreBrushColorSpecial  = new SolidBrush( Color.FromArgb( 0, 102, 204 ) );
            Brush coreBrushColorSpecial2 = new SolidBrush( Color.FromArgb( 177, 197, 252 ) );

            Image dayFocusedImage     = themeUxTheme.GetDayCellImage( DayCellState.Focused );
            Image dayHotImage         = themeUxTheme.GetDayCellImage( DayCellState.Hot );
            Image dayHotSelectedImage = themeUxTheme.GetDayCellImage( DayCellState.HotSelected );
            Image daySelectedImage    = themeUxTheme.GetDayCellImage( DayCellState.Selected );
            Image dayTodayImage       = themeUxTheme.GetDayCellImage( DayCellState.Today );
            
            // params: CalendarStyles.Day
            coreStyle = dayBaseStyle.Clone();
            // The day is registered with no fore brush of its own. Its TopStyle variant keeps the
            // day layout and uses coreBrushColorSpecial for text.
            SetCalendarStyle( CalendarStyles.Day, coreStyle );

            coreStyle.TopStyle( coreStyle.Clone() );
            coreStyle.TopStyle().ForeBrush( coreBrushColorSpecial );
        
            // params: CalendarStyles.DayTrail
            coreStyle = dayBaseStyle.Clone();
            SetCalendarStyle( CalendarStyles.DayTrail, coreStyle );

            // The TopStyle clone is taken before coreDisabled is set, so a trail day uses
            // coreDisabled normally and coreBrushColorSpecial2 in its TopStyle.
            coreStyle.TopStyle( coreStyle.Clone() );
            coreStyle.TopStyle().ForeBrush( coreBrushColorSpecial2 );
     
            coreStyle.ForeBrush( coreDisabled );
            
            // params: CalendarStyles.DayToday
            coreStyle = dayBaseStyle.Clone();
            // The today image is set before registration and before the TopStyle clone. Only the
            // fore brush is changed on the variant afterwards.
            coreStyle.Image( dayTodayImage );
            SetCalendarStyle( CalendarStyles.DayToday, coreStyle );

            coreStyle.TopStyle( coreStyle.Clone() );
            coreStyle.TopStyle().ForeBrush( coreBrushColorSpecial );
    
            // params: CalendarStyles.DayCell
            coreStyle = dayCellBaseStyle.Clone();
            SetCalendarStyle( CalendarStyles.DayCell, coreStyle );

            // The plain day cell has no normal image; its TopStyle variant shows the hot day
            // image.
            coreStyle.TopStyle( coreStyle.Clone() );
            coreStyle.TopStyle().Image( dayHotImage );
          
            // params: CalendarStyles.DayCellFocused
            coreStyle = dayCellBaseStyle.Clone();
            SetCalendarStyle( CalendarStyles.DayCellFocused, coreStyle );

            // The image and fore brush are set after the TopStyle clone. The normal state shows
            // the focused image with coreInner text, and the TopStyle shows the hot-selected
            // image.
            coreStyle.TopStyle( coreStyle.Clone() );
            coreStyle.TopStyle().Image( dayHotSelectedImage );
            coreStyle.Image( dayFocusedImage );
            coreStyle.ForeBrush( coreInner );
 
            // params: CalendarStyles.DayCellSelected
            coreStyle = dayCellBaseStyle.Clone();
            SetCalendarStyle( CalendarStyles.DayCellSelected, coreStyle );

            // Same layout as the focused cell, with the selected image for the normal state.
            // Focused and selected cells share the hot-selected image in their TopStyle.
            coreStyle.TopStyle( coreStyle.Clone() );
            coreStyle.TopStyle().Image( dayHotSelectedImage );
            coreStyle.Image( daySelectedImage );
            coreStyle.ForeBrush( coreInner );

            // params: CalendarStyles.Header
            coreStyle = new TextStyle();
            if ( IsCustomStyle() == false )
            {
                coreStyle.OuterMargin( new Thickness( 0, 0, 0, 3 ) );
            }

            // The header image is stretched across the caption row. Its margin is 3 in the second
            // and fourth positions, whatever IsCustomStyle returns.
            coreStyle.InnerMargin( new Thickness( 0, 3, 0, 3 ) );
            coreStyle.HorizontalAlign( BorderStyle2.Dashed );
            coreStyle.VerticalAlign( BorderStyle2.Dotted );
            coreStyle.Image( themeUxTheme.GetCalendarHeaderImage() );
            coreStyle.ImageLayout( ImageLayout2.Stretch );
            coreStyle.MinimumSize( new Size( 6, 0 ) );     // space between caption and arrow-buttons
            SetCalendarStyle( CalendarStyles.Header, coreStyle );

            // params: CalendarStyles.DayHeader
            coreStyle = new TextStyle();
            coreStyle.InnerMargin( new Thickness( 4, 1, 4, 1 ) );
            coreStyle.HorizontalAlign( BorderStyle2.Dotted );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            // The day header has a one-unit border in the fourth position and a LightGray back
            // brush. Both are fixed and do not depend on the visual style or the brush table.
            coreStyle.Border( new Thickness( 0, 0, 0, 1 ) );
            coreStyle.BackBrush( System.Drawing.Brushes.LightGray );
            SetCalendarStyle( CalendarStyles.DayHeader, coreStyle );

            // params: CalendarStyles.MonthCaption
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Dashed );
            // MonthCaption sets only horizontal alignment.
            SetCalendarStyle( CalendarStyles.MonthCaption, coreStyle );

            // params: CalendarStyles.PrevMonth
            coreStyle = new TextStyle();
            SetCalendarStyle( CalendarStyles.PrevMonth, coreStyle );

            // The month and year buttons get only a TopStyle (hot) variant. The clone is taken
            // before either image is set, so the normal and hot images land on separate objects.
            coreStyle.TopStyle( coreStyle.Clone() );
            coreStyle.Image( themeUxTheme.GetMonthButtonImage( MonthYearButtonState.Prev ) );
            coreStyle.TopStyle().Image( themeUxTheme.GetMonthButtonImage( MonthYearButtonState.PrevHot ) );

            // params: CalendarStyles.NextMonth
            coreStyle = new TextStyle();
            SetCalendarStyle( CalendarStyles.NextMonth, coreStyle );

            coreStyle.TopStyle( coreStyle.Clone() );
            coreStyle.Image( themeUxTheme.GetMonthButtonImage( MonthYearButtonState.Next ) );
            coreStyle.TopStyle().Image( themeUxTheme.GetMonthButtonImage( MonthYearButtonState.NextHot ) );

            // params: CalendarStyles.PrevYear
            coreStyle = new TextStyle();
            SetCalendarStyle( CalendarStyles.PrevYear, coreStyle );

            coreStyle.TopStyle( coreStyle.Clone() );
            coreStyle.Image( themeUxTheme.GetYearButtonImage( MonthYearButtonState.Prev ) );
            coreStyle.TopStyle().Image( themeUxTheme.GetYearButtonImage( MonthYearButtonState.PrevHot ) );

            // params: CalendarStyles.NextYear
            coreStyle = new TextStyle();
            SetCalendarStyle( CalendarStyles.NextYear, coreStyle );

            coreStyle.TopStyle( coreStyle.Clone() );
            coreStyle.Image( themeUxTheme.GetYearButtonImage( MonthYearButtonState.Next ) );
            coreStyle.TopStyle().Image( themeUxTheme.GetYearButtonImage( MonthYearButtonState.NextHot ) );

            // params: CalendarStyles.BottomCell
            coreStyle = new TextStyle();
            // The bottom cell repeats the day header's fixed LightGray back brush, with its
            // one-unit border in the second position.
            coreStyle.Border( new Thickness( 0, 1, 0, 0 ) );
            coreStyle.BackBrush( System.Drawing.Brushes.LightGray );
            coreStyle.InnerMargin( new Thickness( 0, 3, 0, 0 ) );
            coreStyle.HorizontalAlign( BorderStyle2.Dashed );
            SetCalendarStyle( CalendarStyles.BottomCell, coreStyle );

            // params: CalendarStyles.TodayDemo
            coreStyle = new TextStyle();
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            // TodayDemo is alignment plus a minimum size.
            coreStyle.MinimumSize( new Size( 6, 0 ) );
            SetCalendarStyle( CalendarStyles.TodayDemo, coreStyle );
         
            // params: CalendarStyles.PaneGrid
            coreStyle = new TextStyle();
            // Color.FromArgb(ToArgb()) turns the system window-text colour into a plain ARGB value
            // read at this moment. Because themes are cached, a later change to that system colour
            // is not picked up by this instance.
            coreStyle.InnerMargin( new Thickness( 2 ) );
            if ( IsCustomStyle() == true )
            {
                coreStyle.ForeColor( Color.Black );
            }
            else
            {
                coreStyle.ForeColor( Color.FromArgb( SystemColors.WindowText.ToArgb() ) );
            }
            SetCalendarStyle( CalendarStyles.PaneGrid, coreStyle );

            // params: TrackBarStyles.MinusButton
            coreStyle = new TextStyle();
            // Outer margin of 1 on all four positions. The Prev slider button images are used for
            // normal, hot, pressed and disabled, with the clones taken before any image is set.
            coreStyle.OuterMargin( new Thickness( 1, 1, 1, 1 ) );
            SetTrackBarStyle( TrackBarStyles.MinusButton, coreStyle );

            coreHotStyle = coreStyle.Clone();
            corePressedStyle = coreStyle.Clone();
            coreStyle.BottomStyle( coreStyle.Clone() );
          
            coreStyle.Image( themeUxTheme.GetSliderButtonImage( SliderButtonState.PrevNormal ) );
            coreStyle.BottomStyle().Image( themeUxTheme.GetSliderButtonImage( SliderButtonState.PrevDisabled ) );

            coreHotStyle.Image( themeUxTheme.GetSliderButtonImage( SliderButtonState.PrevHot ) );
            corePressedStyle.Image( themeUxTheme.GetSliderButtonImage( SliderButtonState.PrevPressed ) );
            
            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // params: TrackBarStyles.PlusButton
            coreStyle = new TextStyle();
            // The plus button matches the minus button, using the Next slider images.
            coreStyle.OuterMargin( new Thickness( 1, 1, 1, 1 ) );
            SetTrackBarStyle( TrackBarStyles.PlusButton, coreStyle );

            coreHotStyle = coreStyle.Clone();
            corePressedStyle = coreStyle.Clone();
            coreStyle.BottomStyle( coreStyle.Clone() );
          
            coreStyle.Image( themeUxTheme.GetSliderButtonImage( SliderButtonState.NextNormal ) );
            coreStyle.BottomStyle().Image( themeUxTheme.GetSliderButtonImage( SliderButtonState.NextDisabled ) );

            coreHotStyle.Image( themeUxTheme.GetSliderButtonImage( SliderButtonState.NextHot ) );
            corePressedStyle.Image( themeUxTheme.GetSliderButtonImage( SliderButtonState.NextPressed ) );
            
            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // params: TrackBarStyles.HorizontalBar
            coreStyle = new TextStyle();
            // The horizontal and vertical bars mirror each other's alignment and margin positions.
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.InnerMargin( new Thickness( 2, 3, 2, 2 ) );
            SetTrackBarStyle( TrackBarStyles.HorizontalBar, coreStyle );

            // params: TrackBarStyles.HorizontalDockPanel	
            coreStyle = new TextStyle();
            coreStyle.VerticalAlign( BorderStyle2.Double );
            SetTrackBarStyle( TrackBarStyles.HorizontalDockPanel, coreStyle );

            // params: TrackBarStyles.HorizontalSlider	
            coreStyle = new TextStyle();
            // The horizontal track image is tiled horizontally; the vertical slider below tiles
            // its track vertically.
            coreStyle.Image( themeUxTheme.GetHorizontalSliderTrack() );
            coreStyle.ImageLayout( ImageLayout2.TileHorizontal );
            coreStyle.VerticalAlign( BorderStyle2.Dashed );
            coreStyle.HorizontalAlign( BorderStyle2.Solid );
            SetTrackBarStyle( TrackBarStyles.HorizontalSlider, coreStyle );

            // params: TrackBarStyles.HorizontalThumb	
            coreStyle = new TextStyle();
            // The thumb gets hot and pressed variants with the BottomRight thumb images. No
            // BottomStyle is set, so the thumb has no disabled variant here.
            SetTrackBarStyle( TrackBarStyles.HorizontalThumb, coreStyle );

            coreHotStyle = coreStyle.Clone();
            corePressedStyle = coreStyle.Clone();

            coreStyle.Image( themeUxTheme.GetHorizontalSliderThumb( SliderThumbState.BottomRightNormal ) );
            coreHotStyle.Image( themeUxTheme.GetHorizontalSliderThumb( SliderThumbState.BottomRightHot ) );
            corePressedStyle.Image( themeUxTheme.GetHorizontalSliderThumb( SliderThumbState.BottomRightPressed ) );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // params: TrackBarStyles.VerticalBar
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Dashed );
            coreStyle.VerticalAlign( BorderStyle2.Double );
            coreStyle.InnerMargin( new Thickness( 3, 2, 2, 2 ) );
            SetTrackBarStyle( TrackBarStyles.VerticalBar, coreStyle );

            // params: TrackBarStyles.VerticalDockPanel
            coreStyle = new TextStyle();
            coreStyle.HorizontalAlign( BorderStyle2.Double );
            SetTrackBarStyle( TrackBarStyles.VerticalDockPanel, coreStyle );

            // params: TrackBarStyles.VerticalSlider
            coreStyle = new TextStyle();
            coreStyle.Image( themeUxTheme.GetVerticalSliderTrack() );
            coreStyle.ImageLayout( ImageLayout2.TileVertical );
            coreStyle.HorizontalAlign( BorderStyle2.Dashed );
            coreStyle.VerticalAlign( BorderStyle2.Solid );
            SetTrackBarStyle( TrackBarStyles.VerticalSlider, coreStyle );

            // params: TrackBarStyles.VerticalThumb
            coreStyle = new TextStyle();
            // The vertical thumb repeats the horizontal pattern with the vertical BottomRight
            // images and no disabled variant.
            SetTrackBarStyle( TrackBarStyles.VerticalThumb, coreStyle );

            coreHotStyle = coreStyle.Clone();
            corePressedStyle = coreStyle.Clone();

            coreStyle.Image( themeUxTheme.GetVerticalSliderThumb( SliderThumbState.BottomRightNormal ) );
            coreHotStyle.Image( themeUxTheme.GetVerticalSliderThumb( SliderThumbState.BottomRightHot ) );
            corePressedStyle.Image( themeUxTheme.GetVerticalSliderThumb( SliderThumbState.BottomRightPressed ) );

            coreStyle.TopStyle( coreHotStyle );
            coreStyle.LeftStyle( corePressedStyle );

            // One counter is reused by all eight naming loops; each loop resets it to 0.
            int i1;

            // Names each core style Core_ plus the enum member name and adds it to the base
            // collection. The array slot and the collection then hold the same object.
            // Enum.GetNames lists names by value, so coreNames[i1] names value i1 when values
            // start at 0; for example, the InnerText slot becomes Core_InnerText. A slot left null
            // would fail here.
            for ( i1 = 0; i1 < this.coreStyles.Length; i1++ )
            {
                coreStyle = this.coreStyles[ i1 ];
                coreStyle.Text( $"Core_{coreNames[ i1 ]}" );
                base.Add( coreStyle );
            }

            // The ComboBox_ prefix must match the one ReadCustomContent builds. A style added
            // under a different key would not be rebound on load.
            for ( i1 = 0; i1 < this.comboBoxStyles.Length; i1++ )
            {
                coreStyle = this.comboBoxStyles[ i1 ];
                coreStyle.Text( $"ComboBox_{comboBoxNames[ i1 ]}" );
                base.Add( coreStyle );
            }

            // The Group_, Menu_, Navigator_, ScrollBar_, Calendar_ and TrackBar_ loops follow the
            // same rule. Each prefix here has an identical twin in ReadCustomContent.
            for ( i1 = 0; i1 < this.groupStyles.Length; i1++ )
            {
                coreStyle = this.groupStyles[ i1 ];
                coreStyle.Text( $"Group_{groupNames[ i1 ]}" );
                base.Add( coreStyle );
            }

            for ( i1 = 0; i1 < this.menuStyles.Length; i1++ )
            {
                coreStyle = this.menuStyles[ i1 ];
                coreStyle.Text( $"Menu_{menuNames[ i1 ]}" );
                base.Add( coreStyle );
            }

            for ( i1 = 0; i1 < this.navigatorStyles.Length; i1++ )
            {
                coreStyle = this.navigatorStyles[ i1 ];
                coreStyle.Text( $"Navigator_{navigatorNames[ i1 ]}" );
                base.Add( coreStyle );
            }

            for ( i1 = 0; i1 < this.scrollBarStyles.Length; i1++ )
            {
                coreStyle = this.scrollBarStyles[ i1 ];
                coreStyle.Text( $"ScrollBar_{scrollBarNames[ i1 ]}" );
                base.Add( coreStyle );
            }

            for ( i1 = 0; i1 < this.calendarStyles.Length; i1++ )
            {
                coreStyle = this.calendarStyles[ i1 ];
                coreStyle.Text( $"Calendar_{calendarNames[ i1 ]}" );
                base.Add( coreStyle );
            }

            // This is the last loop. After it, every array entry is also an entry of the base
            // collection, keyed by its prefixed name.
            for ( i1 = 0; i1 < this.trackBarStyles.Length; i1++ )
            {
                coreStyle = this.trackBarStyles[ i1 ];
                coreStyle.Text( $"TrackBar_{trackBarNames[ i1 ]}" );
                base.Add( coreStyle );
            }
        }

        internal VisualStyle GetVisualStyle()
        {
            return this.visualStyle;
        }

        internal bool IsCustomStyle()
        {
            // This returns true for every style other than System and Windows7, which means it is
            // true for the Office 2007 and 2010 styles. Callers depend on that meaning. The
            // calendar header gets its bottom outer margin only when this is false. PaneGrid uses
            // fixed black text when it is true and the system window text colour otherwise.
            return ( this.visualStyle != VisualStyle.System && this.visualStyle != VisualStyle.Windows7 );
        }

        /// <summary>
        /// True for the three Office2010 members and false for any other value, including the
        /// Office2007 ones, Windows7 and System.
        /// </summary>
        internal bool IsOffice2010Family()
        {
            return ( this.visualStyle == VisualStyle.Office2010Black ||
                     this.visualStyle == VisualStyle.Office2010Blue ||
                     this.visualStyle == VisualStyle.Office2010Silver ); 
        }

        /// <summary>
        /// A plain array lookup by enum value. It returns whatever the constructor or
        /// ReadCustomContent stored last, and throws IndexOutOfRangeException for a value outside 0
        /// to count minus 1.
        /// </summary>
        internal TextStyle GetCoreStyle( CoreStyles oCoreStyles )
        {
            return this.coreStyles[ ( int ) oCoreStyles ];
        }

        /// <summary>
        /// Writes only the array slot. Once the constructor has run, the base collection still
        /// holds the style added under the Core_ name. A replacement set here is not visible
        /// through the collection, and ReadCustomContent puts the collection's entry back when that
        /// key exists.
        /// </summary>
        internal void SetCoreStyle( CoreStyles oCoreStyles, TextStyle oUIStyle )
        {
            this.coreStyles[ ( int ) oCoreStyles ] = oUIStyle;
        }

        /// <summary>
        /// The ComboBox pair and the pairs below follow the same lookup and replace rules as the
        /// core pair, each for its own prefix.
        /// </summary>
        internal TextStyle GetComboBoxStyle( ComboBoxStyles oComboBoxStyle )
        {
            return this.comboBoxStyles[ ( int ) oComboBoxStyle ];
        }

        internal void SetComboBoxStyle( ComboBoxStyles oComboBoxStyle, TextStyle oUIStyle )
        {
            this.comboBoxStyles[ ( int ) oComboBoxStyle ] = oUIStyle;
        }

        internal TextStyle GetGroupStyle( GroupStyles eGroupStyle )
        {
            return this.groupStyles[ ( int ) eGroupStyle ];
        }

        internal void SetGroupStyle( GroupStyles eGroupStyle, TextStyle oUIStyle )
        {
            this.groupStyles[ ( int ) eGroupStyle ] = oUIStyle;
        }

        internal TextStyle GetMenuStyle( MenuStyles eMenuStyle )
        {
            return this.menuStyles[ ( int ) eMenuStyle ];
        }

        internal void SetMenuStyle( MenuStyles eMenuStyle, TextStyle oUIStyle )
        {
            this.menuStyles[ ( int ) eMenuStyle ] = oUIStyle;
        }

        internal TextStyle GetNavigatorStyle( NavigatorStyles eNavigatorStyle )
        {
            return this.navigatorStyles[ ( int ) eNavigatorStyle ];
        }

        internal void SetNavigatorStyle( NavigatorStyles eNavigatorStyle, TextStyle oUIStyle )
        {
            this.navigatorStyles[ ( int ) eNavigatorStyle ] = oUIStyle;
        }

        internal TextStyle GetScrollBarStyle( ScrollBarStyles eScrollBarStyle )
        {
            return this.scrollBarStyles[ ( int ) eScrollBarStyle ];
        }

        internal void SetScrollBarStyle( ScrollBarStyles eScrollBarStyle, TextStyle oUIStyle )
        {
            this.scrollBarStyles[ ( int ) eScrollBarStyle ] = oUIStyle;
        }

        internal TextStyle GetCalendarStyle( CalendarStyles eCalendarStyle )
        {
            return this.calendarStyles[ ( int ) eCalendarStyle ];
        }

        internal void SetCalendarStyle( CalendarStyles eCalendarStyle, TextStyle oUIStyle )
        {
            this.calendarStyles[ ( int ) eCalendarStyle ] = oUIStyle;
        }

        internal TextStyle GetTrackBarStyle( TrackBarStyles oTrackBarStyle )
        {
            return this.trackBarStyles[ ( int ) oTrackBarStyle ];
        }

        internal void SetTrackBarStyle( TrackBarStyles oTrackBarStyle, TextStyle oUIStyle )
        {
            this.trackBarStyles[ ( int ) oTrackBarStyle ] = oUIStyle;
        }

        /// <summary>
        /// Indexes the 13-slot array directly by state value. A state whose value is 0 gets null
        /// because slot 0 is never filled, and a value above 12 throws.
        /// </summary>
        internal Image GetCheckBoxImage( CheckBoxState eCheckBoxState )
        {
            return this.checkBoxImages[ (int) eCheckBoxState ];
        }

        /// <summary>
        /// Same rules with the nine-slot radio array: value 0 gives null and a value above 8
        /// throws.
        /// </summary>
        internal Image GetRadioButtonImage( RadioButtonState eRadioButtonState )
        {
            return this.radioButtonImages[ (int) eRadioButtonState ];
        }

        /// <summary>
        /// This accessor and the ones below return the current field, which ReadCustomContent may
        /// have replaced with an image read from XML after construction.
        /// </summary>
        internal Image GetMenuPopupBackground()
        {
            return this.menuPopupBackground;
        }

        internal Image GetComboBoxPopupBackground()
        {
            return this.comboBoxPopupBackground;
        }

        internal Image GetSplitButtonLightHot()
        {
            return this.splitButtonLightHot;
        }

        internal Image GetHScrollButtonNormal()
        {
            return this.hScrollButtonNormal;
        }

        internal Image GetHScrollButtonHot()
        {
            return this.hScrollButtonHot;
        }

        internal Image GetHScrollThumbNormal()
        {
            return this.hScrollThumbNormal;
        }

        internal Image GetHScrollThumbHot()
        {
            return this.hScrollThumbHot;
        }

        internal Image GetHThumbGripperNormal()
        {
            return this.hThumbGripperNormal;
        }

        internal Image GetVScrollButtonNormal()
        {
            return this.vScrollButtonNormal;
        }

        internal Image GetVScrollButtonHot()
        {
            return this.vScrollButtonHot;
        }

        internal Image GetVScrollThumbNormal()
        {
            return this.vScrollThumbNormal;
        }

        internal Image GetVScrollThumbHot()
        {
            return this.vScrollThumbHot;
        }

        internal Image GetVThumbGripperNormal()
        {
            return this.vThumbGripperNormal;
        }

        internal Image GetComboBoxItemHot()
        {
            return this.comboBoxItemHot;
        }

        internal Image GetComboBoxDropDown()
        {
            return this.comboBoxDropDown;
        }

        internal Image GetComboBoxDropDownDisabled()
        {
            return this.comboBoxDropDownDisabled;
        }

        internal Image GetComboBoxDropDownEditorHot()
        {
            return this.comboBoxDropDownEditorHot;
        }

        internal Image GetComboBoxDropDownHot()
        {
            return this.comboBoxDropDownHot;
        }

        internal Image GetComboBoxDropDownPressed()
        {
            return this.comboBoxDropDownPressed;
        }

        internal Image GetComboBoxTextArea()
        {
            return this.comboBoxTextArea;
        }

        internal Image GetComboBoxTextAreaDisabled()
        {
            return this.comboBoxTextAreaDisabled;
        }

        internal Image GetComboBoxTextAreaHot()
        {
            return this.comboBoxTextAreaHot;
        }

        internal Image GetTextBoxArea()
        {
            return this.textBoxArea;
        }

        internal Image GetTextBoxAreaDisabled()
        {
            return this.textBoxAreaDisabled;
        }

        internal Image GetTextBoxAreaHot()
        {
            return this.textBoxAreaHot;
        }

        internal Image GetSpinUpHot()
        {
            return this.spinUpHot;
        }

        internal Image GetSpinUpLightHot()
        {
            return this.spinUpLightHot;
        }

        internal Image GetSpinUpPressed()
        {
            return this.spinUpPressed;
        }

        internal Image GetSpinDownHot()
        {
            return this.spinDownHot;
        }

        internal Image GetSpinDownLightHot()
        {
            return this.spinDownLightHot;
        }

        internal Image GetSpinDownPressed()
        {
            return this.spinDownPressed;
        }

        internal Image GetGroupCollapsedImage()
        {
            return this.groupCollapsedImage;
        }

        internal Image GetGroupExpandedImage()
        {
            return this.groupExpandedImage;
        }

        internal Image GetSliderHorizontalTick()
        {
            return this.sliderHorizontalTick;
        }

        internal Image GetSliderVerticalTick()
        {
            return this.sliderVerticalTick;
        }

        /// <summary>
        /// Allocates the brush table from the InputThemeBrush name count and fills it per visual
        /// style. Each branch sets eleven entries, and any member a branch does not set stays null.
        /// Order matters: DefaultOuter and ComboBoxOption take the object already stored for
        /// another entry, so that entry has to be set earlier in the same branch.
        /// </summary>
        private void InitializeBrushes()
        {
            string[] names = System.Enum.GetNames( typeof( InputThemeBrush ) );
            this.themeBrushes = new System.Drawing.Brush[ names.Length ];

            switch ( this.visualStyle )
            {
                // Unlike Office2007Blue and Office2007Silver, DefaultOuter here is a separate
                // white brush rather than the DefaultInner object.
                case VisualStyle.Office2007Black:
                {
                    this.SetThemeBrush( InputThemeBrush.DefaultInner, new SolidBrush( Color.FromArgb( 70, 70, 70 ) ) );
                    this.SetThemeBrush( InputThemeBrush.DefaultOuter, System.Drawing.Brushes.White );
                    this.SetThemeBrush( InputThemeBrush.ComboBoxOption, this.GetThemeBrush( InputThemeBrush.DefaultInner ) );
                    this.SetThemeBrush( InputThemeBrush.Disabled, new SolidBrush( Color.FromArgb( 167, 167, 167 ) ) );
                    this.SetThemeBrush( InputThemeBrush.GroupHeader, new SolidBrush( Color.FromArgb( 235, 235, 235 ) ) );
                    this.SetThemeBrush( InputThemeBrush.MenuGroupHeader, new SolidBrush( Color.FromArgb( 235, 235, 235 ) ) );
                    // The four-argument FromArgb with alpha 255 gives the same opaque colour as
                    // the three-argument form used elsewhere.
                    this.SetThemeBrush( InputThemeBrush.InputPanel, new SolidBrush( Color.FromArgb( 255, 70, 70, 70 ) ) );
                    this.SetThemeBrush( InputThemeBrush.InputSeparator, new SolidBrush( Color.FromArgb( 197, 197, 197 ) ) );
                    this.SetThemeBrush( InputThemeBrush.TextArea, new SolidBrush( Color.FromArgb( 232, 232, 232 ) ) );
                    this.SetThemeBrush( InputThemeBrush.TextAreaDisabled, new SolidBrush( Color.FromArgb( 239, 239, 239 ) ) );
                    this.SetThemeBrush( InputThemeBrush.TextAreaHot, System.Drawing.Brushes.White );
                }
                    break;

                case VisualStyle.Office2007Blue:
                {
                    this.SetThemeBrush( InputThemeBrush.DefaultInner, new SolidBrush( Color.FromArgb( 21, 66, 139 ) ) );
                    this.SetThemeBrush( InputThemeBrush.DefaultOuter, this.GetThemeBrush( InputThemeBrush.DefaultInner ) );
                    this.SetThemeBrush( InputThemeBrush.ComboBoxOption, this.GetThemeBrush( InputThemeBrush.DefaultInner ) );
                    this.SetThemeBrush( InputThemeBrush.Disabled, new SolidBrush( Color.FromArgb(167,167,167)) );
                    this.SetThemeBrush( InputThemeBrush.GroupHeader, new SolidBrush( Color.FromArgb( 221, 231, 238 ) ) );
                    this.SetThemeBrush( InputThemeBrush.MenuGroupHeader, new SolidBrush( Color.FromArgb( 221, 231, 238 ) ) );
                    this.SetThemeBrush( InputThemeBrush.InputPanel, new SolidBrush( Color.FromArgb( 255, 164, 195, 235 ) ) );
                    this.SetThemeBrush( InputThemeBrush.InputSeparator, new SolidBrush( Color.FromArgb( 119, 147, 185 ) ) );
                    this.SetThemeBrush( InputThemeBrush.TextArea, new SolidBrush( Color.FromArgb( 234, 242, 251 ) ) );
                    this.SetThemeBrush( InputThemeBrush.TextAreaDisabled, new SolidBrush( Color.FromArgb( 239, 239, 239 ) ) );
                    this.SetThemeBrush( InputThemeBrush.TextAreaHot, System.Drawing.Brushes.White );
                }
                    break;

                case VisualStyle.Office2007Silver:
                {
                    this.SetThemeBrush( InputThemeBrush.DefaultInner, new SolidBrush( Color.FromArgb( 76, 83, 92 ) ) );
                    this.SetThemeBrush( InputThemeBrush.DefaultOuter, this.GetThemeBrush( InputThemeBrush.DefaultInner ) );
                    this.SetThemeBrush( InputThemeBrush.ComboBoxOption, this.GetThemeBrush( InputThemeBrush.DefaultInner ) );
                    this.SetThemeBrush( InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(167,167,167)));
                    this.SetThemeBrush( InputThemeBrush.GroupHeader, new SolidBrush( Color.FromArgb( 235, 235, 235 ) ) );
                    this.SetThemeBrush( InputThemeBrush.MenuGroupHeader, new SolidBrush( Color.FromArgb( 235, 235, 235 ) ) );
                    this.SetThemeBrush( InputThemeBrush.InputPanel, new SolidBrush( Color.FromArgb( 255, 170, 174, 181 ) ) );
                    this.SetThemeBrush( InputThemeBrush.InputSeparator, new SolidBrush( Color.FromArgb( 235, 235, 235 ) ) );
                    this.SetThemeBrush( InputThemeBrush.TextArea, new SolidBrush( Color.FromArgb( 232, 234, 236 ) ) );
                    // In this palette the disabled and hot text areas are both Brushes.White, so
                    // only the fore brush tells a disabled text area apart.
                    this.SetThemeBrush( InputThemeBrush.TextAreaDisabled, System.Drawing.Brushes.White );
                    this.SetThemeBrush( InputThemeBrush.TextAreaHot, System.Drawing.Brushes.White );
                }
                    break;

                case VisualStyle.Office2010Black:
                {
                    this.SetThemeBrush( InputThemeBrush.DefaultInner, new SolidBrush( Color.FromArgb( 30, 30, 30 ) ) );
                    // As in Office2007Black, DefaultOuter is its own light brush here, not the
                    // DefaultInner object.
                    this.SetThemeBrush( InputThemeBrush.DefaultOuter, new SolidBrush( Color.FromArgb(226,226,226) ));
                    this.SetThemeBrush( InputThemeBrush.ComboBoxOption, this.GetThemeBrush( InputThemeBrush.DefaultInner ) );
                    this.SetThemeBrush( InputThemeBrush.Disabled, new SolidBrush( Color.FromArgb(94,94,94) ) );
                    this.SetThemeBrush( InputThemeBrush.GroupHeader, new SolidBrush( Color.FromArgb(180,180,180) ) );
                    this.SetThemeBrush( InputThemeBrush.MenuGroupHeader, new SolidBrush( Color.FromArgb(180,180,180) ) );
                    this.SetThemeBrush( InputThemeBrush.InputPanel, new SolidBrush( Color.FromArgb(255,139,139,139) ) );
                    this.SetThemeBrush( InputThemeBrush.InputSeparator, new SolidBrush( Color.FromArgb(82,82,82) ) );
                    this.SetThemeBrush( InputThemeBrush.TextArea, new SolidBrush( Color.FromArgb(204,204,204)) );
                    this.SetThemeBrush( InputThemeBrush.TextAreaDisabled, new SolidBrush( Color.FromArgb(176,176,176)) );
                    this.SetThemeBrush( InputThemeBrush.TextAreaHot, System.Drawing.Brushes.White );
                }
                    break;

                case VisualStyle.Office2010Blue:
                {
                    this.SetThemeBrush( InputThemeBrush.DefaultInner, new SolidBrush( Color.FromArgb( 30, 57, 91 ) ) );
                    this.SetThemeBrush( InputThemeBrush.DefaultOuter, this.GetThemeBrush( InputThemeBrush.DefaultInner ) );
                    this.SetThemeBrush( InputThemeBrush.ComboBoxOption, this.GetThemeBrush( InputThemeBrush.DefaultInner ) );
                    this.SetThemeBrush( InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(135,146,159)));
                    this.SetThemeBrush( InputThemeBrush.GroupHeader, new SolidBrush( Color.FromArgb(240,245,250) ) );
                    this.SetThemeBrush( InputThemeBrush.MenuGroupHeader, new SolidBrush( Color.FromArgb(240,245,250) ) );
                    this.SetThemeBrush( InputThemeBrush.InputPanel, new SolidBrush( Color.FromArgb(255,207,221,238) ) );
                    this.SetThemeBrush( InputThemeBrush.InputSeparator, new SolidBrush( Color.FromArgb(145,166,194) ) );
                    this.SetThemeBrush( InputThemeBrush.TextArea, new SolidBrush( Color.FromArgb(237,245,253) ) );
                    // TextAreaDisabled has the same colour values as TextArea here but is a
                    // separate brush object.
                    this.SetThemeBrush( InputThemeBrush.TextAreaDisabled, new SolidBrush( Color.FromArgb(237,245,253) ) );
                    this.SetThemeBrush( InputThemeBrush.TextAreaHot, System.Drawing.Brushes.White );
                }
                    break;

                case VisualStyle.Office2010Silver:
                {
                    this.SetThemeBrush( InputThemeBrush.DefaultInner, new SolidBrush( Color.FromArgb( 59, 59, 59 ) ) );
                    this.SetThemeBrush( InputThemeBrush.DefaultOuter, this.GetThemeBrush( InputThemeBrush.DefaultInner ) );
                    this.SetThemeBrush( InputThemeBrush.ComboBoxOption, this.GetThemeBrush( InputThemeBrush.DefaultInner ) );
                    this.SetThemeBrush( InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(152,152,152))  );
                    this.SetThemeBrush( InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(206,211,216))  );
                    this.SetThemeBrush( InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(206,211,216))  );
                    this.SetThemeBrush( InputThemeBrush.InputPanel, new SolidBrush( Color.FromArgb( 255, 233, 237, 241 ) ) );
                    this.SetThemeBrush( InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(191,195,199))  );
                    this.SetThemeBrush( InputThemeBrush.TextArea, new SolidBrush(Color.FromArgb(254,254,254))  );
                    this.SetThemeBrush( InputThemeBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(250,250,250))  );
                    this.SetThemeBrush( InputThemeBrush.TextAreaHot, System.Drawing.Brushes.White );
                }
                    break;

                case VisualStyle.Windows7:
                {
                    // The DefaultInner colour values match Office2010Blue, but the brush objects
                    // are separate.
                    this.SetThemeBrush( InputThemeBrush.DefaultInner, new SolidBrush( Color.FromArgb( 30, 57, 91 ) ) );
                    this.SetThemeBrush( InputThemeBrush.DefaultOuter, this.GetThemeBrush( InputThemeBrush.DefaultInner ) );
                    this.SetThemeBrush( InputThemeBrush.ComboBoxOption, this.GetThemeBrush( InputThemeBrush.DefaultInner ) );
                    this.SetThemeBrush( InputThemeBrush.Disabled, new SolidBrush(Color.FromArgb(141,141,141)) );
                    this.SetThemeBrush( InputThemeBrush.GroupHeader, new SolidBrush(Color.FromArgb(225,232,237))   );
                    this.SetThemeBrush( InputThemeBrush.MenuGroupHeader, new SolidBrush(Color.FromArgb(225,232,237))   );
                    this.SetThemeBrush( InputThemeBrush.InputPanel, new SolidBrush( Color.FromArgb( 255, 197, 207, 223 ) ) );
                    this.SetThemeBrush( InputThemeBrush.InputSeparator, new SolidBrush(Color.FromArgb(138,156,184)) );
                    this.SetThemeBrush( InputThemeBrush.TextArea, new SolidBrush(Color.FromArgb(243,247,252))  );
                    this.SetThemeBrush( InputThemeBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(250,250,250))  );
                    this.SetThemeBrush( InputThemeBrush.TextAreaHot, System.Drawing.Brushes.White );
                }
                    break;

                // Reached for System and for any value without its own case. The system colours
                // are turned into plain ARGB values read now, and the cached theme keeps them even
                // if the system colours change later.
                default:
                {
                    this.SetThemeBrush( InputThemeBrush.DefaultOuter,
                            new SolidBrush( Color.FromArgb( System.Drawing.SystemColors.ControlText.ToArgb() ) ) );
                    // The combo box option text shares the ControlText brush in this branch, not
                    // DefaultInner.
                    this.SetThemeBrush( InputThemeBrush.ComboBoxOption, this.GetThemeBrush( InputThemeBrush.DefaultOuter ) );
                    this.SetThemeBrush( InputThemeBrush.Disabled,
                            new SolidBrush( Color.FromArgb( System.Drawing.SystemColors.GrayText.ToArgb() ) ) );
                    this.SetThemeBrush( InputThemeBrush.GroupHeader, new SolidBrush( Color.FromArgb( 215, 227, 240 ) ) );
                    this.SetThemeBrush( InputThemeBrush.MenuGroupHeader, new SolidBrush( Color.FromArgb( 238, 240, 246 ) ) );
                    this.SetThemeBrush( InputThemeBrush.InputSeparator, new SolidBrush( Color.FromArgb( 160, 160, 180 ) ) );
                    // ToArgb packs alpha, red, green and blue into one int, so opaque white
                    // (255,255,255,255) is 0xFFFFFFFF, which reads as -1. A white window takes the
                    // first branch: inner text shares the ControlText brush and the panel gets a
                    // fixed (240,240,240) fill. Any other colour is stored in windowColor, fills
                    // the panel, and inner text becomes black.
                    int nc = System.Drawing.SystemColors.Window.ToArgb();

                    if ( nc == -1 )
                    {
                        this.SetThemeBrush( InputThemeBrush.DefaultInner, this.GetThemeBrush( InputThemeBrush.DefaultOuter ) );
                        this.SetThemeBrush( InputThemeBrush.InputPanel, new SolidBrush( Color.FromArgb( 255, 240, 240, 240 ) ) );
                    }
                    else
                    {
                        this.windowColor = Color.FromArgb(nc);
                        this.SetThemeBrush( InputThemeBrush.InputPanel, new SolidBrush( this.windowColor ) );
                        this.SetThemeBrush( InputThemeBrush.DefaultInner, System.Drawing.Brushes.Black );
                    }

                    // The three text area brushes are white in this branch whatever the window
                    // colour is.
                    this.SetThemeBrush( InputThemeBrush.TextArea, System.Drawing.Brushes.White );
                    this.SetThemeBrush( InputThemeBrush.TextAreaDisabled, System.Drawing.Brushes.White );
                    this.SetThemeBrush( InputThemeBrush.TextAreaHot, System.Drawing.Brushes.White );
                }
                    break;
            }
        }

        /// <summary>
        /// Returns the stored brush object, or null for an entry the active branch did not set. The
        /// same Brush instance can sit in several table entries and in many styles at once.
        /// </summary>
        internal System.Drawing.Brush GetThemeBrush( InputThemeBrush eInputThemeBrush )
        {
            return this.themeBrushes[ ( int ) eInputThemeBrush ];
        }

        /// <summary>
        /// Called only from InitializeBrushes. It replaces the table entry and does not touch
        /// styles that already hold the previous brush.
        /// </summary>
        private void SetThemeBrush( InputThemeBrush eInputThemeBrush, System.Drawing.Brush oBrush )
        {
            this.themeBrushes[ ( int ) eInputThemeBrush ] = oBrush;
        }

        /// <summary>
        /// A fixed component name given to the base Theme, the same for every visual style.
        /// </summary>
        protected override string GetComponentType()
        {
            return "C1InputPanel";
        }

        /// <summary>
        /// Writes three grouping elements, each with one WriteImage entry per image under a fixed
        /// name. The names and slot numbers must match ReadCustomContent. An element renamed on
        /// only one side still saves but is skipped on load, leaving the constructor's image in
        /// place.
        /// </summary>
        protected override void WriteCustomContent( System.Xml.XmlWriter oXw )
        {
            oXw.WriteStartElement( "CheckBoxImages" );

            // Slots 1 to 12 in renderer order; slot 0 is not written, in line with it never being
            // filled.
            this.WriteImage( oXw, "UncheckedNormal", this.checkBoxImages[ 1 ] );
            this.WriteImage( oXw, "UncheckedHot", this.checkBoxImages[ 2 ] );
            this.WriteImage( oXw, "UncheckedPressed", this.checkBoxImages[ 3 ] );
            this.WriteImage( oXw, "UncheckedDisabled", this.checkBoxImages[ 4 ] );
            this.WriteImage( oXw, "CheckedNormal", this.checkBoxImages[ 5 ] );
            this.WriteImage( oXw, "CheckedHot", this.checkBoxImages[ 6 ] );
            this.WriteImage( oXw, "CheckedPressed", this.checkBoxImages[ 7 ] );
            this.WriteImage( oXw, "CheckedDisabled", this.checkBoxImages[ 8 ] );
            this.WriteImage( oXw, "MixedNormal", this.checkBoxImages[ 9 ] );
            this.WriteImage( oXw, "MixedHot", this.checkBoxImages[ 10 ] );
            this.WriteImage( oXw, "MixedPressed", this.checkBoxImages[ 11 ] );
            this.WriteImage( oXw, "MixedDisabled", this.checkBoxImages[ 12 ] );

            oXw.WriteEndElement();

            oXw.WriteStartElement( "RadioButtonImages" );

            this.WriteImage( oXw, "UncheckedNormal", this.radioButtonImages[ 1 ] );
            this.WriteImage( oXw, "UncheckedHot", this.radioButtonImages[ 2 ] );
            this.WriteImage( oXw, "UncheckedPressed", this.radioButtonImages[ 3 ] );
            this.WriteImage( oXw, "UncheckedDisabled", this.radioButtonImages[ 4 ] );
            this.WriteImage( oXw, "CheckedNormal", this.radioButtonImages[ 5 ] );
            this.WriteImage( oXw, "CheckedHot", this.radioButtonImages[ 6 ] );
            this.WriteImage( oXw, "CheckedPressed", this.radioButtonImages[ 7 ] );
            this.WriteImage( oXw, "CheckedDisabled", this.radioButtonImages[ 8 ] );

            oXw.WriteEndElement();

            oXw.WriteStartElement( "MiscImages" );

            this.WriteImage( oXw, "MenuPopupBackground", this.menuPopupBackground );
            this.WriteImage( oXw, "ComboBoxPopupBackground", this.comboBoxPopupBackground );
            this.WriteImage( oXw, "SplitButtonLightHot", this.splitButtonLightHot );

            this.WriteImage( oXw, "HScrollButtonNormal", this.hScrollButtonNormal );
            // The hot scroll images are saved under ScHot names, and ReadCustomContent uses the
            // same spelling, so both sides change together.
            this.WriteImage( oXw, "HScrollButtonScHot", this.hScrollButtonHot );
            this.WriteImage( oXw, "HScrollThumbNormal", this.hScrollThumbNormal );
            this.WriteImage( oXw, "HScrollThumbScHot", this.hScrollThumbHot );
            this.WriteImage( oXw, "HThumbGripperNormal", this.hThumbGripperNormal );

            this.WriteImage( oXw, "VScrollButtonNormal", this.vScrollButtonNormal );
            this.WriteImage( oXw, "VScrollButtonScHot", this.vScrollButtonHot );
            this.WriteImage( oXw, "VScrollThumbNormal", this.vScrollThumbNormal );
            this.WriteImage( oXw, "VScrollThumbScHot", this.vScrollThumbHot );
            this.WriteImage( oXw, "VThumbGripperNormal", this.vThumbGripperNormal );

            this.WriteImage( oXw, "ComboBoxItemHot", this.comboBoxItemHot );
            this.WriteImage( oXw, "ComboBoxDropDown", this.comboBoxDropDown );
            this.WriteImage( oXw, "ComboBoxDropDownDisabled", this.comboBoxDropDownDisabled );
            this.WriteImage( oXw, "ComboBoxDropDownEditorHot", this.comboBoxDropDownEditorHot );
            this.WriteImage( oXw, "ComboBoxDropDownHot", this.comboBoxDropDownHot );
            this.WriteImage( oXw, "ComboBoxDropDownPressed", this.comboBoxDropDownPressed );

            this.WriteImage( oXw, "ComboBoxTextArea", this.comboBoxTextArea );
            this.WriteImage( oXw, "ComboBoxTextAreaDisabled", this.comboBoxTextAreaDisabled );
            this.WriteImage( oXw, "ComboBoxTextAreaHot", this.comboBoxTextAreaHot );

            this.WriteImage( oXw, "TextBoxArea", this.textBoxArea );
            this.WriteImage( oXw, "TextBoxAreaDisabled", this.textBoxAreaDisabled );
            this.WriteImage( oXw, "TextBoxAreaHot", this.textBoxAreaHot );

            this.WriteImage( oXw, "SpinUpHot", this.spinUpHot );
            this.WriteImage( oXw, "SpinUpLightHot", this.spinUpLightHot );
            this.WriteImage( oXw, "SpinUpPressed", this.spinUpPressed );
            this.WriteImage( oXw, "SpinDownHot", this.spinDownHot );
            this.WriteImage( oXw, "SpinDownLightHot", this.spinDownLightHot );
            this.WriteImage( oXw, "SpinDownPressed", this.spinDownPressed );

            this.WriteImage( oXw, "GroupCollapsed", this.groupCollapsedImage );
            this.WriteImage( oXw, "GroupExpanded", this.groupExpandedImage );

            this.WriteImage( oXw, "SliderHorizontalTick", this.sliderHorizontalTick );
            this.WriteImage( oXw, "SliderVerticalTick", this.sliderVerticalTick );

            oXw.WriteEndElement();
        }

        /// <summary>
        /// Restores in two phases. First the images are read from the three grouping elements: a
        /// group whose element is absent is skipped whole, and an image whose child element is
        /// absent keeps its current value. Then the eight style arrays are rebound to base
        /// collection entries found under the prefixed keys the constructor used.
        /// </summary>
        protected override void ReadCustomContent( XmlNode oRootNode )
        {
            // SelectSingleNode with a bare name returns the first child element of that name under
            // the root, or null when there is none.
            XmlNode oXmlNode = oRootNode.SelectSingleNode( "CheckBoxImages" );

            if ( oXmlNode != null )
            {
                this.ReadImageNode( oXmlNode, "UncheckedNormal", ref this.checkBoxImages[ 1 ] );
                this.ReadImageNode( oXmlNode, "UncheckedHot", ref this.checkBoxImages[ 2 ] );
                this.ReadImageNode( oXmlNode, "UncheckedPressed", ref this.checkBoxImages[ 3 ] );
                this.ReadImageNode( oXmlNode, "UncheckedDisabled", ref this.checkBoxImages[ 4 ] );
                this.ReadImageNode( oXmlNode, "CheckedNormal", ref this.checkBoxImages[ 5 ] );
                this.ReadImageNode( oXmlNode, "CheckedHot", ref this.checkBoxImages[ 6 ] );
                this.ReadImageNode( oXmlNode, "CheckedPressed", ref this.checkBoxImages[ 7 ] );
                this.ReadImageNode( oXmlNode, "CheckedDisabled", ref this.checkBoxImages[ 8 ] );
                this.ReadImageNode( oXmlNode, "MixedNormal", ref this.checkBoxImages[ 9 ] );
                this.ReadImageNode( oXmlNode, "MixedHot", ref this.checkBoxImages[ 10 ] );
                this.ReadImageNode( oXmlNode, "MixedPressed", ref this.checkBoxImages[ 11 ] );
                this.ReadImageNode( oXmlNode, "MixedDisabled", ref this.checkBoxImages[ 12 ] );
            }

            XmlNode oXmlRbNode = oRootNode.SelectSingleNode( "RadioButtonImages" );

            if ( oXmlRbNode != null )
            {
                this.ReadImageNode( oXmlRbNode, "UncheckedNormal", ref this.radioButtonImages[ 1 ] );
                this.ReadImageNode( oXmlRbNode, "UncheckedHot", ref this.radioButtonImages[ 2 ] );
                this.ReadImageNode( oXmlRbNode, "UncheckedPressed", ref this.radioButtonImages[ 3 ] );
                this.ReadImageNode( oXmlRbNode, "UncheckedDisabled", ref this.radioButtonImages[ 4 ] );
                this.ReadImageNode( oXmlRbNode, "CheckedNormal", ref this.radioButtonImages[ 5 ] );
                this.ReadImageNode( oXmlRbNode, "CheckedHot", ref this.radioButtonImages[ 6 ] );
                this.ReadImageNode( oXmlRbNode, "CheckedPressed", ref this.radioButtonImages[ 7 ] );
                this.ReadImageNode( oXmlRbNode, "CheckedDisabled", ref this.radioButtonImages[ 8 ] );
            }

            XmlNode oXmlMiscNode = oRootNode.SelectSingleNode( "MiscImages" );

            if ( oXmlMiscNode != null )
            {
                this.ReadImageNode( oXmlMiscNode, "MenuPopupBackground", ref this.menuPopupBackground );
                this.ReadImageNode( oXmlMiscNode, "ComboBoxPopupBackground", ref this.comboBoxPopupBackground );
                this.ReadImageNode( oXmlMiscNode, "SplitButtonLightHot", ref this.splitButtonLightHot );

                this.ReadImageNode( oXmlMiscNode, "HScrollButtonNormal", ref this.hScrollButtonNormal );
                this.ReadImageNode( oXmlMiscNode, "HScrollButtonScHot", ref this.hScrollButtonHot );
                this.ReadImageNode( oXmlMiscNode, "HScrollThumbNormal", ref this.hScrollThumbNormal );
                this.ReadImageNode( oXmlMiscNode, "HScrollThumbScHot", ref this.hScrollThumbHot );
                this.ReadImageNode( oXmlMiscNode, "HThumbGripperNormal", ref this.hThumbGripperNormal );

                this.ReadImageNode( oXmlMiscNode, "VScrollButtonNormal", ref this.vScrollButtonNormal );
                this.ReadImageNode( oXmlMiscNode, "VScrollButtonScHot", ref this.vScrollButtonHot );
                this.ReadImageNode( oXmlMiscNode, "VScrollThumbNormal", ref this.vScrollThumbNormal );
                this.ReadImageNode( oXmlMiscNode, "VScrollThumbScHot", ref this.vScrollThumbHot );
                this.ReadImageNode( oXmlMiscNode, "VThumbGripperNormal", ref this.vThumbGripperNormal );

                this.ReadImageNode( oXmlMiscNode, "ComboBoxItemHot", ref this.comboBoxItemHot );
                this.ReadImageNode( oXmlMiscNode, "ComboBoxDropDown", ref this.comboBoxDropDown );
                this.ReadImageNode( oXmlMiscNode, "ComboBoxDropDownDisabled", ref this.comboBoxDropDownDisabled );
                this.ReadImageNode( oXmlMiscNode, "ComboBoxDropDownEditorHot", ref this.comboBoxDropDownEditorHot );
                this.ReadImageNode( oXmlMiscNode, "ComboBoxDropDownHot", ref this.comboBoxDropDownHot );
                this.ReadImageNode( oXmlMiscNode, "ComboBoxDropDownPressed", ref this.comboBoxDropDownPressed );

                this.ReadImageNode( oXmlMiscNode, "ComboBoxTextArea", ref this.comboBoxTextArea );
                this.ReadImageNode( oXmlMiscNode, "ComboBoxTextAreaDisabled", ref this.comboBoxTextAreaDisabled );
                this.ReadImageNode( oXmlMiscNode, "ComboBoxTextAreaHot", ref this.comboBoxTextAreaHot );

                this.ReadImageNode( oXmlMiscNode, "TextBoxArea", ref this.textBoxArea );
                this.ReadImageNode( oXmlMiscNode, "TextBoxAreaDisabled", ref this.textBoxAreaDisabled );
                this.ReadImageNode( oXmlMiscNode, "TextBoxAreaHot", ref this.textBoxAreaHot );

                this.ReadImageNode( oXmlMiscNode, "SpinUpHot", ref this.spinUpHot );
                this.ReadImageNode( oXmlMiscNode, "SpinUpLightHot", ref this.spinUpLightHot );
                this.ReadImageNode( oXmlMiscNode, "SpinUpPressed", ref this.spinUpPressed );
                this.ReadImageNode( oXmlMiscNode, "SpinDownHot", ref this.spinDownHot );
                this.ReadImageNode( oXmlMiscNode, "SpinDownLightHot", ref this.spinDownLightHot );
                this.ReadImageNode( oXmlMiscNode, "SpinDownPressed", ref this.spinDownPressed );

                this.ReadImageNode( oXmlMiscNode, "GroupCollapsed", ref this.groupCollapsedImage );
                this.ReadImageNode( oXmlMiscNode, "GroupExpanded", ref this.groupExpandedImage );

                this.ReadImageNode( oXmlMiscNode, "SliderHorizontalTick", ref this.sliderHorizontalTick );
                this.ReadImageNode( oXmlMiscNode, "SliderVerticalTick", ref this.sliderVerticalTick );
            }

            // For each CoreStyles name, Core_ plus the name is looked up, and a found entry
            // replaces the slot at the same index. The name order from Enum.GetNames has to line
            // up with the integer values, as in the constructor. Example: if the collection holds
            // Core_InputPanel, GetCoreStyle(CoreStyles.InputPanel) returns that entry afterwards.
            string[] asNames = System.Enum.GetNames( typeof( CoreStyles ) );

            for ( int nIndex = 0; nIndex < asNames.Length; nIndex++ )
            {
                System.String oS = "Core_" + asNames[ nIndex ];

                if ( this.Contains( oS ) == true )
                {
                    this.coreStyles[ nIndex ] = this[ oS ];
                }
            }

            // The remaining seven loops repeat the core rebinding with their own prefixes. A key
            // absent from the collection leaves the constructor's style in that slot.
            asNames = System.Enum.GetNames( typeof( ComboBoxStyles ) );

            for ( int nIndex = 0; nIndex < asNames.Length; nIndex++ )
            {
                System.String oS = "ComboBox_" + asNames[ nIndex ];

                if ( this.Contains( oS ) == true )
                {
                    this.comboBoxStyles[ nIndex ] = this[ oS ];
                }
            }

            asNames = System.Enum.GetNames( typeof( GroupStyles ) );

            for ( int nIndex = 0; nIndex < asNames.Length; nIndex++ )
            {
                System.String oS = "Group_" + asNames[ nIndex ];

                if ( this.Contains( oS ) == true )
                {
                    this.groupStyles[ nIndex ] = this[ oS ];
                }
            }

            asNames = System.Enum.GetNames( typeof( MenuStyles ) );

            for ( int nIndex = 0; nIndex < asNames.Length; nIndex++ )
            {
                System.String oS = "Menu_" + asNames[ nIndex ];

                if ( this.Contains( oS ) == true )
                {
                    this.menuStyles[ nIndex ] = this[ oS ];
                }
            }

            asNames = System.Enum.GetNames( typeof( NavigatorStyles ) );

            for ( int nIndex = 0; nIndex < asNames.Length; nIndex++ )
            {
                System.String oS = "Navigator_" + asNames[ nIndex ];

                if ( this.Contains( oS ) == true )
                {
                    this.navigatorStyles[ nIndex ] = this[ oS ];
                }
            }

            asNames = System.Enum.GetNames( typeof( ScrollBarStyles ) );

            for ( int nIndex = 0; nIndex < asNames.Length; nIndex++ )
            {
                System.String oS = "ScrollBar_" + asNames[ nIndex ];

                if ( this.Contains( oS ) == true )
                {
                    this.scrollBarStyles[ nIndex ] = this[ oS ];
                }
            }

            asNames = System.Enum.GetNames( typeof( CalendarStyles ) );

            for ( int nIndex = 0; nIndex < asNames.Length; nIndex++ )
            {
                System.String oS = "Calendar_" + asNames[ nIndex ];

                if ( this.Contains( oS ) == true )
                {
                    this.calendarStyles[ nIndex ] = this[ oS ];
                }
            }

            asNames = System.Enum.GetNames( typeof( TrackBarStyles ) );

            for ( int nIndex = 0; nIndex < asNames.Length; nIndex++ )
            {
                System.String oS = "TrackBar_" + asNames[ nIndex ];

                if ( this.Contains( oS ) == true )
                {
                    this.trackBarStyles[ nIndex ] = this[ oS ];
                }
            }
        }

        /// <summary>
        /// Assigns through ref only when the named child exists, so an absent element leaves the
        /// field or array slot as it was. A present element replaces it with whatever ReadImage
        /// returns.
        /// </summary>
        private void ReadImageNode( XmlNode oXmlRootNode, string sNodeName, ref Image oImage )
        {
            XmlNode oXmlNode = oXmlRootNode.SelectSingleNode( sNodeName );

            if ( oXmlNode != null )
            {
                oImage = this.ReadImage( oXmlNode );
            }
        }
    }
}
