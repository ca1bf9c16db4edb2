using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ALVEVAN.Tests
{
    internal static class WindowRunner
    {
        // Runs the window that create makes on its own UI thread, as the programs' starts do; act
        // runs once it is shown, then the window is closed (always when act fails). Returns the
        // window once it has closed.
        internal static T Run<T>(Func<T> create, Action<T> act, bool closeAfter) where T : Form
        {
            Exception failure = null;
            T form = null;
            Thread thread = new Thread(() =>
            {
                form = create();
                form.Shown += (s, e) =>
                {
                    try
                    {
                        act(form);
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                        closeAfter = true;
                    }
                    if (closeAfter)
                    {
                        form.Close();
                    }
                };
                Application.Run(form);
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(30000), "the window did not close");
            if (failure != null)
            {
                throw new Exception("in the window", failure);
            }
            return form;
        }
    }
}
