namespace C1.Win.C1InputPanel {
using Brushes.Framework;
internal class PopupState { }
internal class ListPopup : PopupState { }
internal class DropDownPopup : PopupState { }
internal class DropDownContent : ItemsPanelBase { internal DropDownContent(DropDownHost o) : base(o) {} internal override ElementCollection GetItems() { return null; } }
internal class o : ItemsPanelBase { internal o(DropDownHost x) : base(x) {} internal override ElementCollection GetItems() { return null; } }
internal class EditElement : InputElement { internal EditElement() : base(null) {} internal class NativeTextBox : System.Windows.Forms.TextBox {} }
internal class ParsedNumber { }
internal class StateElement : Element2 { }
internal class InputItem : InputElement { internal InputItem() : base(null) {} }
internal class DropDownItem : InputItem { }
}
namespace Framework.Html { using Brushes.Framework; internal class HtmlReader {} internal class HtmlContainer : Element2 {} internal class VisualElement : Element2 {} internal class TableView : Element2 {} internal class ResourceFetcher {} }
