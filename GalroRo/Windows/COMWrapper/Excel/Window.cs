/*
 * Window wrapper exposing only FreezePanes, forwarded by name.
 */
using System;

namespace GalroRo.Windows.COMWrapper.Excel
{
    public interface Window : Common, IDisposable
    {
        bool FreezePanes { get; set; }
    }
}
