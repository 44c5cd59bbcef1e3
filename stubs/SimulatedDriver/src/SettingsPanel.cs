// Stand-in for an instrument driver plug-in, written from its callers in 003/004/005: the
// controls that edit a Settings object (a text box per number, a drop-down per choice), and
// the small OK/Cancel dialog built on them.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SimulatedDriver
{
    internal sealed class SettingsPanel : TableLayoutPanel
    {
        private readonly Dictionary<string, Control> editors = new Dictionary<string, Control>();
        private Settings settings;
        private bool loading;

        /// <summary>Raised when the user changes a value.</summary>
        public event EventHandler Changed;

        public SettingsPanel(Settings settings)
        {
            ColumnCount = 2;
            RowCount = settings.Fields.Length;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            foreach (Field field in settings.Fields)
            {
                Control editor;
                if (field.Choices != null)
                {
                    var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
                    combo.Items.AddRange(field.Choices);
                    combo.SelectedIndexChanged += EditorChanged;
                    editor = combo;
                }
                else
                {
                    editor = new TextBox { Width = 150 };
                    editor.TextChanged += EditorChanged;
                }
                editor.Name = field.Name;
                editors.Add(field.Name, editor);
                Controls.Add(new Label { Text = field.Label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, editors.Count - 1);
                Controls.Add(editor, 1, editors.Count - 1);
            }
            Display(settings);
        }

        /// <summary>Shows the values of <paramref name="shown"/>, which later edits then change.</summary>
        public void Display(Settings shown)
        {
            settings = shown;
            loading = true;
            foreach (Field field in settings.Fields)
            {
                var combo = editors[field.Name] as ComboBox;
                if (combo != null)
                    combo.SelectedIndex = combo.Items.IndexOf(settings[field.Name]);
                else
                    editors[field.Name].Text = settings[field.Name];
            }
            loading = false;
        }

        private void EditorChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            var editor = (Control)sender;
            settings[editor.Name] = editor.Text;
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Edits a copy of <paramref name="settings"/> in a modal dialog. OK is taken only when
        /// <paramref name="check"/> gives ""; the edited copy is then returned, else null.
        /// </summary>
        public static Settings ShowDialog(string title, Settings settings, Func<Settings, string> check)
        {
            Settings copy = settings.Clone();
            using (var form = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, StartPosition = FormStartPosition.CenterParent, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink })
            {
                var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill };
                var buttons = new FlowLayoutPanel { AutoSize = true };
                var ok = new Button { Text = "OK" };
                var cancel = new Button { Text = "Cancel", DialogResult = System.Windows.Forms.DialogResult.Cancel };
                ok.Click += (sender, e) =>
                {
                    string message = check(copy);
                    if (message == string.Empty)
                        form.DialogResult = System.Windows.Forms.DialogResult.OK;
                    else
                        MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                };
                buttons.Controls.Add(ok);
                buttons.Controls.Add(cancel);
                layout.Controls.Add(new SettingsPanel(copy));
                layout.Controls.Add(buttons);
                form.Controls.Add(layout);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == System.Windows.Forms.DialogResult.OK ? copy : null;
            }
        }
    }
}
