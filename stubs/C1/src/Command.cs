// Stand-in for the C1.Win.C1Command controls (docking tab and its pages, command dock, commands,
// menus, links, holder, outlook bar, nav-bar panel, tool bar), written from the callers in this tree
// only. The docking tab is a TabControl and its pages are TabPages; the dock is a Panel; commands
// are components that raise Click when a link to them is clicked. Drawing stays plain.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Command
{
    public enum VisualStyle
    {
        Custom,
        System,
        Office2007Blue,
        Office2007Silver,
        Office2007Black,
        Office2003Blue,
        Office2003Silver,
        Office2003Olive,
        Office2010Blue,
        Office2010Silver,
        Office2010Black,
        Classic
    }

    public enum TabSizeModeEnum
    {
        Fit,
        FitToLabel,
        FillAllTabs
    }

    public enum TabStyleEnum
    {
        Default,
        Office2007,
        Office2010,
        VS2010
    }

    [Flags]
    public enum ButtonLookFlags
    {
        Default = 0,
        Text = 1,
        Image = 2,
        TextAndImage = 3
    }

    public class ClickEventArgs : EventArgs
    {
        public ClickEventArgs(C1CommandLink callerLink)
        {
            CallerLink = callerLink;
        }

        public C1CommandLink CallerLink { get; }
    }

    public delegate void ClickEventHandler(object sender, ClickEventArgs e);

    public class TabPageCancelEventArgs : CancelEventArgs
    {
        public TabPageCancelEventArgs(C1DockingTabPage tabPage)
        {
            TabPage = tabPage;
        }

        public C1DockingTabPage TabPage { get; }
    }

    public delegate void TabPageCancelEventHandler(object sender, TabPageCancelEventArgs e);

    /// <summary>A named command; Click is raised when a link to it is clicked, or by Invoke.</summary>
    [ToolboxItem(false)]
    public class C1Command : Component
    {
        public string Name { get; set; } = string.Empty;
        public string Text { get; set; } = string.Empty;
        public string ToolTipText { get; set; }
        public string ShortcutText { get; set; }
        public bool ShowShortcut { get; set; }
        public Image Image { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;

        public event ClickEventHandler Click;

        public void Invoke()
        {
            OnClick(new ClickEventArgs(null));
        }

        protected internal virtual void OnClick(ClickEventArgs e)
        {
            Click?.Invoke(this, e);
        }
    }

    /// <summary>A command that hosts a control in a tool bar.</summary>
    public class C1CommandControl : C1Command
    {
        public Control Control { get; set; }
    }

    /// <summary>A link to a command, as shown in a menu or tool bar.</summary>
    [ToolboxItem(false)]
    public class C1CommandLink : Component
    {
        private string text;

        public C1CommandLink() { }

        public C1CommandLink(C1Command command)
        {
            Command = command;
        }

        public C1Command Command { get; set; }
        public int SortOrder { get; set; }
        public string ToolTipText { get; set; }
        public bool Delimiter { get; set; }

        public string Text
        {
            get { return text ?? Command?.Text ?? string.Empty; }
            set { text = value; }
        }

        internal void PerformClick()
        {
            Command?.OnClick(new ClickEventArgs(this));
        }
    }

    public class C1CommandLinks : Collection<C1CommandLink>
    {
        public void AddRange(C1CommandLink[] links)
        {
            foreach (C1CommandLink link in links) Add(link);
        }
    }

    /// <summary>A command holding links, shown as a drop-down menu.</summary>
    public class C1CommandMenu : C1Command
    {
        public C1CommandLinks CommandLinks { get; } = new C1CommandLinks();
        public bool HideNonRecentLinks { get; set; }
        public bool ShowToolTips { get; set; }
        public VisualStyle VisualStyleBase { get; set; }
        public VisualStyle VisualStyle { get; set; }

        /// <summary>A WinForms menu with one entry per link; each entry clicks its link.</summary>
        internal ContextMenuStrip BuildMenu()
        {
            var menu = new ContextMenuStrip { ShowItemToolTips = ShowToolTips };
            foreach (C1CommandLink link in CommandLinks)
            {
                if (link.Delimiter && menu.Items.Count > 0) menu.Items.Add(new ToolStripSeparator());
                C1CommandLink target = link;
                var item = new ToolStripMenuItem(link.Text, link.Command?.Image) { ToolTipText = link.ToolTipText ?? link.Command?.ToolTipText };
                if (link.Command != null) item.Enabled = link.Command.Enabled;
                item.Click += (s, e) => target.PerformClick();
                menu.Items.Add(item);
            }
            return menu;
        }
    }

    /// <summary>A context menu made of links; ShowContextMenu pops it up.</summary>
    public class C1ContextMenu : C1CommandMenu
    {
        public void ShowContextMenu(Control control, Point pos)
        {
            ContextMenuStrip menu = BuildMenu();
            menu.Closed += (s, e) => control.BeginInvoke(new Action(menu.Dispose));
            menu.Show(control, pos);
        }
    }

    public class C1Commands : Collection<C1Command>
    {
    }

    /// <summary>Holds the commands of a form.</summary>
    [ToolboxItem(false)]
    public class C1CommandHolder : Component, ISupportInitialize
    {
        public C1CommandHolder() { }

        public C1CommandHolder(IContainer container)
        {
            container?.Add(this);
        }

        public C1Commands Commands { get; } = new C1Commands();
        public Form Owner { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBase { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>The area a docking tab docks in.</summary>
    public class C1CommandDock : Panel, ISupportInitialize
    {
        /// <summary>A docking tab put in the dock fills it.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is C1DockingTab) e.Control.Dock = DockStyle.Fill;
        }

        public int Id { get; set; }
        public bool AutoDockLeft { get; set; }
        public bool AutoDockRight { get; set; }
        public bool AutoDockTop { get; set; }
        public bool AutoDockBottom { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A tab control whose pages are C1DockingTabPages. With CanCloseTabs, right-clicking
    /// a tab offers Close, which raises TabPageClosing and removes the page unless it is cancelled.</summary>
    public class C1DockingTab : TabControl, ISupportInitialize
    {
        private bool autoHiding;
        private ContextMenuStrip closeMenu;
        private C1DockingTabPage pageToClose;

        public event EventHandler AutoHidingChanged;
        public event TabPageCancelEventHandler TabPageClosing;

        /// <summary>
        /// Setting AutoHiding here only stores the value and raises AutoHidingChanged when it
        /// changes; the tab itself stays in place, unlike the C1 docking tab, where auto-hiding
        /// collapses the tab to the edge of its dock.
        /// </summary>
        public bool AutoHiding
        {
            get { return autoHiding; }
            set
            {
                if (autoHiding == value) return;
                autoHiding = value;
                AutoHidingChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool Animate { get; set; }
        public BorderStyle BorderStyle { get; set; }
        public bool CanAutoHide { get; set; }
        public bool CanCloseTabs { get; set; }
        public bool CanMoveTabs { get; set; }
        public bool ShowCaption { get; set; }
        public bool ShowSingleTab { get; set; } = true;
        public int SplitterWidth { get; set; }
        public TabSizeModeEnum TabSizeMode { get; set; }
        public int TabsSpacing { get; set; }
        public TabStyleEnum TabStyle { get; set; }
        public bool TabAreaBorder { get; set; }

        public bool MultiLine
        {
            get { return Multiline; }
            set { Multiline = value; }
        }
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBase { get; set; }

        public new C1DockingTabPage SelectedTab
        {
            get { return base.SelectedTab as C1DockingTabPage; }
            set { base.SelectedTab = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Adding a page that is already in the tab again leaves it as it is (Mono would hide it).</summary>
        protected override Control.ControlCollection CreateControlsInstance()
        {
            return new PageCollection(this);
        }

        private class PageCollection : ControlCollection
        {
            public PageCollection(TabControl owner) : base(owner) { }

            public override void Add(Control value)
            {
                if (!Contains(value)) base.Add(value);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right || !CanCloseTabs) return;
            for (int i = 0; i < TabCount; i++)
            {
                if (!GetTabRect(i).Contains(e.Location)) continue;
                pageToClose = TabPages[i] as C1DockingTabPage;
                if (pageToClose == null) return;
                if (closeMenu == null)
                {
                    closeMenu = new ContextMenuStrip();
                    closeMenu.Items.Add("Close", null, (s, a) => CloseTab(pageToClose));
                }
                closeMenu.Show(this, e.Location);
                return;
            }
        }

        /// <summary>Raises TabPageClosing for the page and removes it unless the handler cancels.</summary>
        public void CloseTab(C1DockingTabPage page)
        {
            if (page == null) return;
            var args = new TabPageCancelEventArgs(page);
            TabPageClosing?.Invoke(this, args);
            if (!args.Cancel) TabPages.Remove(page);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && closeMenu != null) closeMenu.Dispose();
            base.Dispose(disposing);
        }
    }

    public class C1DockingTabPage : TabPage
    {
        public bool CaptionVisible { get; set; }
        public Color TabBackColor { get; set; }
        public Color TabBackColorSelected { get; set; }
        public Color TabForeColor { get; set; }
        public Color TabForeColorSelected { get; set; }

        /// <summary>The area of the docking tab that a page fills.</summary>
        public Rectangle TabBounds
        {
            get
            {
                TabControl owner = Parent as TabControl;
                return owner == null ? Bounds : owner.DisplayRectangle;
            }
        }

        /// <summary>Moves this page into the given docking tab.</summary>
        public void DockTo(C1DockingTab tab)
        {
            TabControl old = Parent as TabControl;
            if (old != null) old.TabPages.Remove(this);
            tab.TabPages.Add(this);
        }
    }

    /// <summary>The button of a nav-bar panel.</summary>
    public class C1NavBarButton
    {
        public Image Image { get; set; }
        public Image SmallImage { get; set; }
        public Color ImageTransparentColor { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class C1NavBarPanel : Panel
    {
        public C1NavBarButton Button { get; } = new C1NavBarButton();
        public int ID { get; set; }
    }

    /// <summary>An outlook-style bar: a plain panel.</summary>
    public class C1OutBar : Panel, ISupportInitialize
    {
        public bool ShowScrollButtons { get; set; }
        public bool ShowToolTips { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBase { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A tool bar showing one button per link; each button clicks its link.</summary>
    public class C1ToolBar : FlowLayoutPanel
    {
        private bool horizontal = true;

        public C1ToolBar()
        {
            CommandLinks = new ToolBarLinks(this);
        }

        public ToolBarLinks CommandLinks { get; }
        /// <summary>
        /// ButtonLookVert and ButtonLookHorz are stored but never read in this stub, so Rebuild
        /// gives each button the link's text and the command's image whatever the flags say. In the
        /// C1 tool bar, these flags decide whether buttons show text, image or both.
        /// </summary>
        public ButtonLookFlags ButtonLookVert { get; set; }
        public ButtonLookFlags ButtonLookHorz { get; set; }
        public C1CommandHolder CommandHolder { get; set; }
        public bool Movable { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBase { get; set; }

        public bool Horizontal
        {
            get { return horizontal; }
            set { horizontal = value; FlowDirection = value ? FlowDirection.LeftToRight : FlowDirection.TopDown; }
        }

        internal void Rebuild()
        {
            SuspendLayout();
            foreach (Control c in Controls) c.Dispose();
            Controls.Clear();
            foreach (C1CommandLink link in CommandLinks)
            {
                C1CommandLink target = link;
                var button = new Button { Text = link.Text, Image = link.Command?.Image, AutoSize = true, FlatStyle = FlatStyle.Flat };
                button.Click += (s, e) => target.PerformClick();
                Controls.Add(button);
            }
            ResumeLayout();
        }

        public class ToolBarLinks : C1CommandLinks
        {
            private readonly C1ToolBar bar;

            internal ToolBarLinks(C1ToolBar bar)
            {
                this.bar = bar;
            }

            protected override void InsertItem(int index, C1CommandLink item)
            {
                base.InsertItem(index, item);
                bar.Rebuild();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                bar.Rebuild();
            }
        }
    }
}
