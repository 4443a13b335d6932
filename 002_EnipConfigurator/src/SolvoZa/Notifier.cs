/*
 * Routes status messages to one current status label, remembering only the label it replaced so a
 * temporary label can be set and later restored. Show drops the message when no label is set or
 * the label has no current parent, and re-posts itself to the parent's thread when called from
 * another thread.
 */
using System.Windows.Forms;

namespace SolvoZa
{
    public static class Notifier
    {
        private static StatusLabel _previousStatusLabel;
        private static StatusLabel _statusLabel;

        public static void Set(StatusLabel statusLabel)
        {
            _previousStatusLabel = _statusLabel;
            _statusLabel = statusLabel;
        }

        public static void Reset()
        {
            // Only one level is kept: a second Reset without a Set in between leaves no label.
            _statusLabel = _previousStatusLabel;
            _previousStatusLabel = null;
        }

        public static void Show(string message)
        {
            if (_statusLabel != null)
            {
                var parent = _statusLabel.GetCurrentParent();
                if (parent != null)
                {
                    if (!parent.InvokeRequired)
                    {
                        _statusLabel.Notify(message);
                    }
                    else
                    {
                        // BeginInvoke queues the call without waiting; on the UI thread Show runs
                        // again and reaches Notify.
                        parent.BeginInvoke(new StringCallback(Show), new object[] { message });
                    }
                }
            }
        }
    }
}
