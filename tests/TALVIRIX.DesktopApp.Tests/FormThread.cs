using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace TALVIRIX.DesktopApp.Tests
{
    /// <summary>
    /// Runs window code on an STA thread of its own. Mono posts every WindowsFormsSynchronizationContext
    /// through one static control, made by the first thread that used one: the thread takes it over, so
    /// that its awaits come back to it.
    /// </summary>
    public static class FormThread
    {
        public const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        /// <summary>Every message box is recorded ("title: text") and answered with answer; onWindow sees each other window shown.</summary>
        public static List<string> Run(Func<List<string>, Task> body, DialogResult answer = DialogResult.Yes, Action<Form> onWindow = null)
        {
            Exception error = null;
            var messages = new List<string>();
            var thread = new Thread(() =>
            {
                var marshaling = new Control();
                marshaling.CreateControl();
                typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, marshaling);
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    timer.Tick += (s, e) =>
                    {
                        foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                        {
                            if (form.GetType().Name != "MessageBoxForm") { onWindow?.Invoke(form); continue; }
                            messages.Add(form.Text + ": " + Get<string>(form, "msgbox_text"));
                            form.DialogResult = answer;
                        }
                    };
                    timer.Start();
                    var task = body(messages);
                    Wait(() => task.IsCompleted, 60);
                    error = task.IsCompleted ? task.Exception?.InnerException : new TimeoutException(string.Join(" | ", messages));
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            return messages;
        }

        /// <summary>Pumps the window messages until done or the time is up.</summary>
        public static bool Wait(Func<bool> done, int seconds)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
            return done();
        }

        public static async Task Until(Func<bool> done, int seconds = 15)
        {
            for (var end = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < end;) await Task.Delay(50);
            Assert.True(done());
        }

        public static T Get<T>(object owner, string field) => (T)owner.GetType().GetField(field, Any).GetValue(owner);

        /// <summary>Calls a method of target; with no args, as an event handler (null, EventArgs.Empty).</summary>
        public static object Invoke(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, Any).Invoke(target, args.Length == 0 ? new object[] { null, EventArgs.Empty } : args);

        /// <summary>TButtonNotFocus cannot be selected, so PerformClick would not click it.</summary>
        public static void Click(Control button) => typeof(Control).GetMethod("OnClick", Any).Invoke(button, new object[] { EventArgs.Empty });

        public static IEnumerable<Control> All(Control root) => root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }
}
