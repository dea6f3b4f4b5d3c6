/*
 * Abstract operation contract: setup, processing with an IMonitor, and a closing step given a
 * success flag.
 */
using GalroRo.Interior.Threading.Managment;

namespace GalroRo.Products.TabularTextEditor.Reporting.DataOperation
{
    public abstract class DataOperation
    {
        public abstract void Initialise();
        public abstract void Process(IMonitor monProgress);
        public abstract void Finalise(bool bSucessful);
    }
}
