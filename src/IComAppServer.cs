/*
 * Declares, under a fixed Guid, the COM-visible interface of the application server client: a
 * host-and-port setter, a login, and calls that exchange untyped object data with the server and
 * report back through int results, out values and error strings.
 */
using System;

namespace KNmRBoniBD
{
    [System.Runtime.InteropServices.Guid("22359E2E-476E-4A41-BFA4-3721DF5AB41C")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public interface IComAppServer
    {

        void Set_Appserver(string host, string port);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        int Generic(object pDataIN, out object pDataOUT);

        DateTime BuscarFechaServidor();

        void ActualizarSalidas(string pStCodProg);


        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

        int ExecRemoteFunction(string FunctionName, object pDataIn, out object pDataOut, out string pStError);

        int Progreso(object pDataIn, out object pDataOut, out string pStError);
    }
}
