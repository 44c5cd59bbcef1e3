namespace C1.Win.C1InputPanel {
using Brushes.Framework;
}
namespace Framework.Html { using Brushes.Framework; internal class HtmlReader {} internal class HtmlContainer : Element2 {} internal class VisualElement : Element2 {} internal class TableView : Element2 {} internal class ResourceFetcher {} }
