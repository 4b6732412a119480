using System;

namespace Zendeza.Models
{
    /// <summary>
    /// Handler shape for all device events carrying ZendezaEventArgs or a subclass.
    /// </summary>
    public delegate void ZendezaEventHandler(object sender, ZendezaEventArgs e);
    public class ZendezaEventArgs : EventArgs
    {
    }
}
