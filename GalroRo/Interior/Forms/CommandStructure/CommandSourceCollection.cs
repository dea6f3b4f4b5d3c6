using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace GalroRo.Interior.Forms.CommandStructure
{
    /// <summary>
    /// The controls and menu items that start commands through a <see cref="CommandBroker"/>. A
    /// click runs the registered command on the active target; a LinkLabel registered without
    /// arguments passes the clicked link's LinkData as the only argument. The broker keeps each
    /// source's Enabled state in step with the command's CanExecute.
    /// </summary>
    public class CommandSourceCollection
    {
        #region Nested

        private class SourceEntry
        {
            public Component Source;
            public Type CommandType;
            public object[] Params;
            public CommandInitializer Initializer;
            public EventHandler ClickHandler;
            public LinkLabelLinkClickedEventHandler LinkHandler;
            public EventHandler DisposedHandler;
        }

        #endregion

        #region Fields

        private CommandBroker _cbOwner;
        private List<SourceEntry> _lseSources = new List<SourceEntry>();

        #endregion

        #region Constructors

        internal CommandSourceCollection(CommandBroker cbOwner)
        {
            _cbOwner = cbOwner;
        }

        #endregion

        #region Properties

        internal int Count
        {
            get { return _lseSources.Count; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers a control or a ToolStripItem as a source of the command type, replacing any
        /// earlier registration of it.
        /// </summary>
        public void Add(Component cmpSource, Type tCommand)
        {
            Add(cmpSource, tCommand, null, null);
        }

        /// <summary>
        /// As <see cref="Add(Component, Type)"/>, with fixed arguments passed to every run.
        /// </summary>
        public void Add(Component cmpSource, Type tCommand, params object[] aobjParams)
        {
            Add(cmpSource, tCommand, aobjParams, null);
        }

        /// <summary>
        /// As <see cref="Add(Component, Type)"/>, with an initializer called on each new command
        /// before it runs.
        /// </summary>
        public void Add(Component cmpSource, Type tCommand, CommandInitializer ciInit)
        {
            Add(cmpSource, tCommand, null, ciInit);
        }

        /// <summary>
        /// Unhooks the source; an unknown source is ignored.
        /// </summary>
        public void Remove(Component cmpSource)
        {
            SourceEntry seFound = _lseSources.Find(se => se.Source == cmpSource);
            if (seFound != null)
            {
                _lseSources.Remove(seFound);
                Unhook(seFound);
                _cbOwner.SourcesChanged();
            }
        }

        /// <summary>
        /// Sets each source's Enabled state: enabled when an active target accepts its command and
        /// the command's CanExecute allows it. Sources that were disposed are dropped.
        /// </summary>
        internal void UpdateStates()
        {
            foreach (SourceEntry se in _lseSources.ToArray())
            {
                Control cntSource = se.Source as Control;
                ToolStripItem tsiSource = se.Source as ToolStripItem;

                if ((cntSource != null && cntSource.IsDisposed) || (tsiSource != null && tsiSource.IsDisposed))
                {
                    Remove(se.Source);
                    continue;
                }

                Target tgtActive = _cbOwner.Targets.Find(se.CommandType, cntSource);
                bool bEnabled;
                try
                {
                    bEnabled = tgtActive != null && tgtActive.CanExecute(se.CommandType);
                }
                catch (Exception)
                {
                    // This runs on every idle pass; a CanExecute that cannot judge its target
                    // (no report yet, a host that is not the main window) leaves it disabled
                    // instead of raising an error each time.
                    bEnabled = false;
                }
                if (cntSource != null)
                {
                    cntSource.Enabled = bEnabled;
                }
                else if (tsiSource != null)
                {
                    tsiSource.Enabled = bEnabled;
                }
            }
        }

        private void Add(Component cmpSource, Type tCommand, object[] aobjParams, CommandInitializer ciInit)
        {
            Remove(cmpSource);

            SourceEntry seAdd = new SourceEntry();
            seAdd.Source = cmpSource;
            seAdd.CommandType = tCommand;
            seAdd.Params = aobjParams;
            seAdd.Initializer = ciInit;
            seAdd.DisposedHandler = delegate { Remove(cmpSource); };
            cmpSource.Disposed += seAdd.DisposedHandler;

            LinkLabel llSource = cmpSource as LinkLabel;
            ToolStripItem tsiSource = cmpSource as ToolStripItem;
            if (llSource != null)
            {
                // Only LinkClicked is hooked, so one click on a link runs the command once.
                seAdd.LinkHandler = delegate(object sender, LinkLabelLinkClickedEventArgs e)
                {
                    Run(seAdd, seAdd.Params ?? new object[] { e.Link.LinkData });
                };
                llSource.LinkClicked += seAdd.LinkHandler;
            }
            else
            {
                seAdd.ClickHandler = delegate
                {
                    Run(seAdd, seAdd.Params ?? new object[0]);
                };
                if (tsiSource != null)
                {
                    tsiSource.Click += seAdd.ClickHandler;
                }
                else
                {
                    ((Control)cmpSource).Click += seAdd.ClickHandler;
                }
            }

            _lseSources.Add(seAdd);
            _cbOwner.SourcesChanged();
        }

        /// <summary>
        /// An error of the command goes to Application.ThreadException, as an error of an event
        /// handler does. Mono's message loop would let it escape from a shortcut key and end the
        /// program.
        /// </summary>
        private void Run(SourceEntry se, object[] aobjParams)
        {
            try
            {
                _cbOwner.Run(se.CommandType, se.Source, aobjParams, se.Initializer);
            }
            catch (Exception exError)
            {
                Application.OnThreadException(exError);
            }
        }

        private static void Unhook(SourceEntry se)
        {
            se.Source.Disposed -= se.DisposedHandler;
            if (se.LinkHandler != null)
            {
                ((LinkLabel)se.Source).LinkClicked -= se.LinkHandler;
            }
            else if (se.Source is ToolStripItem)
            {
                ((ToolStripItem)se.Source).Click -= se.ClickHandler;
            }
            else
            {
                ((Control)se.Source).Click -= se.ClickHandler;
            }
        }

        #endregion
    }
}
