// Stand-in for the C1.Win.C1Sizer layout panel, written from the callers in this tree only: a plain
// Panel that keeps its children where the designer put them (GridDefinition is kept, not applied).
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Sizer
{
    public class C1Sizer : Panel, ISupportInitialize
    {
        public string GridDefinition { get; set; } = string.Empty;

        public void BeginInit() { }
        public void EndInit() { }
    }
}
