// Stand-in for the C1.Win.C1Ribbon controls (ribbon form, ribbon, tabs, groups, items, status bar),
// written from the callers in this tree only. Each piece sits on plain WinForms controls: the ribbon
// shows one button per tab and the items of the selected tab as buttons; the status bar shows its
// left and right pane items the same way. Drawing stays plain.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    /// <summary>Form with a BackgroundColor, which is the form's BackColor.</summary>
    public class C1RibbonForm : Form
    {
        public Color BackgroundColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        /// <summary>
        /// An MDI child that gets the focus (WM_SETFOCUS, also when Mono hands it straight on to
        /// the form's active control) becomes the active child, as on Windows.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0007 && IsMdiChild && MdiParent.ActiveMdiChild != this) Activate();
            base.WndProc(ref m);
        }

        private FormWindowState lastWindowState = FormWindowState.Normal;

        /// <summary>
        /// An MDI child restored from minimized becomes the active child, as on Windows. Mono
        /// leaves it drawn as an icon when another child was minimized just before (CoreMain's
        /// tab switch), and activating it shows it.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            FormWindowState was = lastWindowState;
            lastWindowState = WindowState;
            if (IsMdiChild && was == FormWindowState.Minimized && WindowState != FormWindowState.Minimized && MdiParent.ActiveMdiChild != this)
                BeginInvoke((MethodInvoker)Activate);
        }

        /// <summary>
        /// Mono re-enables the forms a dialog's ShowDialog disabled in Form.OnFormClosed, which the
        /// programs' own SHForms override without calling base; so that is done here, just before.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (IsMdiChild)
            {
                // On Windows the MDI child that comes to the front when one closes is activated;
                // Mono brings it forward without raising its Activated.
                Form parent = MdiParent;
                parent.BeginInvoke((MethodInvoker)delegate
                {
                    var next = parent.IsDisposed ? null : parent.ActiveMdiChild as C1RibbonForm;
                    if (next != null && next != this && !next.IsDisposed) next.OnActivated(EventArgs.Empty);
                });
            }
            var disabled = typeof(Form).GetField("disabled_by_showdialog", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(this) as System.Collections.ArrayList;
            if (disabled == null) return;
            foreach (Form form in disabled) if (!form.IsDisposed) form.Enabled = true;
            disabled.Clear();
        }
    }

    /// <summary>Common part of tabs, groups and items: a named component that tells its host when it changes.</summary>
    [ToolboxItem(false)]
    public class RibbonComponent : Component
    {
        private string text = string.Empty;
        private bool visible = true;
        private bool enabled = true;
        private Font font;
        internal RibbonComponent Parent;
        internal Action HostChanged;

        public string Name { get; set; } = string.Empty;
        public object Tag { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value ?? string.Empty; OnChanged(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { if (visible != value) { visible = value; OnLayoutChanged(); } }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; OnChanged(); }
        }

        public Font Font
        {
            get { return font; }
            set { font = value; OnChanged(); }
        }

        /// <summary>A property shown on this component's own control changed.</summary>
        internal virtual void OnChanged() { }

        /// <summary>Something that changes what the host lays out changed.</summary>
        internal void OnLayoutChanged()
        {
            if (Parent != null) Parent.OnLayoutChanged();
            else HostChanged?.Invoke();
        }
    }

    /// <summary>List with lookup, Contains and Remove by Name; it tells its owner when it changes.</summary>
    public class RibbonCollection<T> : Collection<T> where T : RibbonComponent
    {
        private readonly RibbonComponent owner;
        private readonly Action changed;
        private int updating;

        internal RibbonCollection(RibbonComponent owner, Action changed)
        {
            this.owner = owner;
            this.changed = changed;
        }

        public T this[string name]
        {
            get
            {
                foreach (T item in this)
                    if (item != null && string.Equals(item.Name, name, StringComparison.Ordinal)) return item;
                return null;
            }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        public void Remove(string name)
        {
            T item = this[name];
            if (item != null) Remove(item);
        }

        public int IndexOf(string name)
        {
            T item = this[name];
            return item == null ? -1 : IndexOf(item);
        }

        public void AddRange(T[] items)
        {
            BeginUpdate();
            foreach (T item in items) Add(item);
            EndUpdate();
        }

        public void BeginUpdate() { updating++; }

        public void EndUpdate()
        {
            if (updating > 0) updating--;
            if (updating == 0) Changed();
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (item != null) { item.Parent = owner; item.HostChanged = changed; }
            Changed();
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            if (item != null) { item.Parent = owner; item.HostChanged = changed; }
            Changed();
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            if (item != null && item.Parent == owner) { item.Parent = null; item.HostChanged = null; }
            Changed();
        }

        protected override void ClearItems()
        {
            foreach (T item in this)
                if (item != null && item.Parent == owner) { item.Parent = null; item.HostChanged = null; }
            base.ClearItems();
            Changed();
        }

        private void Changed()
        {
            if (updating > 0) return;
            if (owner != null) owner.OnLayoutChanged();
            else changed?.Invoke();
        }
    }

    public class RibbonItemCollection : RibbonCollection<RibbonItem>
    {
        internal RibbonItemCollection(RibbonComponent owner, Action changed) : base(owner, changed) { }
    }

    public class RibbonGroupCollection : RibbonCollection<RibbonGroup>
    {
        internal RibbonGroupCollection(RibbonComponent owner, Action changed) : base(owner, changed) { }
    }

    public class RibbonTabCollection : RibbonCollection<RibbonTab>
    {
        private readonly C1Ribbon ribbon;

        internal RibbonTabCollection(C1Ribbon ribbon, Action changed) : base(null, changed)
        {
            this.ribbon = ribbon;
        }

        protected override void InsertItem(int index, RibbonTab item)
        {
            if (item != null) item.Ribbon = ribbon;
            base.InsertItem(index, item);
        }
    }

    /// <summary>An item of a group, menu, toolbar or status-bar pane, shown as one WinForms control.</summary>
    public class RibbonItem : RibbonComponent
    {
        private Image smallImage;
        private Image largeImage;
        private string toolTip;
        private Color foreColorInner = Color.Empty;
        internal ToolTip ToolTipProvider;
        internal Control ItemControl;

        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event EventHandler MouseEnter;

        public Image SmallImage
        {
            get { return smallImage; }
            set { smallImage = value; OnChanged(); }
        }

        public Image LargeImage
        {
            get { return largeImage; }
            set { largeImage = value; OnChanged(); }
        }

        public string ToolTip
        {
            get { return toolTip; }
            set { toolTip = value; OnChanged(); }
        }

        public Color ForeColorInner
        {
            get { return foreColorInner; }
            set { foreColorInner = value; OnChanged(); }
        }

        public TextImageRelation TextImageRelation { get; set; } = TextImageRelation.ImageAboveText;

        /// <summary>The group this item is in, if any.</summary>
        public RibbonGroup Group
        {
            get
            {
                for (RibbonComponent p = Parent; p != null; p = p.Parent)
                    if (p is RibbonGroup) return (RibbonGroup)p;
                return null;
            }
        }

        public void PerformClick()
        {
            OnClick(EventArgs.Empty);
        }

        protected virtual void OnClick(EventArgs e)
        {
            Click?.Invoke(this, e);
        }

        protected virtual void OnDoubleClick(EventArgs e)
        {
            DoubleClick?.Invoke(this, e);
        }

        protected virtual void OnMouseEnter(EventArgs e)
        {
            MouseEnter?.Invoke(this, e);
        }

        /// <summary>The ItemControl that shows this item, created once.</summary>
        internal Control GetControl(ToolTip tips, bool large)
        {
            ToolTipProvider = tips;
            if (ItemControl == null)
            {
                ItemControl = CreateControl(large);
                ItemControl.MouseEnter += (s, e) => OnMouseEnter(e);
            }
            UpdateControl();
            return ItemControl;
        }

        internal virtual Control CreateControl(bool large)
        {
            var button = new ItemButton { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FlatStyle = FlatStyle.Flat };
            button.FlatAppearance.BorderSize = 0;
            button.Click += (s, e) => OnClick(e);
            button.DoubleClicked += (s, e) => OnDoubleClick(e);
            button.Tag = large;
            return button;
        }

        internal override void OnChanged()
        {
            UpdateControl();
        }

        internal virtual void UpdateControl()
        {
            if (ItemControl == null) return;
            ItemControl.Text = Text;
            ItemControl.Enabled = Enabled;
            if (Font != null) ItemControl.Font = Font;
            // A transparent colour stands for the item's own colour (CoreMain's status timer sets it
            // on every tick that reports no error); Empty makes the control inherit it again.
            if (foreColorInner != Color.Empty) ItemControl.ForeColor = foreColorInner.A == 0 ? Color.Empty : foreColorInner;
            var button = ItemControl as ButtonBase;
            if (button != null)
            {
                bool large = button.Tag is bool && (bool)button.Tag;
                button.Image = large ? (largeImage ?? smallImage) : (smallImage ?? largeImage);
                button.TextImageRelation = large ? TextImageRelation : TextImageRelation.ImageBeforeText;
            }
            ToolTipProvider?.SetToolTip(ItemControl, toolTip ?? string.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ItemControl != null) { ItemControl.Dispose(); ItemControl = null; }
            base.Dispose(disposing);
        }
    }

    /// <summary>A button that reports a second click within the double-click time as DoubleClicked.</summary>
    internal sealed class ItemButton : Button
    {
        private DateTime lastClick = DateTime.MinValue;

        public event EventHandler DoubleClicked;

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left) return;
            DateTime now = DateTime.Now;
            if ((now - lastClick).TotalMilliseconds <= SystemInformation.DoubleClickTime)
            {
                lastClick = DateTime.MinValue;
                DoubleClicked?.Invoke(this, EventArgs.Empty);
            }
            else lastClick = now;
        }
    }

    public class RibbonButton : RibbonItem
    {
        public RibbonButton() { }

        public RibbonButton(string text)
        {
            Text = text;
        }
    }

    /// <summary>A thin line between items.</summary>
    public class RibbonSeparator : RibbonItem
    {
        internal override Control CreateControl(bool large)
        {
            return new Label { AutoSize = false, Width = 2, Height = 20, BorderStyle = BorderStyle.Fixed3D };
        }

        internal override void UpdateControl() { }
    }

    /// <summary>A button that drops down its Items as a menu; each menu entry raises the item's Click.</summary>
    public class RibbonMenu : RibbonItem
    {
        public RibbonMenu()
        {
            Items = new RibbonItemCollection(this, null);
        }

        public RibbonItemCollection Items { get; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            var menu = new ContextMenuStrip();
            foreach (RibbonItem item in Items)
            {
                if (!item.Visible) continue;
                if (item is RibbonSeparator) { menu.Items.Add(new ToolStripSeparator()); continue; }
                RibbonItem target = item;
                var entry = new ToolStripMenuItem(item.Text, item.SmallImage) { Enabled = item.Enabled };
                entry.Click += (s, a) => target.PerformClick();
                menu.Items.Add(entry);
            }
            Control host = GetControl(ToolTipProvider, false);
            menu.Closed += (s, a) => host.BeginInvoke(new Action(menu.Dispose));
            menu.Show(host, new Point(0, host.Height));
        }
    }

    /// <summary>A row of items inside a group.</summary>
    public class RibbonToolBar : RibbonItem
    {
        public RibbonToolBar()
        {
            Items = new RibbonItemCollection(this, null);
        }

        public RibbonItemCollection Items { get; }

        internal override Control CreateControl(bool large)
        {
            return new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Margin = Padding.Empty };
        }

        internal override void UpdateControl()
        {
            Control panel = ItemControl;
            if (panel == null) return;
            panel.SuspendLayout();
            panel.Controls.Clear();
            foreach (RibbonItem item in Items)
                if (item.Visible) panel.Controls.Add(item.GetControl(ToolTipProvider, false));
            panel.ResumeLayout();
        }

    }

    public class RibbonGroup : RibbonComponent
    {
        private Image image;
        private Color foreColorOuter = Color.Empty;

        public RibbonGroup()
        {
            Items = new RibbonItemCollection(this, null);
        }

        public RibbonGroup(string text) : this()
        {
            Text = text;
        }

        public RibbonItemCollection Items { get; }

        public Image Image
        {
            get { return image; }
            // The image is only stored and never drawn here, unlike C1Ribbon, which shows a
            // group's image when the group is collapsed.
            set { image = value; }
        }

        public Color ForeColorOuter
        {
            get { return foreColorOuter; }
            set { foreColorOuter = value; OnLayoutChanged(); }
        }

        internal override void OnChanged()
        {
            OnLayoutChanged();
        }
    }

    public class RibbonTab : RibbonComponent
    {
        internal C1Ribbon Ribbon;

        public RibbonTab()
        {
            Groups = new RibbonGroupCollection(this, null);
        }

        public RibbonGroupCollection Groups { get; }

        public event EventHandler Select;

        public bool Selected
        {
            get { return Ribbon != null && Ribbon.SelectedTab == this; }
            set { if (value && Ribbon != null) Ribbon.SelectedTab = this; }
        }

        internal void RaiseSelect()
        {
            Select?.Invoke(this, EventArgs.Empty);
        }

        internal override void OnChanged()
        {
            OnLayoutChanged();
        }
    }

    public class RibbonApplicationMenu : RibbonComponent
    {
        /// <summary>
        /// These two settings are stored but never read, because this stub draws no application
        /// menu; C1Ribbon uses them to size and style its application menu.
        /// </summary>
        public int DropDownWidth { get; set; }
        public bool Win7Look { get; set; }
    }

    /// <summary>
    /// The class is empty and nothing shows it, unlike C1Ribbon, where the configuration toolbar
    /// holds items drawn beside the tabs.
    /// </summary>
    public class RibbonConfigToolBar : RibbonComponent
    {
    }

    /// <summary>
    /// The class has no items and no quick access toolbar is drawn, unlike C1Ribbon, where the
    /// quick access toolbar lists items above the ribbon.
    /// </summary>
    public class RibbonQat : RibbonComponent
    {
    }

    /// <summary>A named image for tool tips.</summary>
    public class ImageEntry
    {
        public ImageEntry() { }

        public ImageEntry(string name, Image image)
        {
            Name = name;
            Image = image;
        }

        public string Name { get; set; }
        public Image Image { get; set; }
    }

    public class ImageEntryCollection : Collection<ImageEntry>
    {
    }

    public class ToolTipSettings
    {
        private readonly ToolTip tips;

        internal ToolTipSettings(ToolTip tips)
        {
            this.tips = tips;
        }

        /// <summary>
        /// Font and Images are only kept here: the tips are plain WinForms tool tips in their
        /// default font, and no image is shown. C1Ribbon uses both for its richer tool tips.
        /// </summary>
        public Font Font { get; set; }
        public ImageEntryCollection Images { get; } = new ImageEntryCollection();

        public int InitialDelay
        {
            get { return tips.InitialDelay; }
            set { tips.InitialDelay = value; }
        }

        public bool IsBalloon
        {
            get { return tips.IsBalloon; }
            set { tips.IsBalloon = value; }
        }

        public bool ShowAlways
        {
            get { return tips.ShowAlways; }
            set { tips.ShowAlways = value; }
        }
    }

    /// <summary>Common part of the ribbon and the status bar: a docked control that rebuilds its
    /// child controls when its model changes.</summary>
    [ToolboxItem(false)]
    public abstract class RibbonHost : Control, ISupportInitialize
    {
        private bool initializing;
        private bool pending;
        protected readonly ToolTip Tips = new ToolTip();

        protected RibbonHost()
        {
            ToolTipSettings = new ToolTipSettings(Tips);
        }

        public ToolTipSettings ToolTipSettings { get; }

        public void BeginInit() { initializing = true; }

        public void EndInit()
        {
            initializing = false;
            Rebuild();
        }

        internal void ModelChanged()
        {
            if (initializing) return;
            if (!IsHandleCreated) { Rebuild(); return; }
            if (pending) return;
            pending = true;
            BeginInvoke(new Action(() => { pending = false; Rebuild(); }));
        }

        protected abstract void BuildControls();

        private void Rebuild()
        {
            if (IsDisposed) return;
            SuspendLayout();
            BuildControls();
            ResumeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Tips.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>The ribbon: a strip of tab buttons over the groups of the selected tab.</summary>
    public class C1Ribbon : RibbonHost, ISupportInitialize
    {
        private readonly FlowLayoutPanel tabStrip;
        private readonly FlowLayoutPanel body;
        private RibbonTab selectedTab;

        public C1Ribbon()
        {
            Tabs = new RibbonTabCollection(this, ModelChanged);
            tabStrip = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 26, WrapContents = false };
            body = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
            Controls.Add(body);
            Controls.Add(tabStrip);
            Dock = DockStyle.Top;
            Height = 130;
        }

        public RibbonTabCollection Tabs { get; }
        /// <summary>
        /// The three holders are kept but never shown or built into controls, unlike C1Ribbon,
        /// which draws the application menu, configuration toolbar and quick access toolbar they
        /// hold.
        /// </summary>
        public RibbonApplicationMenu ApplicationMenuHolder { get; set; }
        public RibbonConfigToolBar ConfigToolBarHolder { get; set; }
        public RibbonQat QatHolder { get; set; }

        public event EventHandler SelectedTabChanged;

        public RibbonTab SelectedTab
        {
            get
            {
                if (selectedTab != null && Tabs.Contains(selectedTab) && selectedTab.Visible) return selectedTab;
                foreach (RibbonTab tab in Tabs)
                    if (tab.Visible) return tab;
                return null;
            }
            set
            {
                if (value == null || value == selectedTab) return;
                selectedTab = value;
                BuildControls();
                SelectedTabChanged?.Invoke(this, EventArgs.Empty);
                value.RaiseSelect();
            }
        }

        /// <summary>Ends initialisation by selecting the first tab, with its SelectedTabChanged (frmCoreMain expects that first selection).</summary>
        public new void EndInit()
        {
            base.EndInit();
            if (selectedTab != null || SelectedTab == null) return;
            selectedTab = SelectedTab;
            SelectedTabChanged?.Invoke(this, EventArgs.Empty);
        }

        public int SelectedTabIndex
        {
            get { return SelectedTab == null ? -1 : Tabs.IndexOf(SelectedTab); }
            set { if (value >= 0 && value < Tabs.Count) SelectedTab = Tabs[value]; }
        }

        protected override void BuildControls()
        {
            foreach (RibbonTab tab in Tabs) tab.Ribbon = this;
            RibbonTab current = SelectedTab;
            tabStrip.SuspendLayout();
            foreach (Control c in tabStrip.Controls) c.Dispose();
            tabStrip.Controls.Clear();
            foreach (RibbonTab tab in Tabs)
            {
                if (!tab.Visible) continue;
                RibbonTab target = tab;
                var header = new Button
                {
                    Text = tab.Text,
                    AutoSize = true,
                    Enabled = tab.Enabled,
                    FlatStyle = FlatStyle.Flat,
                    Font = tab.Font ?? Font,
                    BackColor = tab == current ? SystemColors.ControlLightLight : SystemColors.Control
                };
                header.Click += (s, e) =>
                {
                    SelectedTab = target;
                    OnClick(e);
                };
                tabStrip.Controls.Add(header);
            }
            tabStrip.ResumeLayout();

            body.SuspendLayout();
            foreach (Control c in body.Controls)
            {
                c.Controls[0].Controls.Clear();
                c.Dispose();
            }
            body.Controls.Clear();
            if (current != null)
            {
                foreach (RibbonGroup group in current.Groups)
                {
                    if (!group.Visible) continue;
                    var box = new GroupBox { Text = group.Text, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Font = group.Font ?? Font };
                    box.MinimumSize = new Size(TextRenderer.MeasureText(group.Text, box.Font).Width + 16, 0);
                    // A transparent colour keeps the group box's own caption colour, as for items.
                    if (group.ForeColorOuter != Color.Empty && group.ForeColorOuter.A != 0) box.ForeColor = group.ForeColorOuter;
                    // Placed, not docked: a group box sizes itself to a docked child only on Windows.
                    var items = new FlowLayoutPanel { Location = box.DisplayRectangle.Location, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false };
                    foreach (RibbonItem item in group.Items)
                        if (item.Visible) items.Controls.Add(item.GetControl(Tips, true));
                    box.Controls.Add(items);
                    body.Controls.Add(box);
                }
            }
            body.ResumeLayout();
        }
    }

    /// <summary>The status bar: left pane items from the left, right pane items from the right.</summary>
    public class C1StatusBar : RibbonHost
    {
        private readonly FlowLayoutPanel left;
        private readonly FlowLayoutPanel right;

        public C1StatusBar()
        {
            LeftPaneItems = new RibbonItemCollection(null, ModelChanged);
            RightPaneItems = new RibbonItemCollection(null, ModelChanged);
            right = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false };
            left = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            Controls.Add(left);
            Controls.Add(right);
            Dock = DockStyle.Bottom;
            Height = 23;
        }

        public RibbonItemCollection LeftPaneItems { get; }
        /// <summary>
        /// Each pane item is shown as a flat button or other item control, with no pane borders or
        /// sizing, unlike the C1 status bar, which lays out its panes its own way.
        /// </summary>
        public RibbonItemCollection RightPaneItems { get; }

        protected override void BuildControls()
        {
            Fill(left, LeftPaneItems);
            Fill(right, RightPaneItems);
        }

        private void Fill(FlowLayoutPanel panel, RibbonItemCollection items)
        {
            panel.SuspendLayout();
            panel.Controls.Clear();
            foreach (RibbonItem item in items)
                if (item.Visible) panel.Controls.Add(item.GetControl(Tips, false));
            panel.ResumeLayout();
        }
    }
}
