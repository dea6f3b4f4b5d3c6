using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GalroRo.Interior.Forms.CommandStructure.Targeting
{
    /// <summary>
    /// The targets registered with a <see cref="CommandBroker"/>, and the choice of the active one
    /// for a command.
    /// </summary>
    public class CommandTargetCollection
    {
        #region Fields

        private List<Target> _ltTargets = new List<Target>();

        #endregion

        #region Methods

        /// <summary>
        /// Registers a target; adding it again moves it to the most recent place.
        /// </summary>
        public void AddTarget(Target tgtAdd)
        {
            _ltTargets.Remove(tgtAdd);
            _ltTargets.Add(tgtAdd);
        }

        /// <summary>
        /// Drops the targets of this control.
        /// </summary>
        public void Remove(Control cntTarget)
        {
            _ltTargets.RemoveAll(tgt => tgt.Control == cntTarget);
        }

        /// <summary>
        /// Drops the targets whose control is of this type or of a subclass of it.
        /// </summary>
        public void RemoveType(Type tControl)
        {
            _ltTargets.RemoveAll(tgt => tControl.IsInstanceOfType(tgt.Control));
        }

        /// <summary>
        /// Drops the targets whose control lies below <paramref name="cntParent"/>; the parent's
        /// own targets stay.
        /// </summary>
        public void RemoveChildren(Control cntParent)
        {
            _ltTargets.RemoveAll(tgt => tgt.Control != cntParent && cntParent.Contains(tgt.Control));
        }

        /// <summary>
        /// The active target for a command type among the live targets that accept it: first one
        /// whose control holds the source control, then one whose control contains the focus (the
        /// innermost wins either way), else the most recently added. Null when none accepts it.
        /// </summary>
        internal Target Find(Type tCommand, Control cntSource)
        {
            Target tgtBest = null;
            int iBestRank = -1, iBestDepth = -1;

            _ltTargets.RemoveAll(tgt => tgt.Control == null || tgt.Control.IsDisposed);
            for (int i = _ltTargets.Count - 1; i >= 0; i--)
            {
                Target tgt = _ltTargets[i];
                if (!tgt.Accepts(tCommand) || !tgt.IsLive)
                {
                    continue;
                }

                int iRank = 0;
                if (cntSource != null && (tgt.Control == cntSource || tgt.Control.Contains(cntSource)))
                {
                    iRank = 2;
                }
                else if (tgt.Control.ContainsFocus)
                {
                    iRank = 1;
                }

                int iDepth = 0;
                for (Control cnt = tgt.Control.Parent; cnt != null; cnt = cnt.Parent)
                {
                    iDepth++;
                }

                if (iRank > iBestRank || (iRank == iBestRank && iRank > 0 && iDepth > iBestDepth))
                {
                    tgtBest = tgt;
                    iBestRank = iRank;
                    iBestDepth = iDepth;
                }
            }
            return tgtBest;
        }

        #endregion
    }
}
