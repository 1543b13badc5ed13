/*
 * Exposes a COM object that forwards each call from a COM client to a sessionful WCF service over
 * one IAppServerService channel, held in com. Set_Appserver must run first because it creates that
 * channel; ProgramLogin stores its input so InicializaServer can open a new channel, which under
 * the required session mode starts a new server session, and log in again. The forwarding methods
 * convert object arguments to object[] for the contract and rethrow failures as COMException
 * carrying the exception type name and a message. After a transport failure some methods retry
 * once on the new channel, some reconnect and still fail, and some only fail.
 */
using System;
using System.ServiceModel;
using KNmRBoniBD.ServiceReference;
using System.Runtime.InteropServices;

using KactusDiscovery;

namespace KNmRBoniBD
{
    /// <summary>
    /// The fixed Guid and ProgId give the class a stable COM identity, and AutoDual exposes its
    /// public methods to both early-bound and late-bound COM callers.
    /// </summary>
    [GuidAttribute("72F647DB-BABF-4119-B005-283BE02A1C99")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KNmRBoniBD.KNmRBoni")]
    [ComVisible(true)]
    public class KNmRBoni : IComAppServer, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Channel proxy shared by every forwarding method; it is null until Set_Appserver runs, so
        /// an earlier call fails inside its try with a NullReferenceException that the final catch
        /// turns into a COMException.
        /// </summary>
        private IAppServerService com;
        /// <summary>
        /// Login input saved by ProgramLogin and replayed by InicializaServer after a reconnect.
        /// </summary>
        object g_data_in;
        /// <summary>
        /// These receive the output and error text of the replayed login; g_Txterror becomes the
        /// COMException text when that login returns 1.
        /// </summary>
        object g_data_out;
        string g_Txterror;

        /// <summary>
        /// Endpoint saved by Set_Appserver so InicializaServer reconnects to the same host and
        /// port.
        /// </summary>
        string g_host;
        string g_port;
        /// <summary>
        /// Inactivity text appended to the exception type name when a call fails with a
        /// communication or timeout error.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Creates no channel; COM activation through the ProgId uses this parameterless
        /// constructor, and Set_Appserver has to be called on the new object before anything else.
        /// </summary>
        public KNmRBoni()
        {


        }
        /// <summary>
        /// Reconnect-and-relogin step used after a transport failure. It builds a new channel and
        /// replays the saved login. A login result of 1 is raised as a COMException with the
        /// server's error text. If ProgramLogin itself hits a transport failure it returns 0, so no
        /// error is raised here and the retry or call that follows goes out on the new channel.
        /// </summary>
        private void InicializaServer()
        {
            this.Set_Appserver(g_host, g_port);
            // ProgramLogin stores g_data_in again here, so the saved login data stays the same
            // across reconnects.
            if (this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }

        #region APPSERVER METHODS

        /// <summary>
        /// Communication and timeout failures run InicializaServer, but the delta is not sent a
        /// second time, because the server may already have applied it: the failure is raised with
        /// the inactivity text. Fault exceptions are server-side errors and are passed on.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {

            object RetVal;
            try
            {
                RetVal = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is returned as DBNull.Value, which COM interop hands to the client
                // as a VT_NULL variant instead of an empty one.
                if (RetVal == null)
                    return System.DBNull.Value;
                return RetVal;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // FaultException derives from CommunicationException, so this catch has to stay
                // ahead of the CommunicationException one in every method; otherwise server-side
                // errors would trigger a reconnect.
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (System.TimeoutException ex)
            {
                InicializaServer();
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                // Anything else, such as an InvalidCastException or a null channel, is reported
                // with its type name directly followed by its message.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            object[] arrParams;
            // A null CommandText is sent to the service as an empty string.
            if (CommandText == null)
                CommandText = "";
            // A COM null in Params becomes "", which the else branch below then wraps, so DBNull
            // reaches the service as [""].
            if (Params is System.DBNull)
                Params = "";
            // A COM variant array already arrives as object[] and is passed through; any other
            // single value is wrapped, so a Params of 5 is sent as [5].
            if (Params is object[] && !(Params is System.DBNull))
                arrParams = (object[])Params;
            else
            {
                arrParams = new object[1];
                arrParams[0] = Params;
            }
            object ret;
            try
            {
                ret = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrParams, ref OwnerData);
                // Params is reset to "" after the call, so the COM caller gets an empty string
                // back, not the array returned through arrParams.
                Params = "";
                return ret;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                // The read is repeated once on the new channel with the same arguments; an
                // exception thrown by this retry is not caught by the handlers of this try and
                // reaches the caller unchanged.
                ret = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrParams, ref OwnerData);
                Params = "";
                return ret;
            }
            catch (System.TimeoutException ex)
            {
                // Timeouts get the same reconnect and single retry as communication failures.
                InicializaServer();
                ret = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrParams, ref OwnerData);
                Params = "";
                return ret;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] arrData;
            // Any value other than DBNull is cast to object[] outside the try, so a scalar Data
            // throws InvalidCastException here without conversion to COMException.
            if (!(Data is System.DBNull))
                arrData = (object[])Data;
            else
            {
                // A COM null is sent as a one-element array holding an empty string.
                arrData = new object[1];
                arrData[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, arrData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                // Only communication failures are retried on the new channel; a timeout below is
                // reported without reconnecting.
                return com.AS_DataRequest(ProviderName, arrData);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                // The provider list is requested once more on the new channel; a failure of this
                // second request is not converted.
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                // OwnerData is passed by ref, so whatever the service returns in it replaces the
                // caller's value.
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                // Same single retry after reconnecting as in AS_GetProviderNames.
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                // Row is sent as received, without the DBNull or array handling done in
                // AS_DataRequest.
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                // Params and OwnerData are both ref, so the values the service returns in them
                // reach the caller without any conversion by this wrapper.
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // A communication failure here neither reconnects nor retries and carries only the
                // exception's own message, without the type name or inactivity text.
                throw new COMException(ex.Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        #endregion

        #region IComAppServer Members



        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is stored before the cast and before the call, so even a login that
                // fails becomes the data InicializaServer replays.
                g_data_in = p_data_in;
                // A value that is not an array throws InvalidCastException here, which the last
                // catch turns into a COMException.
                object[] l_p_data_in = (object[])p_data_in;
                object[] l_p_data_out;
                int res = com.ProgramLogin(l_p_data_in, out l_p_data_out, out p_txtError);
                p_data_out = l_p_data_out;
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // p_data_out becomes the boxed integer 0 rather than an array, and p_txtError
                // holds the transport error text.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (System.TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] l_pDataIN;
            // A COM null becomes [""]; any other value is cast outside the try, so a non-array
            // throws InvalidCastException without conversion.
            if (pDataIN is System.DBNull)
            {
                l_pDataIN = new object[1];
                l_pDataIN[0] = "";
            }
            else
                l_pDataIN = (object[])pDataIN;

            try
            {
                object[] l_pDataOUT;
                int res = com.Generic(l_pDataIN, out l_pDataOUT);
                pDataOUT = l_pDataOUT;
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Generic does not reconnect on either transport failure, so the next call still
                // goes through the same channel.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Each call opens a new channel. The previous channel, often faulted by then, is aborted so
        /// that its connection and server session are not left open.
        /// </summary>
        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;
            if (com != null)
                ((IClientChannel)com).Abort();
            com = new ServiceWrapper<IAppServerService>(host, port).Channel;
        }



        public DateTime BuscarFechaServidor()
        {
            try
            {
                // Returns the server's date and time; none of its failures reconnect, which also
                // holds for the methods from here through AsignaEmpresa and for
                // ExecRemoteFunction.
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // Here the cast is inside the try, so a non-array pArrPrograma is reported as a
                // COMException naming InvalidCastException.
                object[] l_pArrPrograma = (object[])pArrPrograma;
                object[] l_pDataOUT;
                com.BuscarPathProgramaArreglo(l_pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out l_pDataOUT);
                // The out array reaches COM typed as object; it is assigned only when the service
                // call returns normally.
                pDataOUT = l_pDataOUT;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // A null pDataIN passes this cast as null and is sent to the service as it is.
                object[] l_pDataIN = (object[])pDataIN;
                return com.GenerarRMT(l_pDataIN);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] l_pDataIN = (object[])pDataIN;
                com.AsignaEmpresa(l_pDataIN);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] l_pDataIN = (object[])pDataIN;
                object[] l_pDataOUT;
                // The int result and pStError come from the service; only transport and other
                // exceptions turn into COMException.
                int res = com.EjecutarSQL(l_pDataIN, out l_pDataOUT, out pStError);
                pDataOUT = l_pDataOUT;
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // After reconnecting, the SQL request is not sent a second time: the first attempt
                // may have reached the server before the connection failed, and would run twice.
                InicializaServer();
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                InicializaServer();
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int ExecRemoteFunction(string FunctionName, object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] l_pDataIn = (object[])pDataIn;
                object[] l_pDataOut;
                int res = com.ExecRemoteFunction(FunctionName, l_pDataIn, out l_pDataOut, out pStError);
                pDataOut = l_pDataOut;
                return res;

            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // A remote function call that fails in transit is reported, not sent again.
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int Progreso(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] l_pDataIn = (object[])pDataIn;
                object[] l_pDataOUT;
                int res = com.Progreso(l_pDataIn, out l_pDataOUT, out pStError);
                pDataOut = l_pDataOUT;
                return res;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Unlike EjecutarSQL, a progress request is sent again after reconnecting, on both
                // communication and timeout failures; exceptions from that second call are not
                // converted.
                InicializaServer();
                // Re-casts the same input; this cast cannot fail here, because the first cast
                // already succeeded before the failing call.
                object[] l_pDataIN = (object[])pDataIn;
                object[] l_pDataOUT;
                int res = com.Progreso(l_pDataIN, out l_pDataOUT, out pStError);
                pDataOut = l_pDataOUT;
                return res;
            }
            catch (System.TimeoutException ex)
            {
                InicializaServer();
                object[] l_pDataIN = (object[])pDataIn;
                object[] l_pDataOUT;
                int res = com.Progreso(l_pDataIN, out l_pDataOUT, out pStError);
                pDataOut = l_pDataOUT;
                return res;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Disposing only ends the channel; the object holds no other resource.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                // Close on a faulted channel throws, so a faulted channel is aborted instead; com
                // is not cleared, so later calls still target the ended channel.
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                    ((IClientChannel)com).Abort();
                else
                    ((IClientChannel)com).Close();
            }
        }

        #endregion
    }
}
