/*
 * Declares a named sync object that can be started and stopped, and a collection returning such
 * objects by index.
 */
using System;

namespace GalroRo.Windows.COMWrapper.Outlook
{
    public interface SyncObject : Common
    {
        string Name { get; }

        void Start();
        void Stop();
    }

    public interface SyncObjects : Collection
    {
        SyncObject this[object Index] { get; }
        SyncObject AppFolders { get; }
        
    }
}
