using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace GARVILIO.Tests
{
    /// <summary>
    /// Answers the next modal form (a message box or a dialog) from a timer: runs work on it, then
    /// clicks the button with the given text. Message holds what the message box said.
    /// </summary>
    internal sealed class ModalAnswer : IDisposable
    {
        private Timer m_timer = new Timer { Interval = 50 };
        public string Message;
        public bool Answered;

        public ModalAnswer(string button, Action<Form> work = null)
        {
            m_timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (form == null)
                {
                    return;
                }
                m_timer.Stop();
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                Message = text == null ? form.Text : (string)text.GetValue(form);
                work?.Invoke(form);
                Answered = true;
                form.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            };
            m_timer.Start();
        }

        public void Dispose()
        {
            m_timer.Dispose();
        }
    }
}
