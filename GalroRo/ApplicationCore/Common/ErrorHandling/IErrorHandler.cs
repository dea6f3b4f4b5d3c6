using System;

namespace GalroRo.ApplicationCore.Common.ErrorHandling
{
    /// <summary>
    /// One step in the handling of an unhandled error. Handlers are chained: the handler added last
    /// runs first and passes the report on to the one added before it by calling
    /// <paramref name="actNext"/>, so it can act both before and after the inner handlers.
    /// </summary>
    public interface IErrorHandler
    {
        /// <summary>
        /// Handles the error described by <paramref name="erReport"/>; <paramref name="actNext"/>
        /// runs the handlers added before this one.
        /// </summary>
        void Handle(ErrorReport erReport, Action actNext);
    }
}
