/*
 * Fills hash tables supplied by the caller with Korean or Chinese translations of designer text.
 * Which language is used depends on how the culture name begins. One static method adds four kinds
 * of entries: category names, member descriptions keyed "Type.Member", general strings, and one
 * nested table per dialog, stored in formStrings under the dialog's name. Each key is the exact
 * English source text and each value is its translation. Nothing is returned or kept in static
 * state, so all results live only in the caller's tables.
 */
namespace Util.Localization {
    using System;
    using System.Collections;

    /// <summary>
    /// The class has no fields and only one static method, so it keeps nothing between calls.
    /// Whatever one call adds stays only in the tables that call was given.
    /// </summary>
    internal class LocalizedStringTables {
        /// <summary>
        /// Preconditions: a null cultureName throws NullReferenceException at the first StartsWith,
        /// before any table is touched. A null table throws only once the chosen branch first adds
        /// to it, which for categories is the very first Add. Hashtable.Add throws
        /// ArgumentException when the key is already present. That means the same four tables
        /// cannot be filled twice, and entries added before such an exception stay in place.
        /// </summary>
        internal static void AddLocalizedStrings(Hashtable descriptions, Hashtable categories, Hashtable strings, Hashtable formStrings, string cultureName) {
            // StartsWith(string) compares using the current culture and is case-sensitive. So "ko"
            // and "ko-KR" enter this branch, while "KO-KR" does not. The two language tests are
            // separate if statements rather than else-if. Because no string can begin with both
            // "ko" and "zh", at most one branch adds entries. A name such as "en-US" matches
            // neither test, and the method returns with all four tables unchanged.
            if (cultureName.StartsWith("ko")) {
                // InputPanelDesigner
                categories.Add("Appearance", "외관");
                // Sixteen category names are added, and the Chinese branch adds the same sixteen
                // keys. Lookups use default string equality, which is ordinal and case-sensitive.
                // A caller must therefore pass exactly "Drag Drop", "Drop-Down" or "Property
                // Changed", with this spacing and hyphen. Otherwise no translation is found in
                // this table.
                categories.Add("Data", "데이터");
                categories.Add("Design", "디자인");
                categories.Add("Behavior", "행동");
                categories.Add("Action", "실행");
                categories.Add("Layout", "레이아웃");
                categories.Add("Localization", "현지화");
                categories.Add("Property Changed", "속성 변경");
                categories.Add("Focus", "초점");
                categories.Add("Key", "키");
                categories.Add("Mouse", "마우스");
                categories.Add("Drag Drop", "드래그 드롭");
                categories.Add("ToolTips", "도구설명");
                categories.Add("Images", "이미지");
                categories.Add("Format", "형식");
                categories.Add("Drop-Down", "드롭 다운");

                // Descriptions
                // InputPanel
                descriptions.Add("C1InputPanel", "컨테이너 컨트롤로 사용자는 강력한 데이터 입력 응용프로그램을 생성할 수 있습니다.");
                // The bare key on the line above describes the panel type itself. Every other key
                // here has the form type name, a dot, then a member name. Properties and events
                // share one table: ToolTipLinkClicked is an event, VisualStyle is a property. So
                // one member name can appear only once per type prefix, or Add throws.
                descriptions.Add("C1InputPanel.VisualStyle", "입력 패널 컨트롤의 시각적 스타일");
                descriptions.Add("C1InputPanel.BorderThickness", "경계의 두께");
                descriptions.Add("C1InputPanel.BorderColor", "경계의 색상");
                descriptions.Add("C1InputPanel.ErrorFrameThickness", "잘못된 입력에 대한 시각적 경고의 경계의 두께.");
                descriptions.Add("C1InputPanel.ErrorFrameColor", "잘못된 입력에 대한 시각적 경고에 사용되는 색상.");
                descriptions.Add("C1InputPanel.ImageList", "입력 패널에 표시하기 위한 이미지를 가져오는 ImageList.");
                descriptions.Add("C1InputPanel.ChildSpacing", "입력 컴포넌트 사이의 간격.");
                descriptions.Add("C1InputPanel.GroupIndent", "그룹 내에서 입력 컴포넌트 앞의 들여쓰기.");
                descriptions.Add("C1InputPanel.Padding", "입력 패널의 내부 간격.");
                descriptions.Add("C1InputPanel.ForceScrollBars", "스크롤 바가 필요 없는 경우에도 표시되어야 하는지 여부를 나타냅니다.");
                descriptions.Add("C1InputPanel.SmoothScrolling", "패널을 부드럽게 스크롤 하는지 여부를 나타냅니다.");
                descriptions.Add("C1InputPanel.MouseWheelEdit", "사용자가 마우스 휠을 사용하여 입력 컴포넌트에서 데이터 값을 변경할 수 있는지 여부를 나타냅니다.");
                descriptions.Add("C1InputPanel.ReadOnly", "패널이 읽기 전용 모드에서 작동하는지 여부를 나타냅니다.");
                descriptions.Add("C1InputPanel.ToolTipSettings", "내장 도구설명의 속성.");
                descriptions.Add("C1InputPanel.Items", "패널 상의 입력 컴포넌트의 모음.");
                descriptions.Add("C1InputPanel.DataMember", "DataSource 객체에서 패널이 표시해야 하는 특정 목록.");
                descriptions.Add("C1InputPanel.DataSource", "패널에 대한 데이터 소스 객체.");
                descriptions.Add("C1InputPanel.ToolTipLinkClicked", "사용자가 도구설명에서 하이퍼링크를 클릭한 후 발생합니다.");

                // InputButton
                descriptions.Add("InputButton.CheckOnClick", "버튼을 클릭했을 때 그 눌러진 상태를 토글 해야 하는지 여부를 나타냅니다.");
                // These are the button entries. The ImageAlign and ImageScaling texts refer to the
                // ImageSize property by its English name, and the Korean text keeps 'ImageSize'
                // unchanged so it matches the name a property grid shows. CheckOnClick, Pressed
                // and PressedChanged describe one toggle state and the event raised when it
                // changes.
                descriptions.Add("InputButton.Pressed", "버튼이 눌러졌는지 여부를 나타냅니다.");
                descriptions.Add("InputButton.DialogResult", "마우스를 클릭하여 모달 양식으로 만들어진 대화 상자 결과물.");
                descriptions.Add("InputButton.AutoEllipsis", "이 버튼의 너비 이상으로 확장하는 텍스트의 자동 처리를 활성화 합니다.");
                descriptions.Add("InputButton.Image", "이 버튼과 연결된 이미지.");
                descriptions.Add("InputButton.ImageIndex", "ImageList 안에서 이미지의 인덱스.");
                descriptions.Add("InputButton.ImageKey", "ImageList 안에서의 이미지 키.");
                descriptions.Add("InputButton.ImageSize", "버튼에 표시할 이미지의 크기.");
                descriptions.Add("InputButton.ImageAlign", "ImageSize 속성에 의해 지정한 경계 내 이미지의 정렬.");
                descriptions.Add("InputButton.ImageScaling", "이미지를 'ImageSize' 내에 맞추기 위한 크기조절을 하는 방법을 나타냅니다.");
                descriptions.Add("InputButton.PressedChanged", "Pressed 속성이 변경할 때 발생됩니다.");

                // InputCheckBox
                descriptions.Add("InputCheckBox.ThreeState", "InputCheckBox가 두 개의 체크 상태 대신에 세 개를 허용하는지 여부를 나타냅니다.");
                // Hashtable does no prefix or inheritance matching. So
                // "InputCheckBox.AutoEllipsis" is a separate entry from
                // "InputButton.AutoEllipsis", "InputComboBox.AutoEllipsis",
                // "InputMenu.AutoEllipsis", "InputRadioButton.AutoEllipsis" and
                // "InputLabel.AutoEllipsis". Editing one of these texts leaves the others as they
                // are, and a lookup must use the exact type prefix used here.
                descriptions.Add("InputCheckBox.Checked", "컴포너트가 체크 된 상태에 있는지 여부를 나타냅니다.");
                descriptions.Add("InputCheckBox.CheckState", "컴포넌트의 상태를 지정합니다.");
                descriptions.Add("InputCheckBox.CheckAlign", "컴포넌트 내에서 체크 상자를 두어야 하는 장소를 지정합니다.");
                descriptions.Add("InputCheckBox.AutoEllipsis", "컴포넌트의 너비를 넘어 확장하는 텍스트의 자동 처리를 활성화 합니다.");
                descriptions.Add("InputCheckBox.CheckedChanged", "Checked 속성의 값이 변경될 때 발생됩니다.");

                // InputComboBox
                descriptions.Add("InputComboBox.DataSource", "InputComboBox에 대한 데이터 소스 객체.");
                // This group mixes properties with their change events, such as DataSource and
                // DataSourceChanged, or DisplayMember and DisplayMemberChanged. A new bindable
                // property that gets a matching event needs two keys here and two in the Chinese
                // branch. Otherwise one culture shows a description the other lacks.
                descriptions.Add("InputComboBox.DisplayMember", "이 InputComboBox에 대해 표시할 속성.");
                descriptions.Add("InputComboBox.ValueMember", "InputComboBox에 있는 항목에서 실제 값으로 사용하기 위한 속성.");
                descriptions.Add("InputComboBox.FormattingEnabled", "InputComboBox의 DisplayMember 속성에 포맷을 적용할지 여부를 나타냅니다.");
                descriptions.Add("InputComboBox.UpdateListPosition", "SelectedIndex의 변경 시 하위에 있는 CurrencyManager의 Position 속성이 업데이트 되는지 여부를 나타냅니다.");
                descriptions.Add("InputComboBox.DropDownStyle", "InputComboBox의 스타일을 지정합니다.");
                descriptions.Add("InputComboBox.AutoCompleteMode", "InputComboBox에 대한 자동 완료가 작동하는 방법을 제어하는 옵션.");
                descriptions.Add("InputComboBox.Items", "InputComboBox에서 항목의 모음.");
                descriptions.Add("InputComboBox.AutoEllipsis", "컴포넌트의 너비를 넘어 확장하는 텍스트의 자동 처리를 활성화 합니다.");
                descriptions.Add("InputComboBox.MaxLength", "이 InputComboBox 내 Text 속성에 있는 문자열의 최대 길이.");
                descriptions.Add("InputComboBox.TextAlign", "InputComboBox 내에서 텍스트가 정렬되는 방법을 지정합니다.");
                descriptions.Add("InputComboBox.MaxDropDownItems", "드롭다운 목록에서 표시되는 항목의 최대 개수.");
                descriptions.Add("InputComboBox.GripHandleVisible", "드롭다운 목록의 크기 조절이 가능한지 여부를 나타냅니다.");
                descriptions.Add("InputComboBox.MismatchValueErrorText", "입력한 텍스트가 조회 테이블의 어떤 열과도 일치하지 않을 때 나타나는 메시지.");
                descriptions.Add("InputComboBox.ReadOnly", "컴포넌트의 내용을 변경할 수 있는지 여부를 나타냅니다.");
                descriptions.Add("InputComboBox.DataSourceChanged", "DataSource 속성이 변경될 때 발생됩니다.");
                descriptions.Add("InputComboBox.DisplayMemberChanged", "DisplayMember 속성이 변경될 때 발생됩니다.");
                descriptions.Add("InputComboBox.ValueMemberChanged", "ValueMember 속성이 변경될 때 발생됩니다.");
                descriptions.Add("InputComboBox.SelectedValueChanged", "SelectedValue 속성이 변경될 때 발생됩니다.");
                descriptions.Add("InputComboBox.FormattingEnabledChanged", "FormattingEnabled 속성이 변경될 때 발생됩니다.");
                // "InputComboBox.Format" describes formatting the display value of a bound combo
                // box. The ".Format" keys under the date, time and numeric pickers describe format
                // strings instead. The key alone does not say whether a member is an event or a
                // property, so the text has to be checked before reusing a description.
                descriptions.Add("InputComboBox.Format", "데이터 소스에 바인딩 된 InputComboBox에 있는 표시 값을 포맷합니다.");
                descriptions.Add("InputComboBox.SelectedIndexChanged", "SelectedIndex 속성의 값이 변경될 때 발생됩니다.");
                descriptions.Add("InputComboBox.HighlightedIndexChanged", "HighlightedIndex 속성의 값이 변경될 때 발생됩니다.");

                // InputComponent
                descriptions.Add("InputComponent.DataBindings", "컴포넌트에 대한 데이터 바인딩 모음의 참조를 가져옵니다.");
                // These are the entries for the shared component members. The Height and Width
                // texts tell users that -1 makes the size computed automatically. The
                // DisableOnNoData text gives the empty-source case as "CurrencyManager.Count = 0".
                // If either rule changes, both this text and the Chinese text for the same key
                // have to be edited.
                descriptions.Add("InputComponent.BoundValue", "이 컴포넌트와 연결된 바인딩 데이터 값을 가져오거나 설정합니다.");
                descriptions.Add("InputComponent.DataSource", "이 입력 컴포넌트에 대한 데이터 소스 객체.");
                descriptions.Add("InputComponent.DataField", "이 컴포넌트가 바인딩 된 데이터 소스의 필드.");
                descriptions.Add("InputComponent.DisableOnNoData", "컴포넌트가 빈 데이터 소스에 바인딩 된 경우 해당 컴포넌트는 비활성화 해야 하는지 여부를 나타냅니다. 예) CurrencyManager.Count = 0.");
                descriptions.Add("InputComponent.ElementHeight", "내부 요소의 높이.");
                descriptions.Add("InputComponent.ElementWidth", "내부 요소의 너비.");
                descriptions.Add("InputComponent.Height", "컴포넌트의 높이. 컴포넌트가 자동 계산 되게 하려면 -1로 설정합니다.");
                descriptions.Add("InputComponent.Width", "컴포넌트의 너비. 컴포넌트가 자동 계산 되게 하려면 -1로 설정합니다.");
                descriptions.Add("InputComponent.HorizontalAlign", "InputComponent 내에서 내용을 가로로 정렬하는 방법을 가져오거나 설정합니다.");
                descriptions.Add("InputComponent.VerticalAlign", "InputComponent 내에서 내용을 세로로 정렬하는 방법을 가져오거나 설정합니다.");
                descriptions.Add("InputComponent.Padding", "입력 컴포넌트에서 패딩을 지정합니다.");
                descriptions.Add("InputComponent.Enabled", "컴포넌트가 사용자 상호작용에 응할 수 있는지 여부를 나타냅니다.");
                descriptions.Add("InputComponent.Visibility", "컴포넌트의 표시 상태.");
                descriptions.Add("InputComponent.TabStop", "사용자가 TAB 키를 사용하여 이 컴포넌트에 초점을 둘 수 있는지 여부를 나타냅니다.");
                descriptions.Add("InputComponent.Break", "레이아웃이 컴포넌트 이후의 흐름을 깨어야 하는 방법을 지정합니다.");
                descriptions.Add("InputComponent.ToolTip", "이 컴포넌트에 대한 도구설명으로 나타나는 텍스트 (HTML 태그 선택 가능).");
                descriptions.Add("InputComponent.ErrorText", "선택적인 HTML 태그를 담고 있는 오류 설명 문자열.");
                descriptions.Add("InputComponent.Text", "이 컴포넌트와 연결된 텍스트");
                descriptions.Add("InputComponent.Bounds", "컴포넌트의 부모 내에 있는 컴포넌트의 위치를 가져옵니다.");
                descriptions.Add("InputComponent.Font", "InputComponent가 사용하는 글꼴.");
                descriptions.Add("InputComponent.FontPadding", "InputComponent가 텍스트 클리핑을 방지하기 위해 패딩을 사용해야 하는지 여부를 나타냅니다.");
                descriptions.Add("InputComponent.ForeColor", "InputComponent 내에서 표시하는 텍스트에 사용하는 Color.");
                descriptions.Add("InputComponent.Validating", "컴포넌트가 초점을 잃기 전에 컴포넌트의 내용을 검증하기 위해 발생됩니다.");
                descriptions.Add("InputComponent.Validated", "컴포넌트의 내용이 검증된 후에 발생됩니다.");
                // KeyDown and KeyPress have the same Korean text. Their keys are still different,
                // so both Add calls succeed; Hashtable rejects only duplicate keys, never
                // duplicate values.
                descriptions.Add("InputComponent.KeyDown", "컴포넌트에 초점이 있는 동안 키를 누를 때 발생됩니다.");
                descriptions.Add("InputComponent.KeyPress", "컴포넌트에 초점이 있는 동안 키를 누를 때 발생됩니다.");
                descriptions.Add("InputComponent.KeyUp", "컴포넌트에 초점이 있는 동안 키를 놓을 때 발생됩니다.");
                descriptions.Add("InputComponent.GotFocus", "컴포넌트가 초점을 받을 때 발생됩니다.");
                descriptions.Add("InputComponent.LostFocus", "컴포넌트가 초점을 잃을 때 발생됩니다.");
                descriptions.Add("InputComponent.Click", "컴포넌트가 클릭 될 때 발생됩니다.");
                descriptions.Add("InputComponent.DoubleClick", "컴포너트가 더블 클릭 될 때 발생됩니다.");
                descriptions.Add("InputComponent.ContextMenuShowing", "컨텍스트 메뉴가 나타나야 할 때 발생됩니다.");
                descriptions.Add("InputComponent.TextChanged", "Text 속성의 값을 변경할 때 발생됩니다.");
                descriptions.Add("InputComponent.BoundValueChanged", "BoundValue 속성의 값을 변경할 때 발생됩니다.");
                descriptions.Add("InputComponent.ChangeCommitted", "사용자가 컴포넌트 내용에 가한 변경을 확정할 때 발생됩니다.");
                descriptions.Add("InputComponent.ChangeCanceled", "사용자가 컴포넌트 내용에 가한 변경을 취소할 때 발생됩니다.");
                descriptions.Add("InputComponent.MouseDown", "사용자가 컴포넌트 위로 마우스 버튼을 누를 때 발생됩니다.");
                descriptions.Add("InputComponent.MouseMove", "사용자가 컴포넌트 위로 마우스를 움직일 때 발생됩니다.");
                descriptions.Add("InputComponent.MouseUp", "사용자가 컴포넌트 위에서 마우스를 놓을 때 발생됩니다.");
                descriptions.Add("InputComponent.MouseEnter", "마우스가 컴포넌트의 경계에 진입할 때 발생됩니다.");
                descriptions.Add("InputComponent.MouseLeave", "마우스가 컴포넌트의 경계를 떠날 때 때 발생됩니다.");

                // InputControlHost
                descriptions.Add("InputControlHost.BackColor", "호스트 대상 컨트롤의 배경 색상.");
                // The host entries describe the properties and events of the hosted control:
                // colours, background image, font, right-to-left, validation, drag and drop, and
                // painting. Each event name such as "DragDrop" or "QueryContinueDrag" is used with
                // the "InputControlHost." prefix. So they do not collide with members of the same
                // name on other types.
                descriptions.Add("InputControlHost.BackgroundImage", "호스트 대상 컨트롤에 사용되는 배경 이미지.");
                descriptions.Add("InputControlHost.BackgroundImageLayout", "호스트 대상 컨트롤에 사용되는 배경 이미지 레이아웃.");
                descriptions.Add("InputControlHost.ForeColor", "호스트 대상 컨트롤의 전경 색상으로, 텍스트를 표시하는데 사용됩니다.");
                descriptions.Add("InputControlHost.AllowDrop", "호스트 대상 컨트롤이 사용자가 그 위로 드래그 하는 데이터를 받아들일 수 있는지 여부를 나타냅니다.");
                descriptions.Add("InputControlHost.CausesValidation", "호스트 대상 컨트롤이 검증 이벤트를 발생시키는지 여부를 나타냅니다.");
                descriptions.Add("InputControlHost.Font", "호스트 대상 컨트롤 안에 있는 표시 텍스트에 사용되는 글꼴.");
                descriptions.Add("InputControlHost.RightToLeft", "호스트 대상 컨트롤이 RTL 언어에 대해 오른쪽에서 왼쪽 방향으로 그려야 하는지 여부를 나타냅니다.");
                descriptions.Add("InputControlHost.Resize", "호스트 대상 컨트롤의 크기를 조절할 때 발생됩니다.");
                descriptions.Add("InputControlHost.BackColorChanged", "BackColor 속성의 값을 변경할 때 발생됩니다.");
                descriptions.Add("InputControlHost.ForeColorChanged", "ForeColor 속성의 값을 변경할 때 발생됩니다.");
                descriptions.Add("InputControlHost.RightToLeftChanged", "RightToLeft 속성의 값을 변경할 때 발생됩니다.");
                descriptions.Add("InputControlHost.Enter", "호스트 대상 컨트롤이 입력될 때 발생됩니다.");
                descriptions.Add("InputControlHost.Leave", "입력 초점이 호스트 대상 컨트롤을 떠날 때 발생됩니다.");
                descriptions.Add("InputControlHost.MouseHover", "마우스 포인트가 호스트 대상 컨트롤 위를 배회할 때 발생됩니다.");
                descriptions.Add("InputControlHost.Paint", "호스트 대상 컨트롤이 다시 그려질 때 발생됩니다.");
                descriptions.Add("InputControlHost.VisibleChanged", "Visible 속성의 값을 변경할 때 발생됩니다.");
                descriptions.Add("InputControlHost.EnabledChanged", "Enabled 속성의 값을 변경할 때 발생됩니다.");
                descriptions.Add("InputControlHost.DragDrop", "사용자가 항목을 드래그 한고 마우스 버튼을 놓을 때 발생되며, 즉 해당 항목을 호스트 대상 컨트롤 내로 드롭해야 한다는 것을 나타냅니다.");
                descriptions.Add("InputControlHost.DragEnter", "사용자가 항목을 호스트 대상 컨트롤의 클라이언트 영역 안으로 드래그 할 때 발생됩니다.");
                descriptions.Add("InputControlHost.DragLeave", "사용자가 항목을 드래그 하고 마우스 포인터가 호스트 대상 컨트롤의 클라이언트 영역 위에 더 이상 있지 않을 때 발생됩니다.");
                descriptions.Add("InputControlHost.DragOver", "사용자가 항목을 호스트 대상 컨트롤의 클라이언트 영역 위로 드래그 할 때 발생됩니다.");
                descriptions.Add("InputControlHost.QueryContinueDrag", "드래그-앤-드롭 작업 중 발생되어, 드래그 소스가 드래그-앤-드롭 작업이 취소되어야 하는지 여부를 결정할 수 있게 해 줍니다.");
                descriptions.Add("InputControlHost.GiveFeedback", "드래그 작업 중에 발생됩니다.");

                // InputDataNavigator
                descriptions.Add("InputDataNavigator.DataSource", "이 InputDataNavigator에 대한 데이터 소스 객체.");
                // The navigator entries are the largest per-type group. Besides data-binding
                // members, they include show-flags for three optional buttons: Edit, Save and
                // Reload. There are also image layout settings, shared with the button and menu
                // entries, and a format string for the count label.
                descriptions.Add("InputDataNavigator.DataMember", "InputDataNavigator가 탬색하는 DataSource 객체 내에 있는 특정 목록.");
                descriptions.Add("InputDataNavigator.NavigatorItems", "InputDataNavigator 상에 어떤 항목이 나타나야 하는지 나타냅니다.");
                descriptions.Add("InputDataNavigator.ShowEditButton", "InputDataNavigator 상에 '편집' 버튼이 나타나야 하는지 여부를 나타냅니다.");
                descriptions.Add("InputDataNavigator.ShowSaveButton", "InputDataNavigator 상에 '데이터 저장' 버튼이 나타나야 하는지 여부를 나타냅니다.");
                descriptions.Add("InputDataNavigator.ShowReloadButton", "InputDataNavigator 상에 '데이터 재 로딩' 버튼이 나타나야 하는지 여부를 나타냅니다.");
                descriptions.Add("InputDataNavigator.ImageSize", "버튼 상에 표시 될 이미지의 크기.");
                descriptions.Add("InputDataNavigator.ImageAlign", "ImageSize 속성에서 지정된 경계 내 이미지의 맞춤.");
                descriptions.Add("InputDataNavigator.ImageScaling", "ImageSize' 내에서 이미지의 크기를 조정하는 방법을 지정합니다.");
                descriptions.Add("InputDataNavigator.PositionWidth", "현재 위치를 표시하는 텍스트 상자의 너비.");
                descriptions.Add("InputDataNavigator.TextAlign", "현재 위치를 표시하는 텍스트 상자에서 텍스트를 맞추는 방법을 가져오거나 설정합니다.");
                descriptions.Add("InputDataNavigator.CountLabelFormat", "개수 라벨로 표시되는 문자열.");
                descriptions.Add("InputDataNavigator.WrongPositionErrorText", "지정한 숫자가 잘못된 경우 나타나는 오류 메시지.");
                // The tooltip keys run from here to ReloadToolTip and the image keys from
                // MoveFirstImage to ReloadImage. Both sets cover the same eleven buttons, in the
                // same order: MoveFirst, MovePrevious, MoveNext, MoveLast, AddNew, Delete, Edit,
                // Apply, Cancel, Save, Reload. A new navigator button therefore needs one ToolTip
                // key and one Image key in each language branch.
                descriptions.Add("InputDataNavigator.MoveFirstToolTip", "맨 처음으로 이동' 버튼과 연결된 ToolTip.");
                descriptions.Add("InputDataNavigator.MovePreviousToolTip", "이전으로 이동' 버튼과 연결된 ToolTip.");
                descriptions.Add("InputDataNavigator.MoveNextToolTip", "다음으로 이동' 버튼과 연결된 ToolTip.");
                descriptions.Add("InputDataNavigator.MoveLastToolTip", "마지막으로 이동' 버튼과 연결된 ToolTip.");
                descriptions.Add("InputDataNavigator.AddNewToolTip", "새로 추가' 버튼과 연결된 ToolTip.");
                descriptions.Add("InputDataNavigator.DeleteToolTip", " '삭제' 버튼과 연결된 ToolTip.");
                descriptions.Add("InputDataNavigator.EditToolTip", " '편집' 버튼과 연결된 ToolTip.");
                descriptions.Add("InputDataNavigator.ApplyToolTip", " '적용' 버튼과 연결된 ToolTip.");
                descriptions.Add("InputDataNavigator.CancelToolTip", " '취소' 버튼과 연결된 ToolTip.");
                descriptions.Add("InputDataNavigator.SaveToolTip", " '데이터 저장' 버튼과 연결된 ToolTip.");
                descriptions.Add("InputDataNavigator.ReloadToolTip", " '데이터 재 로딩' 버튼과 연결된 ToolTip.");
                descriptions.Add("InputDataNavigator.MoveFirstImage", " '맨 처음으로 이동' 버튼과 연결된 이미지.");
                descriptions.Add("InputDataNavigator.MovePreviousImage", " '이전으로 이동' 버튼과 연결된 이미지.");
                descriptions.Add("InputDataNavigator.MoveNextImage", " '다음으로 이동' 버튼과 연결된 이미지.");
                descriptions.Add("InputDataNavigator.MoveLastImage", " '마지막으로 이동' 버튼과 연결된 이미지.");
                descriptions.Add("InputDataNavigator.AddNewImage", " '새로 추가' 버튼과 연결된 이미지.");
                descriptions.Add("InputDataNavigator.DeleteImage", " '삭제' 버튼과 연결된 이미지.");
                descriptions.Add("InputDataNavigator.EditImage", " '편집' 버튼과 연결된 이미지.");
                descriptions.Add("InputDataNavigator.ApplyImage", " '적용' 버튼과 연결된 이미지.");
                descriptions.Add("InputDataNavigator.CancelImage", " '취소' 버튼과 연결된 이미지.");
                descriptions.Add("InputDataNavigator.SaveImage", " '데이터 저장' 버튼과 연결된 이미지.");
                descriptions.Add("InputDataNavigator.ReloadImage", " '데이터 재 로딩' 버튼과 연결된 이미지.");
                // The delay and interval texts give their units in milliseconds. The same pair of
                // settings, with the same unit wording, appears for the numeric box and time
                // picker spin buttons and for the track bar plus and minus buttons. Changing the
                // unit in code would mean editing all of these texts in both branches.
                descriptions.Add("InputDataNavigator.MoveButtonPressDelay", " '이전으로 이동'과 '다음으로 이동' 버튼이 클릭 이벤트를 발생시키기 전의 간격, 밀리 초 단위.");
                descriptions.Add("InputDataNavigator.MoveButtonPressInterval", " '이전으로 이동'과 '다음으로 이동' 버튼을 계속 누르고 있을 때 클릭 간의 간격, 밀리 초 단위.");
                // ConfirmDelete, Editing, SaveData, ReloadData, PositionChanged, Error,
                // BeforeButtonClick and ButtonClick are event descriptions. BeforeButtonClick is
                // described as raised before the built-in click handling, and ButtonClick when a
                // navigation button is clicked.
                descriptions.Add("InputDataNavigator.ConfirmDelete", "열을 삭제하기 전에 발생합니다. 사용자에게 물어보고 필요할 경우 삭제를 취소할 수 있게 해 줍니다.");
                descriptions.Add("InputDataNavigator.Editing", " '편집' 버튼이 클릭 되었을 때 발생합니다.");
                descriptions.Add("InputDataNavigator.SaveData", " '데이터 저장' 버튼이 클릭 되었을 때 발생합니다.");
                descriptions.Add("InputDataNavigator.ReloadData", " '데이터 재 로딩' 버튼이 클릭 되었을 때 발생합니다.");
                descriptions.Add("InputDataNavigator.PositionChanged", "현재 위치가 변경되었을 때 발생합니다.");
                descriptions.Add("InputDataNavigator.Error", "예외가 발생하여 버튼 클릭으로 작업을 수행할 때 발생합니다.");
                descriptions.Add("InputDataNavigator.BeforeButtonClick", "탐색 버튼을 그 내장 처리 전에 클릭할 때 발생합니다.");
                descriptions.Add("InputDataNavigator.ButtonClick", "탐색 버튼이 클릭 되었을 때 발생합니다.");

                // InputDatePicker
                descriptions.Add("InputDatePicker.Value", "컴포넌트에 할당 된 날짜 값.");
                // The date picker has both Format, described as a custom format string, and
                // StandardFormat, described as setting a standard date format. PrepareDateFormat
                // is described as raised when a DateFormat property is rebuilt, which is a
                // different name from the Format key above.
                descriptions.Add("InputDatePicker.ValueIsNull", "선택한 날짜가 null 인지 여부를 나타냅니다.");
                descriptions.Add("InputDatePicker.Format", "사용자 지정 날짜 형식 문자열.");
                descriptions.Add("InputDatePicker.StandardFormat", "표준 날짜 형식을 설정합니다.");
                descriptions.Add("InputDatePicker.ShowToday", "Calendar의 하단에 오늘 날짜가 표시되는지 여부를 나타냅니다.");
                descriptions.Add("InputDatePicker.ReadOnly", "컴포넌트의 내용을 변경할 수 있는지 여부를 나타냅니다.");
                descriptions.Add("InputDatePicker.TextAlign", "InputDatePicker에서 텍스트가 정렬되는 방법을 가져오거나 설정합니다.");
                descriptions.Add("InputDatePicker.ValueChanged", "Value 속성을 변경할 때 발생됩니다.");
                descriptions.Add("InputDatePicker.PrepareDateFormat", "DateFormat 속성을 재 생성할 때 발생됩니다.");
                descriptions.Add("InputDatePicker.FormatChanged", "Format 속성을 변경할 때 발생됩니다.");

                // InputDropDown
                descriptions.Add("InputDropDown.DropDown", "이 요소의 드롭 다운 부분을 표시할 때 발생됩니다.");
                // The drop-down type has only two entries, both events: one for showing the
                // drop-down part and one for closing it.
                descriptions.Add("InputDropDown.DropDownClosed", "이 요소의 드롭 다운 부분을 닫을 때 발생됩니다.");

                // InputGroupHeader
                descriptions.Add("InputGroupHeader.HotkeyPrefix", "그룹 머리글 텍스트에서 핫 키 접두어의 유형을 지정합니다.");
                // The group header repeats the image key set used by the button and menu entries,
                // under its own prefix. It adds Collapsible and Collapsed, and CollapsedChanged is
                // the event for the latter. BackColor and BackColorChanged form a property and
                // event pair.
                descriptions.Add("InputGroupHeader.TextAlign", "InputGroupHeader에서 텍스트가 정렬되는 방법을 가져오거나 설정합니다.");
                descriptions.Add("InputGroupHeader.Image", "InputGroupHeader와 연결 된 이미지.");
                descriptions.Add("InputGroupHeader.ImageIndex", "ImageList에서 이미지의 인덱스.");
                descriptions.Add("InputGroupHeader.ImageKey", "ImageList에서 이미지의 키.");
                descriptions.Add("InputGroupHeader.ImageSize", "InputGroupHeader 상에 표시 될 이미지의 크기.");
                descriptions.Add("InputGroupHeader.ImageAlign", "ImageSize 속성에 의해 지정된 범위 내에서의 이미지 정렬.");
                descriptions.Add("InputGroupHeader.ImageScaling", "이미지를 'ImageSize' 내에 맞추기 위한 크기조절을 하는 방법을 지정합니다.");
                descriptions.Add("InputGroupHeader.BackColor", "InputGroupHeader의 배경 색.");
                descriptions.Add("InputGroupHeader.Collapsible", "그룹이 확장/축소 될 수 있는지 여부를 나타냅니다.");
                descriptions.Add("InputGroupHeader.Collapsed", "그룹이 축소 상태에 있는지 여부를 나타냅니다.");
                descriptions.Add("InputGroupHeader.BackColorChanged", "BackColor 속성을 변경할 때 발생됩니다/");
                descriptions.Add("InputGroupHeader.CollapsedChanged", "Collapsed 속성을 변경할 때 발생됩니다/");

                // InputHtmlLabel
                descriptions.Add("InputHtmlLabel.LinkClicked", "사용자가 InputHtmlLabel 컴포넌트 내에 있는 하이퍼링크를 클릭할 때 발생됩니다.");

                // InputImage
                descriptions.Add("InputImage.Image", "InputImage 컴포넌트와 연결된 이미지.");
                // The HTML label has the single entry on the line above, LinkClicked. The image
                // component that follows has three properties, Image, ImageAlign and ImageScaling,
                // each with its own Changed event, so it adds six keys in all.
                descriptions.Add("InputImage.ImageAlign", "InputImage 컴포넌트 내에서 이미지를 정렬하는 방법을 가져오거나 설정합니다.");
                descriptions.Add("InputImage.ImageScaling", "InputImage 컴포넌트 내로 이미지의 크기를 맞추는 방법을 지정합니다.");
                descriptions.Add("InputImage.ImageChanged", "현재 Image를 변경할 때 발생됩니다.");
                descriptions.Add("InputImage.ImageAlignChanged", "ImageAlign 속성을 변경할 때 발생됩니다.");
                descriptions.Add("InputImage.ImageScalingChanged", "ImageScaling 속성을 변경할 때 발생됩니다.");

                // InputLabel
                descriptions.Add("InputLabel.AutoEllipsis", "라벨의 너비 이상으로 확장되는 텍스트의 자동 처리를 활성화 합니다.");
                // The label entries cover AutoEllipsis, HotkeyPrefix and WordWrap. HotkeyPrefix
                // also appears under the group header prefix, described there for header text
                // rather than label text.
                descriptions.Add("InputLabel.HotkeyPrefix", "라벨 텍스트 내 핫키에 대한 표시 유형을 지정합니다.");
                descriptions.Add("InputLabel.WordWrap", "InputLabel 내에서 텍스트의 줄 바꿈을 허용해야 하는지 여부를 나타냅니다.");

                // InputMaskedTextBox
                descriptions.Add("InputMaskedTextBox.AllowPromptAsInput", "응답 요청 문자(prompt)가 입력으로써 유효한 것인지 여부를 나타냅니다.");
                // The masked text box entries describe how prompt characters, literals, ASCII-only
                // input and the insert or overwrite mode are handled. MaskChanged,
                // IsOverwriteModeChanged, MaskInputRejected and TypeValidationCompleted are
                // events. The last one is described as relating to parsing through a
                // ValidatingType property.
                descriptions.Add("InputMaskedTextBox.AsciiOnly", "입력으로 ASCII 문자만 유효하게 받아들일 수 있는지 여부를 나타냅니다.");
                descriptions.Add("InputMaskedTextBox.BeepOnError", "유효하지 않은 문자를 입력했을 때 마스크 된 텍스트 박스에서 경고음이 울리는 지 여부를 나타냅니다.");
                descriptions.Add("InputMaskedTextBox.CutCopyMaskFormat", "클립보드에 복사되는 텍스트에 리터럴과 응답요청 문자가 포함되는지 여부를 나타냅니다.");
                descriptions.Add("InputMaskedTextBox.HidePromptOnLeave", "마스크 된 텍스트 상자에서 초점이 떠날 경우 입력 마스크에 있는 응답요청 문자가 숨겨지는지 여부를 나타냅니다.");
                descriptions.Add("InputMaskedTextBox.InsertKeyMode", "마스크 된 텍스트 상자의 텍스트 입력 모드.");
                descriptions.Add("InputMaskedTextBox.Mask", "런타임에 사용되는 입력 마스크.");
                descriptions.Add("InputMaskedTextBox.PromptChar", "InputMaskedTextBox에서 사용자 입력이 없음을 나타내는데 사용되는 문자.");
                descriptions.Add("InputMaskedTextBox.ReadOnly", "컴포넌트의 내용을 변경할 수 있는지 여부를 나타냅니다.");
                descriptions.Add("InputMaskedTextBox.ResetOnPrompt", "컴포넌트의 내용을 변경할 수 있는지 여부를 나타냅니다.");
                descriptions.Add("InputMaskedTextBox.ResetOnSpace", "공백 입력 문자의 처리 방법을 결정하는 값을 가져오거나 설정합니다.");
                descriptions.Add("InputMaskedTextBox.SkipLiterals", "사용자가 리터럴 값을 재 입력할 수 있는지 여부를 나타냅니다.");
                descriptions.Add("InputMaskedTextBox.TextMaskFormat", "Text 속성에서 반환된 값에 리터럴 또는 응답요청 문자가 포함되어 있는지 여부를 나타냅니다.");
                descriptions.Add("InputMaskedTextBox.TextAlign", "InputMaskedTextBox에서 텍스트를 정렬하는 방법을 가져오거나 설정합니다.");
                descriptions.Add("InputMaskedTextBox.MaskChanged", "Mask 속성의 값을 변경할 때 발생됩니다.");
                descriptions.Add("InputMaskedTextBox.IsOverwriteModeChanged", "입력 모드가 변경될 때 발생됩니다.");
                descriptions.Add("InputMaskedTextBox.MaskInputRejected", "입력 문자나 텍스트가 마스크 사양을 준수하지 않을 때 발생됩니다.");
                descriptions.Add("InputMaskedTextBox.TypeValidationCompleted", "InputMaskedTextBox가 ValidatingType 속성을 사용하여 현재 값에 대한 구문 분석을 완료했을 때 발생됩니다.");

                // InputMenu
                descriptions.Add("InputMenu.Items", "이 InputMenu에서 항목의 모음.");
                // The menu entries repeat the six image-related members of the button group under
                // the "InputMenu." prefix, plus Items and AutoEllipsis. Editing the button text
                // for one image member leaves the menu text for the same member unchanged.
                descriptions.Add("InputMenu.AutoEllipsis", "컴포넌트의 너비를 넘어 확장하는 텍스트의 자동 처리를 활성화 합니다.");
                descriptions.Add("InputMenu.Image", "메뉴와 연결된 이미지.");
                descriptions.Add("InputMenu.ImageIndex", "ImageList 내에서 이미지의 인덱스.");
                descriptions.Add("InputMenu.ImageKey", "ImageList 내에서 이미지 키.");
                descriptions.Add("InputMenu.ImageSize", "메뉴 버튼 상에서 표시될 이미지의 크기.");
                descriptions.Add("InputMenu.ImageAlign", "ImageSize 속성이 지정하는 범위 안에서의 이미지 정렬.");
                descriptions.Add("InputMenu.ImageScaling", "이미지를 'ImageSize' 내에 맞추기 위한 크기조절을 하는 방법을 나타냅니다.");

                // InputNumericBox
                descriptions.Add("InputNumericBox.Value", "컴포넌트 내의 현재 Decimal 값.");
                // The numeric box texts name Decimal as the value type. The PositivePattern and
                // NegativePattern texts say their meaning depends on StandardFormat, so changing
                // how the patterns are read means editing these texts too. SpinButtonClick is
                // described as raised before the built-in up and down handling starts.
                descriptions.Add("InputNumericBox.ValueIsNull", "현재 값이 null 인지 여부를 나타냅니다.");
                descriptions.Add("InputNumericBox.Minimum", "컴포넌트가 허용하는 최소 값.");
                descriptions.Add("InputNumericBox.Maximum", "컴포넌트가 허용하는 최대 값.");
                descriptions.Add("InputNumericBox.Increment", "사용자가 위, 아래 키를 누를 때 Value 속성이 변경되는 크기. ");
                descriptions.Add("InputNumericBox.Format", "InputNumericBox에서 값이 표시되는 형식.");
                descriptions.Add("InputNumericBox.StandardFormat", "표준 숫자 형식을 설정합니다.");
                descriptions.Add("InputNumericBox.DecimalPlaces", "InputNumericBox에서 표시되는 소수점 이하의 자리 수.");
                descriptions.Add("InputNumericBox.CurrencySymbol", "통화 기호 사용하는 문자열.");
                descriptions.Add("InputNumericBox.PositivePattern", "양수 값의 형식 패턴. 그 의미는 StandardFormat에 따라 달라집니다.");
                descriptions.Add("InputNumericBox.NegativePattern", "음수 값의 형식 패턴. 그 의미는 StandardFormat에 따라 달라집니다.");
                descriptions.Add("InputNumericBox.ShowSpinButtons", "InputNumericBox에서 스핀 버튼을 표시하여야 할 지 여부를 나타냅니다.");
                descriptions.Add("InputNumericBox.SpinButtonPressDelay", "스핀 버튼이 클릭 이벤트를 발생시키기 전의 시간 간격(밀리 초 단위).");
                descriptions.Add("InputNumericBox.SpinButtonPressInterval", "스핀 버튼을 계속 누르고 있을 때 클릭 간의 간격(밀리 초 단위).");
                descriptions.Add("InputNumericBox.OutOfRangeErrorText", "입력된 값이 허용 범위를 벗어날 경우 나타나는 에러 메시지.");
                descriptions.Add("InputNumericBox.ReadOnly", "컴포넌트의 내용을 변경할 수 있는지 여부를 나타냅니다.");
                descriptions.Add("InputNumericBox.TextAlign", "InputNumericBox에서 텍스트를 정렬하는 방법을 가져오거나 설정합니다.");
                descriptions.Add("InputNumericBox.ValueChanged", "Value 속성을 변경할 때 발생됩니다.");
                descriptions.Add("InputNumericBox.PrepareNumberFormat", "NumberFormat 속성이 재생성 될 때 발생됩니다.");
                descriptions.Add("InputNumericBox.FormatChanged", "Format 속성을 변경할 때 발생됩니다.");
                descriptions.Add("InputNumericBox.SpinButtonClick", "위로/아래로 버튼을 클릭할 때, 그 내장된 처리가 시작되기 전에 발생됩니다.");

                // InputProgressBar
                descriptions.Add("InputProgressBar.Value", "InputProgressBar의 현재 값.");
                // The progress bar Step text names the PerformStep() method. If that method is
                // renamed, this text and its Chinese counterpart still mention the old name,
                // because the value is plain text and not checked by the compiler.
                descriptions.Add("InputProgressBar.Minimum", "진형 표시줄 범위의 최소 값.");
                descriptions.Add("InputProgressBar.Maximum", "진형 표시줄 범위의 최대 값.");
                descriptions.Add("InputProgressBar.Step", "PerformStep() 매소드를 호출 했을 때 진행 표시줄의 현재 값의 증가 량.");
                descriptions.Add("InputProgressBar.ValueChanged", "현재 Value을 변경할 때 발생됩니다.");

                // InputRadioButton
                descriptions.Add("InputRadioButton.Checked", "컴포너트가 체크 상태인지 여부를 나타냅니다.");
                // GroupName is described as naming the set of radio buttons that exclude one
                // another. SelectedIndexChanged also exists as a key under the combo box prefix,
                // and the two entries are independent.
                descriptions.Add("InputRadioButton.GroupName", "어느 InputRadioButton 컴포넌트가 상호 배타적인지를 지정하는 이름.");
                descriptions.Add("InputRadioButton.CheckAlign", "컴포넌트 내에서 라디오 체크상자를 배치해야 하는 위치를 지정합니다.");
                descriptions.Add("InputRadioButton.AutoEllipsis", "컴포넌트의 너비를 초과하는 텍스트의 자동 처리를 활성화합니다.");
                descriptions.Add("InputRadioButton.CheckedChanged", "Checked 속성의 값이 변경될 때 발생됩니다.");
                descriptions.Add("InputRadioButton.SelectedIndexChanged", "SelectedIndex 속성의 값이 변경될 때 발생됩니다.");

                // InputSeparator
                descriptions.Add("InputSeparator.Height", "컴포넌트의 높이.");
                // The separator has its own Height and Width keys. Their texts leave out the -1
                // automatic-size rule stated in the shared component Height and Width texts, so a
                // lookup that uses this prefix shows the shorter text.
                descriptions.Add("InputSeparator.Width", "컴포넌트의 너비.");

                // InputTextBox
                descriptions.Add("InputTextBox.PasswordChar", "InputTextBox 내에서 비밀번호의 문자를 마스크 하는데 사용되는 문자.");
                // The text box entries cover the password character, system password character,
                // length limit, alignment, wrapping and multiline keys. AcceptsReturn and
                // AcceptsTab are described as applying in multiline mode.
                descriptions.Add("InputTextBox.UseSystemPasswordChar", "InputTextBox 내에 있는 텍스트가 기본 비밀번호 문자로 나타나야 하는지 여부를 나타냅니다.");
                descriptions.Add("InputTextBox.MaxLength", "컴포넌트에서 허용되는 문자의 최대 개수.");
                descriptions.Add("InputTextBox.ReadOnly", "컴포넌트의 내용이 변경될 수 있는지 여부를 나타냅니다.");
                descriptions.Add("InputTextBox.TextAlign", "InputTextBox 내에서 텍스트가 정렬되는 방법을 가져오거나 설정합니다.");
                descriptions.Add("InputTextBox.WordWrap", "InputTextBox 내에서 텍스트의 줄 바꿈을 허용해야 하는지 여부를 나타냅니다.");
                descriptions.Add("InputTextBox.Multiline", "사용자가 InputTextBox 안에 한 라인 이상의 텍스트를 키보드로 입력할 수 있는지 여부를 결정합니다.");
                descriptions.Add("InputTextBox.AcceptsReturn", "InputTextBox가 다중 라인 모드에서 Enter 키를 처리하여야 하는지 여부를 결정합니다.");
                descriptions.Add("InputTextBox.AcceptsTab", "InputTextBox가 다중 라인 모드에서 Tab 키를 처리하여야 하는지 여부를 결정합니다.");

                // InputTimePicker
                descriptions.Add("InputTimePicker.Value", "이 컴포넌트에 할당 된 시간 값.");
                // BoundToTimeField is described as making BoundValue return TimeSpan instead of
                // DateTime. Otherwise the time picker keys mirror the numeric box's spin button
                // and format entries under a different prefix: ShowSpinButtons, the two press
                // timings, StandardFormat, PrepareTimeFormat, FormatChanged and SpinButtonClick.
                descriptions.Add("InputTimePicker.ValueIsNull", "선택한 시간이 null 인지 여부를 나타냅니다.");
                descriptions.Add("InputTimePicker.BoundToTimeField", "BoundValue 속성이 DateTime 대신 TimeSpan을 반환해야 하는지 여부를 나타냅니다.");
                descriptions.Add("InputTimePicker.Format", "사용자 지정 시간 형식 문자열.");
                descriptions.Add("InputTimePicker.StandardFormat", "표준 시간 형식을 설정합니다.");
                descriptions.Add("InputTimePicker.ShowSpinButtons", "InputTimePicker 안에 스핀 버튼을 표시해야 하는지 여부를 나타냅니다.");
                descriptions.Add("InputTimePicker.SpinButtonPressDelay", "스핀 버튼이 클릭 이벤트를 발생시키기 전의 시간 간격(밀리 초 단위).");
                descriptions.Add("InputTimePicker.SpinButtonPressInterval", "스핀 버튼을 계속 누르고 있을 때 클릭 간의 간격(밀리 초 단위).");
                descriptions.Add("InputTimePicker.ReadOnly", "컴포넌트의 내용을 변경할 수 있는지 여부를 나타냅니다.");
                descriptions.Add("InputTimePicker.TextAlign", "InputTimePicker에서 텍스트가 정렬되는 방법을 가져오거나 설정합니다.");
                descriptions.Add("InputTimePicker.ValueChanged", "Value 속성이 변경 될 때 발생됩니다.");
                descriptions.Add("InputTimePicker.PrepareTimeFormat", "TimeFormat 속성이 재생성 될 때 발생됩니다.");
                descriptions.Add("InputTimePicker.FormatChanged", "Format 속성이 변경 될 때 발생됩니다.");
                descriptions.Add("InputTimePicker.SpinButtonClick", "위로/아래로 버튼을 클릭할 때, 그 내장 처리가 시작되기 전에 발생됩니다.");

                // InputTrackBar
                descriptions.Add("InputTrackBar.Orientation", "InputTrackBar의 가로 또는 세로 방향을 나타내는 값을 지정합니다.");
                // The track bar has two frequency settings. StepFrequency is described as the step
                // between thumb positions and TickFrequency as the step between drawn tick marks.
                // The Scroll event is described as raised when a mouse or keyboard action moves
                // the thumb, separately from ValueChanged.
                descriptions.Add("InputTrackBar.Value", "InputTrackBar의 현재 값.");
                descriptions.Add("InputTrackBar.Minimum", "트랙 바 범위의 최소 값.");
                descriptions.Add("InputTrackBar.Maximum", "트랙 바 범위의 최대 값.");
                descriptions.Add("InputTrackBar.StepFrequency", "InputTrackBar 상에서 섬(thumb) 위치 사이의 델타를 지정합니다.");
                descriptions.Add("InputTrackBar.TickFrequency", "InputTrackBar에 그려진 눈금 사이의 델타를 지정합니다.");
                descriptions.Add("InputTrackBar.ButtonPressDelay", " '+'와 '-' 버튼이 클릭 이벤트를 발생하기 전의 간격(밀리 초 단위).");
                descriptions.Add("InputTrackBar.ButtonPressInterval", " '+'와 '-' 버튼을 계속 누른 상태로 있을 때 클릭 사이의 간격(밀리 초 단위).");
                descriptions.Add("InputTrackBar.ValueChanged", "Value 속성이 변경되었을 때 발생됩니다.");
                descriptions.Add("InputTrackBar.Scroll", "마우스 또는 키보드 동작이 섬(thumb)을 움직일 때 발생됩니다.");

                // ToolTipSettings
                descriptions.Add("ToolTipSettings.Active", "도구 설명이 현재 활성화 된 상태인지를 나타내는 값을 가져오거나 설정합니다.");
                // The tooltip settings entries describe timing (AutomaticDelay, AutoPopDelay,
                // InitialDelay, ReshowDelay), look (colours, font, shadow, border, background
                // image, balloon, rounded corners, fading, opacity) and behaviour (HitTestVisible,
                // MaximumWidth, Images). BorderColor is described as applying when Border is true,
                // and BackgroundImageLayout as taking values from an InputImageLayout enumeration.
                descriptions.Add("ToolTipSettings.AutomaticDelay", "서식 있는 도구 설명에 대한 자동 지연.");
                descriptions.Add("ToolTipSettings.AutoPopDelay", "마우스 포인터가 컨트롤 안에서 멈출 경우 도구 설명을 계속 표시 상태로 두는 시간의 길이(밀리 초 단위).");
                descriptions.Add("ToolTipSettings.ShowAlways", "도구 설명 창의 패널 컨트롤이 활성화 상태가 아닌 경우에도 도구 설명 창을 표시할 지 여부를 나타냅니다.");
                descriptions.Add("ToolTipSettings.InitialDelay", "도구 설명이 나타나기 전에 경과하는 시간.");
                descriptions.Add("ToolTipSettings.ReshowDelay", "마우스 포인터가 하나의 컨트롤에서 다른 컨트롤로 이동함에 따라 일련의 도구설명 창이 나타나기 전에 경과해야 하는 시간의 길이.");
                descriptions.Add("ToolTipSettings.BackColor", "도구 설명 창의 배경 색상.");
                descriptions.Add("ToolTipSettings.ForeColor", "도구 설명 창의 전경 색상.");
                descriptions.Add("ToolTipSettings.Font", "도구 설명을 표시하는데 사용되는 기본 글꼴.");
                descriptions.Add("ToolTipSettings.Shadow", "도구 설명 창에서 그림자를 표시해야 하는지 여부를 나타냅니다.");
                descriptions.Add("ToolTipSettings.Border", "도구 설명 창에 실선으로 된 경계를 표시해야 하는지 여부를 나타냅니다.");
                descriptions.Add("ToolTipSettings.BorderColor", "Border 속성이 true로 설정되었을 때 도구 설명 주위로 그려진 경계의 색상.");
                descriptions.Add("ToolTipSettings.BackgroundImage", "도구 설명 창 안에 표시되는 배경 이미지.");
                descriptions.Add("ToolTipSettings.BackgroundImageLayout", "InputImageLayout 열거 안에서 정의한 배경 이미지 레이아웃.");
                descriptions.Add("ToolTipSettings.IsBalloon", "도구 설명을 풍선 모양으로 표시하는지 여부를 나타냅니다.");
                descriptions.Add("ToolTipSettings.RoundedCorners", "도구 설명 창이 둥근 코너로 되어있는지 여부를 나타냅니다.");
                descriptions.Add("ToolTipSettings.StripAmpersands", "텍스트 안에 엠퍼샌드(&)을 숨겨야 하는지 여부를 나타냅니다.");
                descriptions.Add("ToolTipSettings.UseFading", "도구 설명을 표시할 때 페이드 효과를 사용해야 하는지 여부를 나타냅니다.");
                descriptions.Add("ToolTipSettings.Opacity", "도구 설명의 불투명도를 가져오거나 설정합니다.");
                descriptions.Add("ToolTipSettings.HitTestVisible", "마우스가 도구 설명을 볼 수 있는지 여부를 지정합니다.");
                descriptions.Add("ToolTipSettings.MaximumWidth", "도구 설명의 최대 너비.");
                descriptions.Add("ToolTipSettings.Images", "도구 설명에서 표시할 수 있는 이미지의 모음.");

                //--------------------------------------------------------------------------
                // Designer forms

                // InputCollectionForm
                strings.Add("Add New Item", "새 항목 추가");                 // 'Add' button hint
                // From here on, strings receives text that is not tied to a property or event. The
                // four entries with trailing notes are the hints for the item editor's buttons.
                // The keys are the English hints, so a button looks up its hint by its English
                // text.
                strings.Add("Edit Items", "항목 편집");                      // 'Edit' button hint
                strings.Add("Check Accelerators", "가속기 체크");           // 'Check' button hint
                strings.Add("Clear All Items", "모든 항목 지우기");         // 'Clear All' button hint

                // Strings
                strings.Add("Choose Data Source", "데이터 소스 선택");
                // The general strings mix several kinds of text in one flat table: editor
                // captions, names of designer actions such as "Modify {0}.{1}", error messages,
                // navigator button captions and calendar navigation labels. All share one key
                // space, so two different texts with identical English wording cannot have
                // separate translations here.
                strings.Add("Visual Style", "시각적 스타일");
                strings.Add("Load From XML File", "XML 파일에서 로딩하기");
                strings.Add("Save As XML File", "XML 파일로 저장");
                strings.Add("About C1InputPanel", "C1InputPanel에 대하여");
                strings.Add("C1InputPanel Item Collection Editor", "C1InputPanel 항목 모음 편집기");
                strings.Add("The XmlDocument contains no definition of a C1InputPanel.", "XmlDocument에 C1InputPanel의 정의가 없습니다.");
                // Keys and values keep numbered placeholders in ASCII braces. When a value is
                // passed to String.Format, each placeholder is filled from the argument at that
                // index. For example, "Load {0} from XML file" turns into the Korean "XML 파일에서 {0}
                // 로딩 ", which with "panel1" becomes "XML 파일에서 panel1 로딩 ", keeping its trailing
                // space.
                strings.Add("Load {0} from XML file", "XML 파일에서 {0} 로딩 ");
                strings.Add("InputComboBox Item Collection Editor", "InputComboBox 항목 모음 편집기");
                strings.Add("This DataSource is not supported.", "이 DataSource는 지원하지 않습니다.");
                strings.Add("The value of the SelectedIndex property is out of range.", "SelectedIndex 속성의 값이 범위 밖 입니다.");
                strings.Add("The value of the HighlightedIndex property is out of range.", "HighlightedIndex 속성의 값이 범위 밖 입니다.");
                strings.Add("Unknown input component type: '{0}' (case-sensitive...)", "알 수 없는 입력 컴포넌트 유형: '{0}' (대소문자 구분...)");
                strings.Add("Setting the Text property is not supported.", "Text 속성의 설정은 지원하지 않습니다.");
                // The English key and both translations contain the literal text '{0}' as an
                // example of what the count label must hold. Whatever the caller does with the
                // English text also applies to these values: shown as-is it stays '{0}', and
                // formatted it would be replaced.
                strings.Add("The Count label must contain an argument, such as '{0}'.", "Count 라벨에는 '{0}'와 같은 인수를 포함하고 있어야 합니다.");
                // The placeholder may move within the value. Here "of {0}" becomes "{0}의", so with
                // the argument 12 the Korean result reads "12의" while the English reads "of 12".
                strings.Add("of {0}", "{0}의");
                strings.Add("InputMenu Item Collection Editor", "InputMenu 항목 모음 편집기");
                // These button and component type captions are single words. Keys such as
                // "Delete", "Edit" and "Button" are short and generic, and any other caller that
                // looks up the same English word in this table gets the same translation.
                strings.Add("Button", "버튼");
                strings.Add("Check Box", "체크 상자");
                // These captions name the same eleven navigator actions as the tooltip and image
                // description keys: "Move First" through "Reload Data".
                strings.Add("Move First", "처음으로 이동");
                strings.Add("Move Previous", "이전으로 이동");
                strings.Add("Move Next", "다음으로 이동");
                strings.Add("Move Last", "마지막으로 이동");
                strings.Add("Add New", "새로 추가");
                strings.Add("Delete", "삭제");
                strings.Add("Edit", "편집");
                strings.Add("Apply Changes", "변경 적용");
                strings.Add("Cancel Changes", "변경 취소");
                strings.Add("Save Data", "데이터 저장");
                strings.Add("Reload Data", "데이터 다시 로딩");
                strings.Add("Group", "그룹");
                strings.Add("Html Label", "Html 라벨");
                strings.Add("Label", "라벨");
                strings.Add("Menu", "메뉴");
                strings.Add("Option", "옵션");
                strings.Add("Radio Button", "라디오 버튼");
                strings.Add("Split Button", "스플릿 버튼");
                strings.Add("InputSplitButton Item Collection Editor", "InputSplitButton 항목 모음 편집기");
                // Each of these three messages fills its placeholders by position. With arguments
                // 7, 0 and 5, the bounds message below formats as "7'이 허용 범위 밖입니다: [0, 5]".
                strings.Add("The value '{0}' doesn't match any of the available options", "{0}' 값이 사용 가능한 옵션 어느 것과도 일치하지 않습니다.");
                strings.Add("'{0}' is incorrect position number", "{0}'은 올바르지 않은 위치 숫자 입니다.");
                strings.Add("'{0}' is outside the allowable bounds: [{1}, {2}]", "{0}'이 허용 범위 밖입니다: [{1}, {2}]");
                strings.Add("(default)", "(기본값)");
                strings.Add("Item does not derive from 'InputComponent'.", "InputComponent'에서는 항목이 파생하지 않습니다.");
                // The two "Unable to modify ... while the debugger is running" messages and their
                // siblings for properties, accelerators and the panel are separate keys. Each one
                // must be looked up with its own full English sentence.
                strings.Add("Unable to modify the Items collection when the DataSource property is set.", "DataSource 속성이 설정된 경우에는 Items 모음을 수정할 수 없습니다.");
                strings.Add("Unable to modify the Items collection while the debugger is running.", "디버거가 실행되는 동안에는 항목 모음을 수정할 수 없습니다.");
                strings.Add("Modify {0}.Items collection", "{0}.Items 모음을 수정합니다");
                strings.Add("(Add image...)", "(이미지 추가...)");
                strings.Add("(None)", "(없음)");
                strings.Add("New Image...", "새 이미지…");
                // With "InputMenu" as the argument, "{0} Editor" maps to "{0} 편집기", which formats
                // to "InputMenu 편집기". The word order reverses without changing the placeholder.
                strings.Add("{0} Editor", "{0} 편집기");
                strings.Add("Unable to modify the {0} property while the debugger is running.", "디버거가 실행되는 동안은 {0} 속성을 수정할 수 없습니다.");
                strings.Add("Modify {0}.{1}", "{0}.{1} 수정");
                strings.Add("Edit Image Collection", "이미지 모음 편집");
                // The & in "&Reset" and "&Description" marks an access key when the text is shown
                // by a control that treats & as a prefix. The Korean values put & before their
                // first syllable, so the underlined key becomes a Hangul character rather than R
                // or D.
                strings.Add("&Reset", "&재설정");
                strings.Add("&Description", "&설명");
                strings.Add("Order", "순서");
                strings.Add("Component", "컴포넌트");
                strings.Add("Type", "타입");
                strings.Add("Text", "텍스트");
                strings.Add("Accelerator", "가속기");
                // Two placeholders: with arguments "textBox1" and "Ctrl+N", "{0} ({1})까지 사용 중"
                // formats as "textBox1 (Ctrl+N)까지 사용 중". The next key is the one-argument form,
                // and the two are distinct entries.
                strings.Add("In use by {0} ({1})", "{0} ({1})까지 사용 중");
                strings.Add("In use by {0}", "{0}까지 사용 중");
                strings.Add("No more keys available...", "더 이상 사용가능한 키가 없습니다…");
                // This key ends with a space, so a lookup without that trailing space finds
                // nothing. The same English key is added again to the accelerator dialog's table
                // further down, with slightly different Korean spacing.
                strings.Add("Accelerators in use elsewhere on the form: ", "양식의 다른 곳에 사용 중인 가속기:");
                strings.Add("The class name can't be empty.", "클래스 이름은 비워둘 수 없습니다.");
                strings.Add("The class name must include the namespace.", "클래스 이름에 명칭 공간을 포함해야 합니다.");
                strings.Add("The ITypeResolutionService is not available.", "ITypeResolutionService을 사용할 수 없습니다.");
                // The key contains an escaped newline, and the value keeps one in the same place.
                // A lookup must use the same string, including the newline character, to match.
                strings.Add("The specified type not found:\n", "지정한 타입을 찾을 수 없습니다:\n");
                strings.Add("The specified type does not derive from InputControlHost.", "지정한 타입은 InputControlHost에서 파생하지 않습니다.");
                strings.Add("The specified type hasn't got a public constructor without parameters.", "지정한 타입에는 매개변수가 없는 공공 구성자가 없습니다.");
                strings.Add("Adding InputControlHost", "InputControlHost 추가");
                strings.Add("Unable to modify keyboard accelerators while the debugger is running.", "디버거가 실행되는 동안에는 키보드 가속기를 수정할 수 없습니다.");
                strings.Add("Unable to modify the Input Panel while the debugger is running.", "디버거가 실행되는 동안에는 Input Panel을 수정할 수 없습니다.");
                strings.Add("Are you sure you want to delete all items from {0}?", "정말로 {0}에서 모든 항목을 삭제하시겠습니까?");
                strings.Add("Clear All Items from {0}", "{0}에서 모든 항목 지우기");
                // This is a file dialog filter: display names and patterns alternate, separated by
                // |. The value keeps the same four fields and three separators. Only the display
                // names are translated and the *.xml and *.* patterns are kept, so the filter
                // pairs stay aligned.
                strings.Add("XML files|*.xml|All files|*.*", "XML 파일|*.xml|모든 파일|*.*");
                strings.Add("Bad Input Panel XML.", "올바르지 않은 입력 패널 XML.");
                strings.Add("Paste input component(s)", "입력 컴포넌트 붙여쓰기");
                strings.Add("Delete {0} input component(s)", "{0} 개의 입력 컴포넌트를 삭제합니다");
                strings.Add("Create new component: '{0}'", "새 컴포넌트 생성: '{0}'");
                strings.Add("(select item type)", "(선택한 항목 타입)");
                // The key contains a degree sign, so the caller's string must hold the same
                // character for the lookup to match. The translated value keeps the sign and moves
                // the number before the verb.
                strings.Add("Rotate 90°", "90° 회전");
                strings.Add("Reset Images", "이미지 재설정");
                strings.Add("Reset ToolTips", "도구 설명 재설정");
                strings.Add("Choose Image", "이미지 선택");
                strings.Add("Reset Size", "크기 재설정");
                strings.Add("Rotate InputSeparator", "InputSeparator 회전");
                strings.Add("Rotate {0}", "{0} 회전");
                strings.Add("Reset images of {0}", "{0}의 이미지 재설정");
                strings.Add("Reset tooltips of {0}", "{0}의 도구 설명 재설정");
                strings.Add("Reset size of {0}", "{0}의 크기 재설정");
                strings.Add("Resize {0}", "{0}의 크기 변경");
                strings.Add("Move {0}", "{0} 이동");
                strings.Add("Previous Month", "이전 달");
                strings.Add("Next Month", "다음 달");
                strings.Add("Previous Year", "이전 해");
                strings.Add("Next Year", "다음 해");
                strings.Add("Populate {0} with bound components", "{0}을 바인딩 한 컴포넌트로 채웁니다.");
                // These two messages take three arguments: the rejected value, the property name
                // and the limit. With "-3", "Width" and 0, the first formats as "-3'은 'Width'에 대해
                // 올바른 값이 아닙니다. 이 값은 0 이상 이어야 합니다.".
                strings.Add("'{0}' is not valid for '{1}'. It must be greater than or equal to {2}.", "{0}'은 '{1}'에 대해 올바른 값이 아닙니다. 이 값은 {2} 이상 이어야 합니다.");
                strings.Add("'{0}' is not valid for '{1}'. It must be less than or equal to {2}.", "{0}'은 '{1}'에 대해 올바른 값이 아닙니다. 이 값은 {2} 이하 이어야 합니다.");
                strings.Add("The value assigned to the {0} property must be positive.", "{0}에 할당된 값은 양수이어야 합니다.");
                strings.Add("nothing selected", "선택된 사항이 없음");
                // "< None >" with inner spaces and "(None)" above are different keys with
                // different values. Callers get each one only by passing the exact bracket and
                // spacing form.
                strings.Add("< None >", "<없음>");
                strings.Add("{0} selected", "{0} 선택됨");
                // The key ends with a space. The Korean value ends without one, so text appended
                // directly after the formatted value is not separated by a space in Korean.
                strings.Add("{0} items selected, including ", "{0} 항목이 선택, 다음 포함");
                strings.Add("< Multiple Items >", "<다중 항목>");
                // "{0} properties:" lives in this table, while the plain "properties:" key is
                // added to the collection form's own table below. Which one a caller finds depends
                // on which table it searches.
                strings.Add("{0} properties:", "{0} 속성:");
                
                // CollectionForm
                Hashtable collectionFormStrings = new Hashtable();
                // Each nested table is a new local Hashtable created on every call into this
                // branch. So no call shares form strings with a previous one. Its reference is
                // stored in formStrings only at the end of the branch, after all four form tables
                // are filled.
                collectionFormStrings.Add("Cancel", "취소");
                collectionFormStrings.Add("OK", "확인");
                // "&Select item and add to list below:" and "&Members:" keep & at the front of the
                // Korean value, so their access keys fall on the first Korean character. "&Add"
                // follows the same pattern.
                collectionFormStrings.Add("&Select item and add to list below:", "&항목을 선택하고 다음 목록에 추가:");
                collectionFormStrings.Add("&Add", "&추가");
                collectionFormStrings.Add("Move Up", "위로 이동");
                collectionFormStrings.Add("Move Down", "아래로 이동");
                collectionFormStrings.Add("Remove", "삭제");
                collectionFormStrings.Add("properties:", "속성:");
                collectionFormStrings.Add("Insert Before", "앞에 입력");
                collectionFormStrings.Add("Insert After", "뒤에 입력");
                collectionFormStrings.Add("&Members:", "&멤버:");

                // ToolTipEditor form
                Hashtable toolTipFormStrings = new Hashtable();

                // The editor's shortcut labels keep the ASCII "Ctrl+X"-style suffix unchanged in
                // every value. Only the action word before it is translated.
                toolTipFormStrings.Add("Cut (Ctrl+X)", "잘라내기 (Ctrl+X)");
                toolTipFormStrings.Add("Copy (Ctrl+C)", "복사 (Ctrl+C)");
                toolTipFormStrings.Add("Paste (Ctrl+V)", "붙여넣기 (Ctrl+V)");
                toolTipFormStrings.Add("Bold (Ctrl+B)", "굵게 (Ctrl+B)");
                toolTipFormStrings.Add("Italic (Ctrl+I)", "기울임꼴 (Ctrl+I)");
                toolTipFormStrings.Add("Underline (Ctrl+U)", "밑줄 (Ctrl+U)");
                toolTipFormStrings.Add("Bulleted List (Ctrl+L)", "글머리 기호 목록 (Ctrl+L)");
                toolTipFormStrings.Add("Numbered List (Ctrl+N)", "번호 매기기 목록 (Ctrl+N)");
                toolTipFormStrings.Add("Insert Image", "이미지 삽입");
                // In "To&p Separator" and "B&ottom Separator" the & sits inside the word. The
                // Korean values place it inside their own words instead, so the access key is no
                // longer p or o.
                toolTipFormStrings.Add("To&p Separator", "상&단 분리자");
                toolTipFormStrings.Add("B&ottom Separator", "하&단 분리자");
                toolTipFormStrings.Add("&Title", "&제목");
                toolTipFormStrings.Add("&Body Text", "&본문 텍스트");
                toolTipFormStrings.Add("&Subtitle", "&주석");
                toolTipFormStrings.Add("&Image", "&이미지");
                toolTipFormStrings.Add("Subi&mage", "하위&이미지");
                toolTipFormStrings.Add("Cancel", "취소");
                toolTipFormStrings.Add("&OK", "&확인");
                // " Preview " has a leading and trailing space and is a different key from
                // "Preview ToolTip". The Korean value keeps both spaces, so the text width padding
                // stays the same.
                toolTipFormStrings.Add(" Preview ", " 미리보기 ");
                toolTipFormStrings.Add("Preview ToolTip", "도구 설명 미리보기");
                // "Office" and "Html" map to themselves. A lookup of these keys therefore succeeds
                // and returns the unchanged English word rather than finding nothing.
                toolTipFormStrings.Add("Office", "Office");
                toolTipFormStrings.Add("Html", "Html");
                toolTipFormStrings.Add("Properties", "속성");
                toolTipFormStrings.Add("ToolTip Editor", "도구 설명 편집기");

                // FormAccelerator dialog
                Hashtable formAcceleratorStrings = new Hashtable();

                // The accelerator dialog gets its own "OK" and "Cancel" entries even though other
                // form tables have the same keys. Each dialog's table is looked up separately, so
                // every table must carry every key it needs.
                formAcceleratorStrings.Add("&Clear All", "&모두 지우기");
                formAcceleratorStrings.Add("&Fix Duplicates", "&중복 고치기");
                formAcceleratorStrings.Add("OK", "확인");
                formAcceleratorStrings.Add("Cancel", "취소");
                formAcceleratorStrings.Add("&Input Components and Accelerators:", "&입력 컴포넌트와 가속기:");
                formAcceleratorStrings.Add("&Add Missing", "&빠진 부분 추가");
                formAcceleratorStrings.Add("Accelerators in use elsewhere on the form: ", "양식의 다른 곳에서 사용중인 가속기:");
                formAcceleratorStrings.Add("Check Keyboard Accelerators", "키보드 가속기 확인");

                // ControlHostForm
                Hashtable controlHostFormStrings = new Hashtable();

                // The control host dialog table repeats "Adding InputControlHost", which also
                // exists in the general strings table. Updating one does not update the other.
                controlHostFormStrings.Add("The class name of an InputControlHost to be added:", "추가해야 할 InputControlHost의 클래스 이름:");
                controlHostFormStrings.Add("OK", "확인");
                controlHostFormStrings.Add("Cancel", "취소");
                controlHostFormStrings.Add("Adding InputControlHost", "InputControlHost 추가");
                // The dialog tables are registered under four names. The table built under the
                // CollectionForm heading is stored as "InputCollectionForm", and the
                // FormAccelerator table as "AcceleratorForm". A caller must use these registration
                // names, not the heading names, to find a dialog's strings.
                formStrings.Add("InputCollectionForm", collectionFormStrings);
                formStrings.Add("ToolTipEditorForm", toolTipFormStrings);
                formStrings.Add("AcceleratorForm", formAcceleratorStrings);
                formStrings.Add("ControlHostForm", controlHostFormStrings);
            }
            // The Chinese branch repeats the Korean branch's structure: categories, descriptions,
            // general strings, then four new dialog tables registered in formStrings. Its values
            // use full-width punctuation such as （）：，‘’ and “”. Any name that starts with "zh",
            // for example "zh-CN" or "zh-TW", gets these same values.
            if (cultureName.StartsWith("zh")) {
                // InputPanelDesigner
                categories.Add("Appearance", "外观");
                // These are the same sixteen category keys as in the Korean branch. A category
                // added to only one branch is translated in that culture and missing from this
                // table in the other.
                categories.Add("Data", "数据");
                categories.Add("Design", "设计");
                categories.Add("Behavior", "行为");
                categories.Add("Action", "动作");
                categories.Add("Layout", "布局");
                categories.Add("Localization", "本地化");
                categories.Add("Property Changed", "属性变更");
                categories.Add("Focus", "焦点");
                categories.Add("Key", "键盘");
                categories.Add("Mouse", "鼠标");
                categories.Add("Drag Drop", "拖放");
                categories.Add("ToolTips", "提示文本");
                categories.Add("Images", "图像");
                categories.Add("Format", "格式");
                categories.Add("Drop-Down", "下拉框");

                // Descriptions
                // InputPanel
                descriptions.Add("C1InputPanel", "可以创建强大的数据输入应用程序的容器控件。");
                // The descriptions use the same "Type.Member" keys as the Korean branch, with the
                // bare panel key on the line above. New description keys must be added here and in
                // the Korean branch, because each branch fills the tables only for its own culture
                // prefix.
                descriptions.Add("C1InputPanel.VisualStyle", "输入面板控件的视觉样式。");
                descriptions.Add("C1InputPanel.BorderThickness", "边框的粗细。");
                descriptions.Add("C1InputPanel.BorderColor", "边框的颜色。");
                descriptions.Add("C1InputPanel.ErrorFrameThickness", "用于表示无效输入的可视警告的框架粗细。");
                descriptions.Add("C1InputPanel.ErrorFrameColor", "用于表示无效输入的可视警告的框架颜色。");
                descriptions.Add("C1InputPanel.ImageList", "获取显示在输入面板的图片的ImageList。");
                descriptions.Add("C1InputPanel.ChildSpacing", "输入组件之间的间距。");
                descriptions.Add("C1InputPanel.GroupIndent", "在一个分组中的输入组件前面的缩进。");
                descriptions.Add("C1InputPanel.Padding", "输入面板内部的间距。");
                descriptions.Add("C1InputPanel.ForceScrollBars", "指示是否滚动条应当保持可见，即使这些滚动条不是必需显示。");
                descriptions.Add("C1InputPanel.SmoothScrolling", "指示是否平滑地滚动面板。");
                descriptions.Add("C1InputPanel.MouseWheelEdit", "指示是否用户可以通过鼠标滚轮改变输入组件中的数据值。");
                descriptions.Add("C1InputPanel.ReadOnly", "指示是否面板运行在只读模式。");
                descriptions.Add("C1InputPanel.ToolTipSettings", "内置提示文本的属性。");
                descriptions.Add("C1InputPanel.Items", "此面板上的输入组件的集合。");
                descriptions.Add("C1InputPanel.DataMember", "该面板应当显示的位于DataSource对象中的特定列表。");
                descriptions.Add("C1InputPanel.DataSource", "面板的数据源对象。");
                descriptions.Add("C1InputPanel.ToolTipLinkClicked", "在用户单击提示文本中的超链接之后触发。");

                // InputButton
                descriptions.Add("InputButton.CheckOnClick", "指示是否当单击按钮时，按钮应当切换其按下状态。");
                // The button texts keep the ImageSize property name in ASCII inside full-width
                // quotes, as in ‘ImageSize’. The property name stays recognisable while the
                // surrounding punctuation follows Chinese style.
                descriptions.Add("InputButton.Pressed", "指示是否按钮为按下状态。");
                descriptions.Add("InputButton.DialogResult", "来自于通过单击按钮显示的模态对话框的对话框结果。");
                descriptions.Add("InputButton.AutoEllipsis", "启用自动处理超出按钮宽度的文本。");
                descriptions.Add("InputButton.Image", "关联到此按钮的图片。");
                descriptions.Add("InputButton.ImageIndex", "此图片位于ImageList中的索引。");
                descriptions.Add("InputButton.ImageKey", "ImageList中的图片键值。");
                descriptions.Add("InputButton.ImageSize", "显示在按钮上的图片尺寸。");
                descriptions.Add("InputButton.ImageAlign", "在ImageSize属性指定的范围内部，图片的对齐方式。");
                descriptions.Add("InputButton.ImageScaling", "指定图片如何拉伸以适应‘ImageSize’指定的范围。。");
                descriptions.Add("InputButton.PressedChanged", "当Pressed属性发生改变时触发。");

                // InputCheckBox
                descriptions.Add("InputCheckBox.ThreeState", "指示是否InputCheckBox允许三种复选状态而不是两种。");
                // As in the Korean branch, each type's AutoEllipsis, CheckAlign and Checked
                // entries are separate keys. The radio button's Checked text is the same as the
                // check box's here, and that is allowed because only keys must differ.
                descriptions.Add("InputCheckBox.Checked", "指示是否组件为复选选中状态。");
                descriptions.Add("InputCheckBox.CheckState", "指定组件的状态。");
                descriptions.Add("InputCheckBox.CheckAlign", "指定在组件内部，复选框应当被放置的位置。");
                descriptions.Add("InputCheckBox.AutoEllipsis", "启用自动处理超出组件宽度的文本。");
                descriptions.Add("InputCheckBox.CheckedChanged", "当Checked属性的值发生改变时触发。");

                // InputComboBox
                descriptions.Add("InputComboBox.DataSource", "InputComboBox的数据源对象。");
                // The combo box entries come as property and Changed-event pairs.
                // "InputComboBox.Format" again describes formatting bound display values, not a
                // format string.
                descriptions.Add("InputComboBox.DisplayMember", "显示此InputComboBox的属性。");
                descriptions.Add("InputComboBox.ValueMember", "用作InputComobBox中项目的真实值的属性。");
                descriptions.Add("InputComboBox.FormattingEnabled", "指示是否格式应用到InputComboBox的DisplayMember属性上。");
                descriptions.Add("InputComboBox.UpdateListPosition", "指示是否当SelectedIndex改变时，底层的CurrencyManager的Position属性应当更新。");
                descriptions.Add("InputComboBox.DropDownStyle", "指定InputComboBox的样式。");
                descriptions.Add("InputComboBox.AutoCompleteMode", "控制InputComboBox的自动完成功能如何工作的选项。");
                descriptions.Add("InputComboBox.Items", "该InputComboBox中项目的集合。");
                descriptions.Add("InputComboBox.AutoEllipsis", "启用自动处理超出组件宽度的文本。");
                descriptions.Add("InputComboBox.MaxLength", "此InputComboBox的Text属性接受的最大字符串长度。");
                descriptions.Add("InputComboBox.TextAlign", "指定在此InputComboBox中文本如何对齐。");
                descriptions.Add("InputComboBox.MaxDropDownItems", "下拉列表中显示的项目的最大个数。");
                descriptions.Add("InputComboBox.GripHandleVisible", "指示是否下拉列表可以改变尺寸。");
                descriptions.Add("InputComboBox.MismatchValueErrorText", "如果输入的文本和查询表的任何一个项目都不匹配时，出现的错误消息。");
                descriptions.Add("InputComboBox.ReadOnly", "指示是否此组件的内容可以被改变。");
                descriptions.Add("InputComboBox.DataSourceChanged", "当DataSource属性发生改变时触发。");
                descriptions.Add("InputComboBox.DisplayMemberChanged", "当DisplayMember属性发生改变时触发。");
                descriptions.Add("InputComboBox.ValueMemberChanged", "当ValueMember属性发生改变时触发。");
                descriptions.Add("InputComboBox.SelectedValueChanged", "当SelectedValue属性发生改变时触发。");
                descriptions.Add("InputComboBox.FormattingEnabledChanged", "当FormattingEnabled属性发生改变时触发。");
                descriptions.Add("InputComboBox.Format", "格式化一个进行数据绑定的InputComboBox的显示值。");
                descriptions.Add("InputComboBox.SelectedIndexChanged", "当SelectedIndex属性的值发生改变时触发。");
                descriptions.Add("InputComboBox.HighlightedIndexChanged", "当HighlightedIndex属性的值发生改变时触发。");

                // InputComponent
                descriptions.Add("InputComponent.DataBindings", "获取组件的数据绑定集合的引用。");
                // The shared component entries. The DisableOnNoData text puts the
                // "CurrencyManager.Count = 0" example in full-width parentheses inside the
                // sentence. Height and Width keep the -1 automatic-size rule.
                descriptions.Add("InputComponent.BoundValue", "获取或设置与此组件关联的数据绑定值。");
                descriptions.Add("InputComponent.DataSource", "此输入组件的数据源对象。");
                descriptions.Add("InputComponent.DataField", "该组件绑定到数据源的字段。");
                descriptions.Add("InputComponent.DisableOnNoData", "指示是否当绑定到空白数据源（例如，当CurrencyManager.Count = 0）时，禁用该组件。");
                descriptions.Add("InputComponent.ElementHeight", "内部元素的高度。");
                descriptions.Add("InputComponent.ElementWidth", "内部元素的宽度。");
                descriptions.Add("InputComponent.Height", "该组件的高度。设置为-1表示组件自动计算该置。");
                descriptions.Add("InputComponent.Width", "该组件的宽度。设置为-1表示组件自动计算该置。");
                descriptions.Add("InputComponent.HorizontalAlign", "获取或设置内容如何在该InputComponent中间水平对齐。");
                descriptions.Add("InputComponent.VerticalAlign", "获取或设置内容如何在该InputComponent中间垂直对齐。");
                descriptions.Add("InputComponent.Padding", "指定输入组件的内边距。");
                descriptions.Add("InputComponent.Enabled", "指示是否组件可以响应用户交互操作。");
                descriptions.Add("InputComponent.Visibility", "该组件的显示状态。");
                descriptions.Add("InputComponent.TabStop", "指示是否组件可以响应用户交互操作。");
                descriptions.Add("InputComponent.Break", "指定布局如何在组件之后打断流布局。");
                descriptions.Add("InputComponent.ToolTip", "显示为该组件提示文本的文本（可能包含HTML标记）。");
                descriptions.Add("InputComponent.ErrorText", "带有可选HTML标记的错误描述字符串。");
                descriptions.Add("InputComponent.Text", "关联到该组件的文本。");
                descriptions.Add("InputComponent.Bounds", "获取组件在其父组件内部的位置。");
                descriptions.Add("InputComponent.Font", "InputComponent使用的字体。");
                descriptions.Add("InputComponent.FontPadding", "指示是否InputComponent应当使用内边距以避免文本被剪裁。");
                descriptions.Add("InputComponent.ForeColor", "用来显示InputComponent内文本的颜色。");
                descriptions.Add("InputComponent.Validating", "在组件失去焦点之前触发以验证组件的内容。");
                descriptions.Add("InputComponent.Validated", "在组件的内容已经被验证之后触发。");
                // KeyDown and KeyPress share one text again. That is legal because the keys
                // differ.
                descriptions.Add("InputComponent.KeyDown", "当当组件具有焦点时，按下一个按键时触发。");
                descriptions.Add("InputComponent.KeyPress", "当当组件具有焦点时，按下一个按键时触发。");
                descriptions.Add("InputComponent.KeyUp", "当当组件具有焦点时，释放一个按键时触发。");
                descriptions.Add("InputComponent.GotFocus", "当该组件获取焦点时触发。");
                descriptions.Add("InputComponent.LostFocus", "当该组件失去焦点时触发。");
                descriptions.Add("InputComponent.Click", "当单击该组件时触发。");
                descriptions.Add("InputComponent.DoubleClick", "当双击该组件时触发。");
                descriptions.Add("InputComponent.ContextMenuShowing", "当应当显示上下文菜单时触发。");
                descriptions.Add("InputComponent.TextChanged", "当Text属性的值发生改变时触发。");
                descriptions.Add("InputComponent.BoundValueChanged", "当BoundValue属性的值发生改变时触发。");
                descriptions.Add("InputComponent.ChangeCommitted", "当用户提交对组件内容的改变时触发。");
                descriptions.Add("InputComponent.ChangeCanceled", "当用户取消对组件内容的改变时触发。");
                descriptions.Add("InputComponent.MouseDown", "当用户在组件上按下鼠标按键时触发。");
                descriptions.Add("InputComponent.MouseMove", "当用户移动鼠标到组件上方时触发。");
                descriptions.Add("InputComponent.MouseUp", "当用户在组件上释放鼠标按键时触发。");
                descriptions.Add("InputComponent.MouseEnter", "当鼠标进入组件范围内时触发。");
                descriptions.Add("InputComponent.MouseLeave", "当鼠标离开组件范围内时触发。");

                // InputControlHost
                descriptions.Add("InputControlHost.BackColor", "宿主控件的背景色。");
                // The host control entries. The event keys such as Enter, Leave and Paint remain
                // English in the key part; only the descriptions are Chinese.
                descriptions.Add("InputControlHost.BackgroundImage", "用作宿主控件的背景图。");
                descriptions.Add("InputControlHost.BackgroundImageLayout", "用作宿主控件的背景图的布局。");
                descriptions.Add("InputControlHost.ForeColor", "宿主控件的前景色，用作显示文本。");
                descriptions.Add("InputControlHost.AllowDrop", "指示是否宿主控件可以接受用户拖拽过来的数据。");
                descriptions.Add("InputControlHost.CausesValidation", "指示是否宿主控件触发验证事件。");
                descriptions.Add("InputControlHost.Font", "用来显示宿主控件文本的字体。");
                descriptions.Add("InputControlHost.RightToLeft", "指示是否宿主控件应当为RTL语言从左到右显示。");
                descriptions.Add("InputControlHost.Resize", "当宿主控件改变尺寸时触发。");
                descriptions.Add("InputControlHost.BackColorChanged", "当BackColor属性的值发生改变时触发。");
                descriptions.Add("InputControlHost.ForeColorChanged", "当ForeColor属性的值发生改变时触发。");
                descriptions.Add("InputControlHost.RightToLeftChanged", "当RightToLeft属性的值发生改变时触发。");
                descriptions.Add("InputControlHost.Enter", "当鼠标进入宿主控件范围时触发。");
                descriptions.Add("InputControlHost.Leave", "当鼠标离开宿主控件范围时触发。");
                descriptions.Add("InputControlHost.MouseHover", "当鼠标指针悬停在宿主控件上方时触发。");
                descriptions.Add("InputControlHost.Paint", "当宿主控件重绘时触发。");
                descriptions.Add("InputControlHost.VisibleChanged", "当Visible属性的值发生改变时触发。");
                descriptions.Add("InputControlHost.EnabledChanged", "当Enabled属性的值发生改变时触发。");
                descriptions.Add("InputControlHost.DragDrop", "当用户拖拽一个项目并且释放鼠标按键，表示该项目应当拖放到宿主控件时触发。");
                descriptions.Add("InputControlHost.DragEnter", "当用户拖拽一个项目到宿主控件客户区时触发。");
                descriptions.Add("InputControlHost.DragLeave", "当用户拖拽一个项目，并且鼠标指针不再位于宿主控件客户区时触发。");
                descriptions.Add("InputControlHost.DragOver", "当用户拖拽一个项目经过宿主控件客户区时触发。");
                descriptions.Add("InputControlHost.QueryContinueDrag", "在拖放操作执行过程中触发，允许拖拽源决定是否应当取消该拖放操作。");
                descriptions.Add("InputControlHost.GiveFeedback", "在拖放操作执行过程中触发。");

                // InputDataNavigator
                descriptions.Add("InputDataNavigator.DataSource", "该InputDataNavigator的数据源。");
                // Navigator descriptions. Button names inside the tooltip and image texts are
                // wrapped in full-width “” quotes, and the option flags above use ‘’. The same
                // eleven buttons appear in the same order as in the Korean branch.
                descriptions.Add("InputDataNavigator.DataMember", "该InputDataNavigator定位到的DataSource对象中具体的列表。");
                descriptions.Add("InputDataNavigator.NavigatorItems", "指示哪些项目应当显示在InputDataNavigator上。");
                descriptions.Add("InputDataNavigator.ShowEditButton", "指示是否该‘编辑’按钮应当显示在InputDataNavigator上。");
                descriptions.Add("InputDataNavigator.ShowSaveButton", "指示是否该‘保存数据’按钮应当显示在InputDataNavigator上。");
                descriptions.Add("InputDataNavigator.ShowReloadButton", "指示是否该‘重新加载数据’按钮应当显示在InputDataNavigator上。");
                descriptions.Add("InputDataNavigator.ImageSize", "显示在按钮上图片的尺寸。");
                descriptions.Add("InputDataNavigator.ImageAlign", "在ImageSize属性指定的范围内部，图片的对齐方式。");
                descriptions.Add("InputDataNavigator.ImageScaling", "指定图片如何拉伸以适应‘ImageSize’指定的范围。。");
                descriptions.Add("InputDataNavigator.PositionWidth", "显示当前位置的文本框的宽度。");
                descriptions.Add("InputDataNavigator.TextAlign", "获取或设置显示当前位置的文本框中文本如何对齐。");
                descriptions.Add("InputDataNavigator.CountLabelFormat", "作为计数标签显示的字符串。");
                descriptions.Add("InputDataNavigator.WrongPositionErrorText", "如果指定位置序号不正确，显示的错误消息。");
                descriptions.Add("InputDataNavigator.MoveFirstToolTip", "“移动到开始”按钮关联的提示文本。");
                descriptions.Add("InputDataNavigator.MovePreviousToolTip", "“移动到上一个”按钮关联的提示文本。");
                descriptions.Add("InputDataNavigator.MoveNextToolTip", "“移动到下一个”按钮关联的提示文本。");
                descriptions.Add("InputDataNavigator.MoveLastToolTip", "“移动到末尾”按钮关联的提示文本。");
                descriptions.Add("InputDataNavigator.AddNewToolTip", "“新建”按钮关联的提示文本。");
                descriptions.Add("InputDataNavigator.DeleteToolTip", "“删除”按钮关联的提示文本。");
                descriptions.Add("InputDataNavigator.EditToolTip", "“编辑”按钮关联的提示文本。");
                descriptions.Add("InputDataNavigator.ApplyToolTip", "“应用”按钮关联的提示文本。");
                descriptions.Add("InputDataNavigator.CancelToolTip", "“取消”按钮关联的提示文本。");
                descriptions.Add("InputDataNavigator.SaveToolTip", "“保存数据”按钮关联的提示文本。");
                descriptions.Add("InputDataNavigator.ReloadToolTip", "“重新加载数据”按钮关联的提示文本。");
                descriptions.Add("InputDataNavigator.MoveFirstImage", "“移动到开始”按钮关联的图片。");
                descriptions.Add("InputDataNavigator.MovePreviousImage", "“移动到上一个”按钮关联的图片。");
                descriptions.Add("InputDataNavigator.MoveNextImage", "“移动到下一个”按钮关联的图片。");
                descriptions.Add("InputDataNavigator.MoveLastImage", "“移动到末尾”按钮关联的图片。");
                descriptions.Add("InputDataNavigator.AddNewImage", "“新建”按钮关联的图片。");
                descriptions.Add("InputDataNavigator.DeleteImage", "“删除”按钮关联的图片。");
                descriptions.Add("InputDataNavigator.EditImage", "“编辑”按钮关联的图片。");
                descriptions.Add("InputDataNavigator.ApplyImage", "“应用”按钮关联的图片。");
                descriptions.Add("InputDataNavigator.CancelImage", "“取消”按钮关联的图片。");
                descriptions.Add("InputDataNavigator.SaveImage", "“保存数据”按钮关联的图片。");
                descriptions.Add("InputDataNavigator.ReloadImage", "“重新加载数据”按钮关联的图片。");
                // The repeat-timing texts for the previous and next buttons state milliseconds,
                // matching the unit used by the spin button and track bar texts further down.
                descriptions.Add("InputDataNavigator.MoveButtonPressDelay", "‘移动到前一个’ 以及 ‘移动到后一个’ 按钮开始触发单击事件之前的间隔，以毫秒为单位。");
                descriptions.Add("InputDataNavigator.MoveButtonPressInterval", "当‘移动到前一个’ 以及 ‘移动到后一个’ 按钮持续按下时，单击事件触发之间的间隔，以毫秒为单位。");
                descriptions.Add("InputDataNavigator.ConfirmDelete", "在删除一行之前触发。允许询问用户并且必要情况下取消删除。");
                descriptions.Add("InputDataNavigator.Editing", "当‘编辑’按钮单击时触发。");
                descriptions.Add("InputDataNavigator.SaveData", "当‘保存数据’按钮单击时触发。");
                descriptions.Add("InputDataNavigator.ReloadData", "当‘重新加载数据’按钮单击时触发。");
                descriptions.Add("InputDataNavigator.PositionChanged", "当当前位置发生变化时触发。");
                descriptions.Add("InputDataNavigator.Error", "当按钮单击动作执行过程中触发异常时触发。");
                descriptions.Add("InputDataNavigator.BeforeButtonClick", "当一个导航按钮被单击，在其内建处理逻辑执行之前触发。");
                descriptions.Add("InputDataNavigator.ButtonClick", "当单击一个导航按钮时触发。");

                // InputDatePicker
                descriptions.Add("InputDatePicker.Value", "指定到该组件的数据值。");
                // The date picker entries keep Format and StandardFormat as separate keys: one a
                // custom format string, the other a standard format choice.
                descriptions.Add("InputDatePicker.ValueIsNull", "指示是否选中的日期为空值。");
                descriptions.Add("InputDatePicker.Format", "自定义日期格式字符串。");
                descriptions.Add("InputDatePicker.StandardFormat", "设置标准日期格式。");
                descriptions.Add("InputDatePicker.ShowToday", "指示是否在日历底部显示今日日期。");
                descriptions.Add("InputDatePicker.ReadOnly", "指示是否此组件的内容可以被改变。");
                descriptions.Add("InputDatePicker.TextAlign", "获取或设置文本如何在InputDatePicker中对齐。");
                descriptions.Add("InputDatePicker.ValueChanged", "当Value属性发生改变时触发。");
                descriptions.Add("InputDatePicker.PrepareDateFormat", "当DateFormat属性重新创建时触发。");
                descriptions.Add("InputDatePicker.FormatChanged", "当Format属性发生改变时触发。");

                // InputDropDown
                descriptions.Add("InputDropDown.DropDown", "当该元素的下拉部分显示时触发。");
                // The two drop-down events, for showing and closing the drop-down part of the
                // element.
                descriptions.Add("InputDropDown.DropDownClosed", "指示该元素下拉部分已经关闭。");

                // InputGroupHeader
                descriptions.Add("InputGroupHeader.HotkeyPrefix", "指定分组标头文本中的显示热键前缀的类型。");
                // The group header entries repeat the image member set under the
                // "InputGroupHeader." prefix, plus the collapse pair and the back colour pair with
                // their Changed events.
                descriptions.Add("InputGroupHeader.TextAlign", "获取或设置文本如何在InputGroupHeader中对齐。");
                descriptions.Add("InputGroupHeader.Image", "关联到InputGroupHeader的图片。");
                descriptions.Add("InputGroupHeader.ImageIndex", "ImageList中，该图片的索引。");
                descriptions.Add("InputGroupHeader.ImageKey", "ImageList中，该图片的键值。");
                descriptions.Add("InputGroupHeader.ImageSize", "显示在InputGroupHeader上的图片尺寸。");
                descriptions.Add("InputGroupHeader.ImageAlign", "在ImageSize属性指定的范围内部，图片的对齐方式。");
                descriptions.Add("InputGroupHeader.ImageScaling", "指定图片如何拉伸以适应‘ImageSize’指定的范围。。");
                descriptions.Add("InputGroupHeader.BackColor", "InputGroupHeader的背景色。");
                descriptions.Add("InputGroupHeader.Collapsible", "指示是否该分组可以展开/收起。");
                descriptions.Add("InputGroupHeader.Collapsed", "指示是否分组为收起状态。");
                descriptions.Add("InputGroupHeader.BackColorChanged", "当BackColor属性发生改变时触发。");
                descriptions.Add("InputGroupHeader.CollapsedChanged", "当Collapsed属性发生改变时触发。");

                // InputHtmlLabel
                descriptions.Add("InputHtmlLabel.LinkClicked", "当用户单击InputHtmlLabel组件内部的链接时触发。");

                // InputImage
                descriptions.Add("InputImage.Image", "关联到InputImage组件的图片。");
                // The HTML label entry on the line above has one key. The image component's three
                // properties each come with a Changed event, giving six keys under "InputImage.".
                descriptions.Add("InputImage.ImageAlign", "获取或设置图片如何在InputImage组件内对齐。");
                descriptions.Add("InputImage.ImageScaling", "指定图片如何改变尺寸以适应InputImage组件内部。");
                descriptions.Add("InputImage.ImageChanged", "当当前图片发生变化时触发。");
                descriptions.Add("InputImage.ImageAlignChanged", "当ImageAlign属性发生改变时触发。");
                descriptions.Add("InputImage.ImageScalingChanged", "当ImageScaling属性发生改变时触发。");

                // InputLabel
                descriptions.Add("InputLabel.AutoEllipsis", "启用自动处理超出标签宽度的文本。");
                // The label entries: AutoEllipsis, HotkeyPrefix and WordWrap under the
                // "InputLabel." prefix.
                descriptions.Add("InputLabel.HotkeyPrefix", "指定标签文本中的显示热键前缀的类型。");
                descriptions.Add("InputLabel.WordWrap", "指示是否文本应当允许在InputLabel内部折行。");

                // InputMaskedTextBox
                descriptions.Add("InputMaskedTextBox.AllowPromptAsInput", "指示是否提示字符是有效的输入。");
                // The masked text box entries. The terms for literal and prompt characters are
                // translated, while ValidatingType and Text stay as English member names inside
                // the Chinese sentences.
                descriptions.Add("InputMaskedTextBox.AsciiOnly", "指示是否仅接受ASCII字符作为有效的输入。");
                descriptions.Add("InputMaskedTextBox.BeepOnError", "指示是否在键入一个无效字符时掩码文本框将发出蜂鸣警报。");
                descriptions.Add("InputMaskedTextBox.CutCopyMaskFormat", "指示是否拷贝到剪贴板的文本包含字面字符和/或提示字符。");
                descriptions.Add("InputMaskedTextBox.HidePromptOnLeave", "指示是否当掩码文本框失去焦点时，掩码文本框中间的提示文本是否隐藏。");
                descriptions.Add("InputMaskedTextBox.InsertKeyMode", "该掩码文本框文本插入模式。");
                descriptions.Add("InputMaskedTextBox.Mask", "运行时下使用的输入掩码。");
                descriptions.Add("InputMaskedTextBox.PromptChar", "InputMaskedTextBox中，表示用户缺失输入的占位字符。");
                descriptions.Add("InputMaskedTextBox.ReadOnly", "指示是否此组件的内容可以被改变。");
                descriptions.Add("InputMaskedTextBox.ResetOnPrompt", "指示是否此组件的内容可以被改变。");
                descriptions.Add("InputMaskedTextBox.ResetOnSpace", "获取或设置一个值，该值决定如何处理空格输入字符。");
                descriptions.Add("InputMaskedTextBox.SkipLiterals", "指示是否用户允许重复输入字面值。");
                descriptions.Add("InputMaskedTextBox.TextMaskFormat", "指示是否从Text属性返回的值包含字面字符和/或提示字符。");
                descriptions.Add("InputMaskedTextBox.TextAlign", "获取或设置文本如何在InputMaskedTextBox中对齐。");
                descriptions.Add("InputMaskedTextBox.MaskChanged", "当Mask属性的值发生改变时触发。");
                descriptions.Add("InputMaskedTextBox.IsOverwriteModeChanged", "在插入模式发生变更之后触发。");
                descriptions.Add("InputMaskedTextBox.MaskInputRejected", "当输入的字符或文字不符合掩码规范时触发。");
                descriptions.Add("InputMaskedTextBox.TypeValidationCompleted", "当InputMaskedTextBox使用ValidatingType对当前值完成解析时触发。");

                // InputMenu
                descriptions.Add("InputMenu.Items", "InputMenu中项目的集合。");
                // The menu entries: the same six image-related members as the button, plus Items
                // and AutoEllipsis.
                descriptions.Add("InputMenu.AutoEllipsis", "启用自动处理超出组件宽度的文本。");
                descriptions.Add("InputMenu.Image", "关联到菜单的图片。");
                descriptions.Add("InputMenu.ImageIndex", "ImageList中，该图片的索引。");
                descriptions.Add("InputMenu.ImageKey", "ImageList中，该图片的键值。");
                descriptions.Add("InputMenu.ImageSize", "显示在菜单按钮上的图片尺寸。");
                descriptions.Add("InputMenu.ImageAlign", "在ImageSize属性指定的范围内部，图片的对齐方式。");
                descriptions.Add("InputMenu.ImageScaling", "指定图片如何拉伸以适应‘ImageSize’指定的范围。。");

                // InputNumericBox
                descriptions.Add("InputNumericBox.Value", "组件中的当前的Decimal值。");
                // The numeric box entries. The pattern texts again say their meaning depends on
                // StandardFormat, and SpinButtonClick is described as raised before the built-in
                // handling.
                descriptions.Add("InputNumericBox.ValueIsNull", "指示是否当前值为空值。");
                descriptions.Add("InputNumericBox.Minimum", "该组件接受的最小值。");
                descriptions.Add("InputNumericBox.Maximum", "该组件接受的最大值。");
                descriptions.Add("InputNumericBox.Increment", "当用户按下向上或者向下的方向键时，Value属性改变的量。");
                descriptions.Add("InputNumericBox.Format", "InputNumericBox中显示的值的格式。");
                descriptions.Add("InputNumericBox.StandardFormat", "设置标准数值格式。");
                descriptions.Add("InputNumericBox.DecimalPlaces", "InputNumericBox中显示的小数位数。");
                descriptions.Add("InputNumericBox.CurrencySymbol", "用作通货符号的字符串。");
                descriptions.Add("InputNumericBox.PositivePattern", "正数值的格式模式。其含义取决于StandardFormat。");
                descriptions.Add("InputNumericBox.NegativePattern", "负数值的格式模式。其含义取决于StandardFormat。");
                descriptions.Add("InputNumericBox.ShowSpinButtons", "指示是否数值调节按钮应当出现在InputNumericBox上。");
                descriptions.Add("InputNumericBox.SpinButtonPressDelay", "在数值调节按钮开始触发单击事件之前的时间间隔，以毫秒为单位。");
                descriptions.Add("InputNumericBox.SpinButtonPressInterval", "在数值调节按钮持续按下时，两次重复触发的单击事件的时间间隔，以毫秒为单位。");
                descriptions.Add("InputNumericBox.OutOfRangeErrorText", "如果输入的值超出了允许的范围，出现的错误信息。");
                descriptions.Add("InputNumericBox.ReadOnly", "指示是否此组件的内容可以被改变。");
                descriptions.Add("InputNumericBox.TextAlign", "获取或设置文本如何在InputNumericBox中对齐。");
                descriptions.Add("InputNumericBox.ValueChanged", "当Value属性发生改变时触发。");
                descriptions.Add("InputNumericBox.PrepareNumberFormat", "当NumberFormat属性重新构造时触发。");
                descriptions.Add("InputNumericBox.FormatChanged", "当Format属性发生改变时触发。");
                descriptions.Add("InputNumericBox.SpinButtonClick", "当单击上/下按钮，在其默认内置处理逻辑执行之前触发。");

                // InputProgressBar
                descriptions.Add("InputProgressBar.Value", "InputProgressBar的当前值。");
                // The progress bar entries name the PerformStep() method verbatim, so a rename in
                // code leaves this text naming the old method.
                descriptions.Add("InputProgressBar.Minimum", "进度条范围的最小值。");
                descriptions.Add("InputProgressBar.Maximum", "进度条范围的最大值。");
                descriptions.Add("InputProgressBar.Step", "当调用PerformStep()方法时，进度条当前值增加的量。");
                descriptions.Add("InputProgressBar.ValueChanged", "当当前值发生该改变时触发。");

                // InputRadioButton
                descriptions.Add("InputRadioButton.Checked", "指示是否组件为复选选中状态。");
                // The radio button entries. GroupName is described as choosing which radio buttons
                // exclude one another.
                descriptions.Add("InputRadioButton.GroupName", "通过名称指定哪些InputRadioButton组件是互斥。");
                descriptions.Add("InputRadioButton.CheckAlign", "指定单选复选框应放置在组件中的位置。");
                descriptions.Add("InputRadioButton.AutoEllipsis", "启用自动处理超出组件宽度的文本。");
                descriptions.Add("InputRadioButton.CheckedChanged", "当Checked属性的值发生改变时触发。");
                descriptions.Add("InputRadioButton.SelectedIndexChanged", "当SelectedIndex属性的值发生改变时触发。");

                // InputSeparator
                descriptions.Add("InputSeparator.Height", "该组件的高度。");
                // The separator's own Height and Width keys, without the -1 rule given for the
                // shared component keys.
                descriptions.Add("InputSeparator.Width", "该组件的宽度。");

                // InputTextBox
                descriptions.Add("InputTextBox.PasswordChar", "在InputTextBox中用作密码掩码字符的字符。");
                // The text box entries. AcceptsReturn and AcceptsTab are described for multiline
                // mode.
                descriptions.Add("InputTextBox.UseSystemPasswordChar", "指示是否InputTextBox中的文本应当显示为默认密码字符。");
                descriptions.Add("InputTextBox.MaxLength", "组件中允许的最大字符数。");
                descriptions.Add("InputTextBox.ReadOnly", "指示是否此组件的内容可以被改变。");
                descriptions.Add("InputTextBox.TextAlign", "获取或设置文本如何在InputTextBox中对齐。");
                descriptions.Add("InputTextBox.WordWrap", "指示是否允许文本在InputTextBox中折行。");
                descriptions.Add("InputTextBox.Multiline", "决定是否用户可以向InputTextBox中键入多于一行的文本。");
                descriptions.Add("InputTextBox.AcceptsReturn", "决定是否InputTextBox应当在多行模式下处理Enter键。");
                descriptions.Add("InputTextBox.AcceptsTab", "决定是否InputTextBox应当在多行模式下处理Tab键。");

                // InputTimePicker
                descriptions.Add("InputTimePicker.Value", "指定到该组件的时间值。");
                // The time picker entries. The BoundToTimeField text names TimeSpan in English and
                // describes the alternative as a date-time value in Chinese.
                descriptions.Add("InputTimePicker.ValueIsNull", "指示是否选中的时间为空值。");
                descriptions.Add("InputTimePicker.BoundToTimeField", "指示是否BoundValue属性应当返回一个TimeSpan类型的值，而不是日期时间类型的值。");
                descriptions.Add("InputTimePicker.Format", "自定义时间格式字符串。");
                descriptions.Add("InputTimePicker.StandardFormat", "设置标准时间格式。");
                descriptions.Add("InputTimePicker.ShowSpinButtons", "指示是否数值调整按钮应当出现在InputTimePicker中。");
                descriptions.Add("InputTimePicker.SpinButtonPressDelay", "在数值调节按钮开始触发单击事件之前的时间间隔，以毫秒为单位。");
                descriptions.Add("InputTimePicker.SpinButtonPressInterval", "在数值调节按钮持续按下时，两次重复触发的单击事件的时间间隔，以毫秒为单位。");
                descriptions.Add("InputTimePicker.ReadOnly", "指示是否此组件的内容可以被改变。");
                descriptions.Add("InputTimePicker.TextAlign", "获取或设置文本如何在InputTimePicker中对齐。");
                descriptions.Add("InputTimePicker.ValueChanged", "当Value属性发生改变时触发。");
                descriptions.Add("InputTimePicker.PrepareTimeFormat", "当TimeFormat属性重新构建时触发。");
                descriptions.Add("InputTimePicker.FormatChanged", "当Format属性发生改变时触发。");
                descriptions.Add("InputTimePicker.SpinButtonClick", "当单击上/下按钮，在其默认内置处理逻辑执行之前触发。");

                // InputTrackBar
                descriptions.Add("InputTrackBar.Orientation", "指定一个值，该值表示InputTrackBar的水平或者垂直方向。");
                // The track bar entries: StepFrequency for thumb positions, TickFrequency for
                // drawn ticks, and the plus and minus button timings in milliseconds.
                descriptions.Add("InputTrackBar.Value", "InputTrackBar的当前值。");
                descriptions.Add("InputTrackBar.Minimum", "跟踪条范围的最小值。");
                descriptions.Add("InputTrackBar.Maximum", "跟踪条范围的最大值。");
                descriptions.Add("InputTrackBar.StepFrequency", "指定InputTrackBar上两个翻阅位置之间的增量。");
                descriptions.Add("InputTrackBar.TickFrequency", "指定InputTrackBar绘制的两个刻度之间的增量。");
                descriptions.Add("InputTrackBar.ButtonPressDelay", "在‘+’和‘-’按钮开始触发单击事件之前的时间间隔，以毫秒为单位。");
                descriptions.Add("InputTrackBar.ButtonPressInterval", "在‘+’和‘-’按钮持续按下时，重复触发的两次单击事件之间的时间间隔，以毫秒为单位。");
                descriptions.Add("InputTrackBar.ValueChanged", "当Value属性发生改变时触发。");
                descriptions.Add("InputTrackBar.Scroll", "当鼠标或者键盘动作移动了翻阅按钮时触发。");

                // ToolTipSettings
                descriptions.Add("ToolTipSettings.Active", "获取或设置一个值，该值指示是否提示文本处于活动状态。");
                // The tooltip settings. The StripAmpersands text uses a full-width ampersand,
                // which is a different character from the ASCII & the setting refers to. That only
                // affects how the description reads.
                descriptions.Add("ToolTipSettings.AutomaticDelay", "富提示文本自动延迟。");
                descriptions.Add("ToolTipSettings.AutoPopDelay", "当鼠标指针固定在控件内部的时候，提示文本持续可见的一段时间（以毫秒为单位）。");
                descriptions.Add("ToolTipSettings.ShowAlways", "指示是否显示一个提示文本窗体，即使其父控件没有处于活动状态。");
                descriptions.Add("ToolTipSettings.InitialDelay", "在提示文本出现之前间隔的时间。");
                descriptions.Add("ToolTipSettings.ReshowDelay", "当鼠标指针从一个控件移动到另外一个控件时，在显示下一个提示文本之前必须等待的时间。");
                descriptions.Add("ToolTipSettings.BackColor", "提示文本窗体的背景色。");
                descriptions.Add("ToolTipSettings.ForeColor", "提示文本窗体的前景色。");
                descriptions.Add("ToolTipSettings.Font", "用来显示提示文本的默认字体。");
                descriptions.Add("ToolTipSettings.Shadow", "指示是否提示文本应当显示一个阴影。");
                descriptions.Add("ToolTipSettings.Border", "指示是否提示文本应当显示一个实线边框。");
                descriptions.Add("ToolTipSettings.BorderColor", "当Border属性设置为true时，提示文本周围绘制的边框的颜色。");
                descriptions.Add("ToolTipSettings.BackgroundImage", "先是在提示文本窗体的背景图。");
                descriptions.Add("ToolTipSettings.BackgroundImageLayout", "如InputImageLayout枚举定义的背景图的布局。");

                // The remaining tooltip settings. The empty line above separates them without
                // changing anything, since every Add is independent of its position.
                descriptions.Add("ToolTipSettings.IsBalloon", "指示是否提示文本显示为气球形状。");
                descriptions.Add("ToolTipSettings.RoundedCorners", "指示是否提示文本窗体具有圆角。");
                descriptions.Add("ToolTipSettings.StripAmpersands", "指示是否＆符号在文本应该被隐藏。");
                descriptions.Add("ToolTipSettings.UseFading", "指示是否在显示提示文本时使用淡出效果。");
                descriptions.Add("ToolTipSettings.Opacity", "获取或设置提示文本的不透明度。");
                descriptions.Add("ToolTipSettings.HitTestVisible", "指定提示文本对鼠标可见。");
                descriptions.Add("ToolTipSettings.MaximumWidth", "提示文本的最大宽度。");
                descriptions.Add("ToolTipSettings.Images", "可能显示在提示文本的图片的集合。");

                //--------------------------------------------------------------------------
                // Designer forms

                // InputCollectionForm
                strings.Add("Add New Item", "添加新项目");                 // 'Add' button hint
                // The general strings table for Chinese. The four button hints come first, as in
                // the Korean branch.
                strings.Add("Edit Items", "编辑项目");                      // 'Edit' button hint
                strings.Add("Check Accelerators", "检查加速键");           // 'Check' button hint
                strings.Add("Clear All Items", "清除所有项目");         // 'Clear All' button hint

                // Strings
                strings.Add("Choose Data Source", "选择数据源");
                // As in the Korean branch, captions, action names and messages share one flat key
                // space. A duplicate English key anywhere in this run of Add calls would throw and
                // stop the rest of the branch.
                strings.Add("Visual Style", "视觉样式");
                strings.Add("Load From XML File", "从XML文件加载");
                strings.Add("Save As XML File", "另存为XML文件");
                strings.Add("About C1InputPanel", "关于C1InputPanel");
                strings.Add("C1InputPanel Item Collection Editor", "C1InputPanel项目集合编辑器");
                strings.Add("The XmlDocument contains no definition of a C1InputPanel.", "该XmlDocument不包含任何C1InputPanel的定义。");
                // Placeholders stay ASCII braces with their original numbers. With "panel1" this
                // value formats as "加载panel1自XML文件。". The translation also adds a full stop that
                // the English key lacks.
                strings.Add("Load {0} from XML file", "加载{0}自XML文件。");
                strings.Add("InputComboBox Item Collection Editor", "InputComboBox项目集合编辑器");
                strings.Add("This DataSource is not supported.", "不支持该数据源。");
                strings.Add("The value of the SelectedIndex property is out of range.", "SelectedIndex属性的值超界。");
                strings.Add("The value of the HighlightedIndex property is out of range.", "HighlightedIndex属性的值超界。");
                // String.Format recognises only ASCII braces, so the full-width quotes around {0}
                // are kept as plain text. With "Foo" this formats as "未知的输入组件类型：‘Foo’（大小写敏感...）".
                strings.Add("Unknown input component type: '{0}' (case-sensitive...)", "未知的输入组件类型：‘{0}’（大小写敏感...）");
                strings.Add("Setting the Text property is not supported.", "不支持设置Text属性。");
                strings.Add("The Count label must contain an argument, such as '{0}'.", "Count标签必须包含一个参数，比如‘{0}’。");
                // The placeholder moves after the particle: with 12, "的{0}" formats as "的12".
                strings.Add("of {0}", "的{0}");
                strings.Add("InputMenu Item Collection Editor", "InputMenu项目集合编辑器");
                strings.Add("Button", "按钮");
                strings.Add("Check Box", "复选框");
                strings.Add("Move First", "移动到第一个");
                strings.Add("Move Previous", "移动到上一个");
                strings.Add("Move Next", "移动到下一个");
                strings.Add("Move Last", "移动到最后一个");
                strings.Add("Add New", "添加新的");
                strings.Add("Delete", "删除");
                strings.Add("Edit", "编辑");
                strings.Add("Apply Changes", "应用变更");
                strings.Add("Cancel Changes", "取消变更");
                strings.Add("Save Data", "保存数据");
                strings.Add("Reload Data", "重新加载数据");
                strings.Add("Group", "分组");
                strings.Add("Html Label", "Html标签");
                strings.Add("Label", "标签");
                strings.Add("Menu", "菜单");
                strings.Add("Option", "选项");
                strings.Add("Radio Button", "单选按钮");
                strings.Add("Split Button", "分隔按钮");
                strings.Add("InputSplitButton Item Collection Editor", "InputSplitButton项目集合编辑器");
                strings.Add("The value '{0}' doesn't match any of the available options", "该值‘{0}’不匹配任何可用选项");
                strings.Add("'{0}' is incorrect position number", "‘{0}’是非法的位置序号");
                // With arguments 7, 0 and 5 this formats as "‘7’超出合法的边界：[0，5]". The ASCII brackets
                // stay, and a full-width comma separates the two bounds.
                strings.Add("'{0}' is outside the allowable bounds: [{1}, {2}]", "‘{0}’超出合法的边界：[{1}，{2}]");
                strings.Add("(default)", "（默认）");
                strings.Add("Item does not derive from 'InputComponent'.", "项目未从‘InputComponent’继承。");
                strings.Add("Unable to modify the Items collection when the DataSource property is set.", "无法在DataSource属性设置之后对Items集合进行改变。");
                strings.Add("Unable to modify the Items collection while the debugger is running.", "无法调试器运行时对Items集合进行改变。");
                strings.Add("Modify {0}.Items collection", "改变 {0}.Items集合");
                strings.Add("(Add image...)", "（添加图片...）");
                strings.Add("(None)", "（无）");
                strings.Add("New Image...", "新建图片...");
                strings.Add("{0} Editor", "{0}编辑器");
                strings.Add("Unable to modify the {0} property while the debugger is running.", "无法调试器运行时改变{0}属性。");
                strings.Add("Modify {0}.{1}", "改变 {0}.{1}");
                strings.Add("Edit Image Collection", "编辑图片集合");
                // Access keys in Chinese values are written as the original Latin letter after &
                // inside full-width parentheses, for example "重置（&R）" and "描述（&D）". The keyboard
                // shortcut letter stays the same as in English.
                strings.Add("&Reset", "重置（&R）");
                strings.Add("&Description", "描述（&D）");
                strings.Add("Order", "顺序");
                strings.Add("Component", "组件");
                strings.Add("Type", "类型");
                strings.Add("Text", "文本");
                strings.Add("Accelerator", "加速器");
                // With "textBox1" and "Ctrl+N" this formats as "被textBox1使用（Ctrl+N）". The second
                // argument goes into full-width parentheses.
                strings.Add("In use by {0} ({1})", "被{0}使用（{1}）");
                strings.Add("In use by {0}", "被{0}使用");
                strings.Add("No more keys available...", "没有更多可用键...");
                strings.Add("Accelerators in use elsewhere on the form: ", "加速器在窗体其他地方的使用：");
                strings.Add("The class name can't be empty.", "类型名称不能为空。");
                strings.Add("The class name must include the namespace.", "类型名称必须包含命名空间。");
                strings.Add("The ITypeResolutionService is not available.", "该ITypeResolutionService不可用。");
                // The key and the value both contain an escaped newline. The lookup must include
                // it, and the translation ends with a full-width colon before the newline.
                strings.Add("The specified type not found:\n", "未找到指定的类型：\n");
                strings.Add("The specified type does not derive from InputControlHost.", "指定的类型未从InputControlHost继承。");
                strings.Add("The specified type hasn't got a public constructor without parameters.", "指定的类型不具有公共的无参构造器。");
                strings.Add("Adding InputControlHost", "添加InputControlHost");
                strings.Add("Unable to modify keyboard accelerators while the debugger is running.", "无法在调试器运行时改变按键加速器。");
                strings.Add("Unable to modify the Input Panel while the debugger is running.", "无法在调试器运行时改变该输入面板。");
                strings.Add("Are you sure you want to delete all items from {0}?", "确定从{0}删除所有项目？");
                strings.Add("Clear All Items from {0}", "从{0}清空所有项目");
                // The file dialog filter keeps four fields and three | separators. Only the
                // display names are translated and the patterns are kept as they are.
                strings.Add("XML files|*.xml|All files|*.*", "XML文件|*.xml|所有文件|*.*");
                strings.Add("Bad Input Panel XML.", "损坏的输入面板XML。");
                strings.Add("Paste input component(s)", "粘贴输入组件");
                // With 3 this formats as "删除3个输入组件". The count comes before the counter word and
                // no space is added.
                strings.Add("Delete {0} input component(s)", "删除{0}个输入组件");
                strings.Add("Create new component: '{0}'", "创建新的组件：‘{0}’");
                strings.Add("(select item type)", "（选择项目类型）");
                // The degree-sign key is matched only by the same character. The Chinese value
                // keeps a space before the number.
                strings.Add("Rotate 90°", "旋转 90°");
                strings.Add("Reset Images", "重置图片");
                strings.Add("Reset ToolTips", "重置提示文本");
                strings.Add("Choose Image", "选择图片");
                strings.Add("Reset Size", "重置尺寸");
                strings.Add("Rotate InputSeparator", "旋转InputSeparator");
                strings.Add("Rotate {0}", "旋转{0}");
                strings.Add("Reset images of {0}", "重置{0}的图片");
                strings.Add("Reset tooltips of {0}", "重置{0}的提示文本");
                strings.Add("Reset size of {0}", "重置{0}的尺寸");
                strings.Add("Resize {0}", "改变{0}尺寸");
                strings.Add("Move {0}", "移动{0}");
                strings.Add("Previous Month", "前一个月");
                strings.Add("Next Month", "后一个月");
                strings.Add("Previous Year", "上一年");
                strings.Add("Next Year", "下一年");
                strings.Add("Populate {0} with bound components", "通过绑定组件填充{0}");
                // The placeholders are reordered for Chinese grammar. With "-3", "Width" and 0
                // this formats as "对于‘Width’，无效的值‘-3’。它必须大于或者等于0。". String.Format uses the
                // argument index, not the order of placeholders in the text.
                strings.Add("'{0}' is not valid for '{1}'. It must be greater than or equal to {2}.", "对于‘{1}’，无效的值‘{0}’。它必须大于或者等于{2}。");
                strings.Add("'{0}' is not valid for '{1}'. It must be less than or equal to {2}.", "对于‘{1}’，无效的值‘{0}’。它必须小于或者等于{2}。");
                strings.Add("The value assigned to the {0} property must be positive.", "设置给属性{0}的值必须为正数。");
                strings.Add("nothing selected", "没有任何选择");
                strings.Add("< None >", "<无>");
                // These selection texts keep a space after the number placeholder. The "including"
                // form also keeps the trailing space of its key, so text appended after it stays
                // separated.
                strings.Add("{0} selected", "{0} 个选中");
                strings.Add("{0} items selected, including ", "{0} 个项目选中，包含 ");
                strings.Add("< Multiple Items >", "<多个项目>");
                strings.Add("{0} properties:", "{0}个属性：");

                // CollectionForm
                Hashtable collectionFormStrings = new Hashtable();
                // The collection form's new table. Its access-key entries use the same （&X） form,
                // as in "选择项目并加入下面的列表（&S）" and "成员（&M）：".
                collectionFormStrings.Add("Cancel", "取消");
                collectionFormStrings.Add("OK", "确认");
                collectionFormStrings.Add("&Select item and add to list below:", "选择项目并加入下面的列表（&S）");
                collectionFormStrings.Add("&Add", "添加（&A）");
                collectionFormStrings.Add("Move Up", "向上移动");
                collectionFormStrings.Add("Move Down", "向下移动");
                collectionFormStrings.Add("Remove", "删除");
                collectionFormStrings.Add("properties:", "属性:");
                collectionFormStrings.Add("Insert Before", "之前插入");
                collectionFormStrings.Add("Insert After", "之后插入");
                collectionFormStrings.Add("&Members:", "成员（&M）：");

                // ToolTipEditor form
                Hashtable toolTipFormStrings = new Hashtable();

                // The tooltip editor's new table. Full-width parentheses wrap the ASCII shortcut
                // text in each value.
                toolTipFormStrings.Add("Cut (Ctrl+X)", "剪切（Ctrl+X）");
                toolTipFormStrings.Add("Copy (Ctrl+C)", "复制（Ctrl+C）");
                toolTipFormStrings.Add("Paste (Ctrl+V)", "粘贴（Ctrl+V）");
                toolTipFormStrings.Add("Bold (Ctrl+B)", "粗体（Ctrl+B）");
                toolTipFormStrings.Add("Italic (Ctrl+I)", "斜体（Ctrl+I）");
                toolTipFormStrings.Add("Underline (Ctrl+U)", "下划线（Ctrl+U）");
                toolTipFormStrings.Add("Bulleted List (Ctrl+L)", "项目符号列表（Ctrl+L）");
                toolTipFormStrings.Add("Numbered List (Ctrl+N)", "编号列表（Ctrl+N）");
                toolTipFormStrings.Add("Insert Image", "插入图片");
                // The mnemonic letters are kept in lowercase, as in （&p） and （&o）, matching the
                // letters marked in "To&p" and "B&ottom", while the other labels use uppercase
                // letters from their keys.
                toolTipFormStrings.Add("To&p Separator", "顶部分隔线（&p）");
                toolTipFormStrings.Add("B&ottom Separator", "底部分隔线（&o）");
                toolTipFormStrings.Add("&Title", "标题（&T）");
                toolTipFormStrings.Add("&Body Text", "正文（&B）");
                toolTipFormStrings.Add("&Subtitle", "副标题（&S）");
                toolTipFormStrings.Add("&Image", "图片（&I）");
                toolTipFormStrings.Add("Subi&mage", "子图片（&m）");
                toolTipFormStrings.Add("Cancel", "取消");
                toolTipFormStrings.Add("&OK", "确定（&O）");
                // " Preview " keeps its leading and trailing spaces around the Chinese word.
                // "Office" and "Html" map to themselves, so lookups return the English word.
                toolTipFormStrings.Add(" Preview ", " 预览 ");
                toolTipFormStrings.Add("Preview ToolTip", "预览提示文本");
                toolTipFormStrings.Add("Office", "Office");
                toolTipFormStrings.Add("Html", "Html");
                toolTipFormStrings.Add("Properties", "属性");
                toolTipFormStrings.Add("ToolTip Editor", "提示文本编辑器");

                // FormAccelerator dialog
                Hashtable formAcceleratorStrings = new Hashtable();

                // The accelerator dialog's new table. "OK" maps to "确认" here and in the collection
                // and host tables, while the tooltip editor maps "&OK" to "确定（&O）". Each dialog
                // reads only its own table.
                formAcceleratorStrings.Add("&Clear All", "全部清空（&C）");
                formAcceleratorStrings.Add("&Fix Duplicates", "修正重复项（&F）");
                formAcceleratorStrings.Add("OK", "确认");
                formAcceleratorStrings.Add("Cancel", "取消");
                formAcceleratorStrings.Add("&Input Components and Accelerators:", "输入组件和加速器（&I）：");
                formAcceleratorStrings.Add("&Add Missing", "添加缺失项（&A）");
                formAcceleratorStrings.Add("Accelerators in use elsewhere on the form: ", "加速器在窗体其他地方的使用：");
                formAcceleratorStrings.Add("Check Keyboard Accelerators", "检查键盘加速器");

                // ControlHostForm
                Hashtable controlHostFormStrings = new Hashtable();

                // The control host dialog's new table. "Adding InputControlHost" here has a space
                // before the type name that the general strings value lacks. The two tables are
                // independent.
                controlHostFormStrings.Add("The class name of an InputControlHost to be added:", "要添加InputControlHost的类名：");
                controlHostFormStrings.Add("OK", "确认");
                controlHostFormStrings.Add("Cancel", "取消");
                controlHostFormStrings.Add("Adding InputControlHost", "添加 InputControlHost");

                // The same four dialog names as the Korean branch are registered here. A caller
                // can look up a dialog's table by name whichever branch ran, and a name that
                // matches neither branch leaves formStrings without these keys.
                formStrings.Add("InputCollectionForm", collectionFormStrings);
                formStrings.Add("ToolTipEditorForm", toolTipFormStrings);
                formStrings.Add("AcceleratorForm", formAcceleratorStrings);
                formStrings.Add("ControlHostForm", controlHostFormStrings);
            }
        }
    }
}
