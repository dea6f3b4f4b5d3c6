using System;
using System.Collections.ObjectModel;

using GalroRo.Interior.Logging;

namespace GalroRo.ApplicationCore.Common.ErrorHandling
{
    /// <summary>
    /// The error handlers of a program, in the order they were added. <see cref="Dispatch"/> runs
    /// them in the reverse order: the last added is entered first and reaches the others through
    /// its next call.
    /// </summary>
    public class ErrorHandlerCollection : Collection<IErrorHandler>
    {
        #region Methods

        /// <summary>
        /// Passes <paramref name="erReport"/> through every handler. A handler that throws is logged
        /// and the others still run; so do they when a handler does not call next.
        /// </summary>
        public void Dispatch(ErrorReport erReport)
        {
            Handler_Call(Count - 1, erReport);
        }

        private void Handler_Call(int iIndex, ErrorReport erReport)
        {
            if (iIndex < 0)
            {
                return;
            }

            IErrorHandler ehCurrent = this[iIndex];
            bool bNextCalled = false;
            Action actNext = delegate
            {
                if (!bNextCalled)
                {
                    bNextCalled = true;
                    Handler_Call(iIndex - 1, erReport);
                }
            };

            try
            {
                ehCurrent.Handle(erReport, actNext);
            }
            catch (Exception exHandler)
            {
                Logging.WriteError("Handling an error in " + ehCurrent.GetType().Name, exHandler);
            }
            actNext();
        }

        #endregion
    }
}
