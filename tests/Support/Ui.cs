using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CustomUIControls;

namespace CoreSuite.Tests.Support
{
    /// <summary>Drives forms as a user would: pumps messages, calls handlers, reads controls.</summary>
    public static class Ui
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static void Pump()
        {
            for (int i = 0; i < 5; i++) Application.DoEvents();
        }

        /// <summary>Calls a form's handler or method by name, as its control's event would.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo info = target.GetType().GetMethods(Any).First(m => m.Name == method && m.GetParameters().Length == args.Length);
            try { return info.Invoke(target, args); }
            finally { Pump(); }
        }

        public static T Field<T>(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Any);
                if (field != null) return (T)field.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static Control Find(Control parent, Func<Control, bool> match)
        {
            foreach (Control child in parent.Controls)
            {
                if (match(child)) return child;
                Control found = Find(child, match);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Clicks the button whose caption (without its mnemonic) is <paramref name="caption"/>.</summary>
        public static void Click(Form form, string caption)
        {
            var button = (IButtonControl)Find(form, c => c is IButtonControl && c.Visible && c.Text.Replace("&", "") == caption);
            if (button == null) throw new InvalidOperationException("No button '" + caption + "' on " + form.Name);
            button.PerformClick();
        }
    }

    /// <summary>
    /// Answers the modal dialogs that open while it lives, one answer each in order; a dialog
    /// with a null answer or beyond the answers is closed. Keeps what each dialog said.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 50 };
        private readonly Queue<Action<Form>> answers;
        private readonly HashSet<Form> seen = new HashSet<Form>();
        public readonly List<string> Said = new List<string>();

        public Dialogs(params Action<Form>[] answers)
        {
            this.answers = new Queue<Action<Form>>(answers);
            timer.Tick += (s, e) => Answer();
            timer.Start();
        }

        /// <summary>An answer that clicks the button with this caption.</summary>
        public static Action<Form> Press(string caption) => f => Ui.Click(f, caption);

        private void Answer()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (!form.Modal || !form.Visible || !seen.Add(form)) continue;
                var box = form as SHMessageBox;
                Said.Add(box != null ? box.MessageText : form.Name);
                Action<Form> answer = answers.Count > 0 ? answers.Dequeue() : null;
                try
                {
                    if (answer != null) answer(form);
                    else form.Close();
                }
                catch (Exception ex)
                {
                    Said.Add(ex.Message);
                    form.Close();
                }
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
