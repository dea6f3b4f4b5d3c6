using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace GalroRo.Windows.COMWrapper
{
    /// <summary>
    /// Implements a wrapper interface over a late-bound object: each call is forwarded to the
    /// object's member of the same name (through IDispatch for a COM object). Indexers go to Item,
    /// enum arguments are passed as int, returned objects are wrapped in the declared interface, and
    /// Dispose releases the COM reference without closing the server.
    /// </summary>
    internal sealed class LateBoundProxy : RealProxy
    {
        #region Members
        // Some servers (Excel) reject numbers and dates given under another culture.
        private static readonly CultureInfo _ciInvoke = CultureInfo.GetCultureInfo("en-US");

        private object _objTarget;

        // Set for a parameterised property (e.g. Excel's International): the wrapper's indexer reads
        // this property of the target with the index as its argument.
        private readonly string _strIndexedProperty;
        #endregion

        private LateBoundProxy(Type tInterface, object objTarget, string strIndexedProperty)
            : base(tInterface)
        {
            _objTarget = objTarget;
            _strIndexedProperty = strIndexedProperty;
        }

        #region Wrapping
        internal static T Wrap<T>(object objTarget) where T : class
        {
            return (T)Wrap(typeof(T), objTarget, null);
        }

        private static object Wrap(Type tInterface, object objTarget, string strIndexedProperty)
        {
            return new LateBoundProxy(tInterface, objTarget, strIndexedProperty).GetTransparentProxy();
        }
        #endregion

        #region Forwarding
        public override IMessage Invoke(IMessage msgCall)
        {
            IMethodCallMessage mcmCall = (IMethodCallMessage)msgCall;
            MethodInfo miCalled = (MethodInfo)mcmCall.MethodBase;

            try
            {
                object objResult = null;

                if (miCalled.DeclaringType == typeof(IDisposable))
                    Release();
                else
                    objResult = Forward(miCalled, mcmCall.Args);

                return new ReturnMessage(objResult, null, 0, mcmCall.LogicalCallContext, mcmCall);
            }
            catch (TargetInvocationException tieError)
            {
                return new ReturnMessage(tieError.InnerException, mcmCall);
            }
            catch (Exception expError)
            {
                return new ReturnMessage(expError, mcmCall);
            }
        }

        private object Forward(MethodInfo miCalled, object[] aobjArgs)
        {
            if (_objTarget == null) throw new ObjectDisposedException(miCalled.DeclaringType.Name);

            string strName = miCalled.Name;
            BindingFlags bfInvoke = BindingFlags.InvokeMethod;

            if (miCalled.IsSpecialName && strName.StartsWith("get_"))
            {
                bfInvoke = BindingFlags.GetProperty;
                strName = strName.Substring(4);
            }
            else if (miCalled.IsSpecialName && strName.StartsWith("set_"))
            {
                bfInvoke = BindingFlags.SetProperty;
                strName = strName.Substring(4);
            }

            if (_strIndexedProperty != null)
                strName = _strIndexedProperty;
            else if (bfInvoke == BindingFlags.GetProperty && aobjArgs.Length == 0 &&
                     miCalled.ReturnType.IsDefined(typeof(IndexedPropertyAttribute), false))
                return Wrap(miCalled.ReturnType, _objTarget, strName);

            object[] aobjPass = new object[aobjArgs.Length];
            for (int i = 0; i < aobjArgs.Length; i++)
                aobjPass[i] = aobjArgs[i] is Enum ? Convert.ToInt32(aobjArgs[i], _ciInvoke) : aobjArgs[i];

            object objResult = _objTarget.GetType().InvokeMember(strName,
                                    bfInvoke | BindingFlags.Public | BindingFlags.Instance,
                                    null, _objTarget, aobjPass, _ciInvoke);

            return Convert_Result(objResult, miCalled.ReturnType);
        }

        private static object Convert_Result(object objResult, Type tResult)
        {
            if (tResult == typeof(void)) return null;
            // An empty result (VT_EMPTY) reads as the default of a value type.
            if (objResult == null) return tResult.IsValueType ? Activator.CreateInstance(tResult) : null;
            if (tResult.IsInstanceOfType(objResult)) return objResult;
            if (tResult.IsInterface) return Wrap(tResult, objResult, null);
            if (tResult.IsEnum) return Enum.ToObject(tResult, Convert.ToInt32(objResult, _ciInvoke));

            return Convert.ChangeType(objResult, tResult, _ciInvoke);
        }

        /// <summary>
        /// Drops this wrapper's reference; a view on a parameterised property holds none of its own.
        /// </summary>
        private void Release()
        {
            if (_objTarget != null && _strIndexedProperty == null && Marshal.IsComObject(_objTarget))
                Marshal.ReleaseComObject(_objTarget);

            _objTarget = null;
        }
        #endregion
    }
}
