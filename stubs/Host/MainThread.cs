// Stands in for the Android device's main (UI) thread: its message queue, which the host's loop
// drains, a SynchronizationContext that brings await continuations back to it, the lines a person
// types, and the screen output (standard output, one line at a time).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace DORVENEX.Host
{
    public static class MainThread
    {
        private static readonly object Gate = new object();
        private static readonly Queue<Action> Work = new Queue<Action>();
        private static readonly Queue<string> Input = new Queue<string>();
        private static bool _inputEnded;
        private static int _threadId = -1;

        public static bool IsCurrent
        {
            get { return Environment.CurrentManagedThreadId == _threadId; }
        }

        /// <summary>Makes the calling thread the main thread.</summary>
        public static void Attach()
        {
            _threadId = Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new MainSynchronizationContext());
        }

        public static void Post(Action action)
        {
            lock (Gate)
            {
                Work.Enqueue(action);
                Monitor.PulseAll(Gate);
            }
        }

        /// <summary>Runs the work queued so far; returns whether there was any.</summary>
        public static bool RunPending(Action<Exception> onError)
        {
            int count;
            lock (Gate)
            {
                count = Work.Count;
            }
            for (int i = 0; i < count; i++)
            {
                Action next;
                lock (Gate)
                {
                    next = Work.Dequeue();
                }
                try
                {
                    next();
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }
            return count > 0;
        }

        /// <summary>Waits up to the given time for work (or, when asked, a typed line).</summary>
        public static void Wait(int milliseconds, bool orInput)
        {
            lock (Gate)
            {
                if (Work.Count == 0 && !(orInput && (Input.Count > 0 || _inputEnded)))
                {
                    Monitor.Wait(Gate, milliseconds);
                }
            }
        }

        /// <summary>Starts reading typed lines from standard input on a thread of its own.</summary>
        public static void StartReading()
        {
            var reader = new StreamReader(Console.OpenStandardInput(), new UTF8Encoding(false));
            var thread = new Thread(() =>
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lock (Gate)
                    {
                        Input.Enqueue(line);
                        Monitor.PulseAll(Gate);
                    }
                }
                lock (Gate)
                {
                    _inputEnded = true;
                    Monitor.PulseAll(Gate);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>The next typed line; null while none is there; ended when the input is over.</summary>
        public static string TakeInput(out bool ended)
        {
            lock (Gate)
            {
                ended = Input.Count == 0 && _inputEnded;
                return Input.Count > 0 ? Input.Dequeue() : null;
            }
        }

        private class MainSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                MainThread.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsCurrent)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    Exception error = null;
                    MainThread.Post(() =>
                    {
                        try
                        {
                            d(state);
                        }
                        catch (Exception e)
                        {
                            error = e;
                        }
                        finally
                        {
                            done.Set();
                        }
                    });
                    done.Wait();
                    if (error != null)
                    {
                        throw error;
                    }
                }
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }

    /// <summary>What the person sees: lines on standard output, written at once.</summary>
    public static class Output
    {
        private static readonly object Gate = new object();
        private static readonly TextWriter Writer = new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)) { AutoFlush = true };

        public static void Line(string text)
        {
            lock (Gate)
            {
                Writer.WriteLine(text);
            }
        }
    }
}
