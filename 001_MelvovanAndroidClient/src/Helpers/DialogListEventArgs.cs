/*
 * Event arguments carrying one item of any type, set at construction, read-only afterward.
 */
using System;

namespace Melvovan.AndroidClient.Helpers
{
    public class DialogListEventArgs<T> : EventArgs
    {
        public T SelectedItem { get; private set; }

        public DialogListEventArgs(T selectedItem)
        {
            SelectedItem = selectedItem;
        }
    }
}
