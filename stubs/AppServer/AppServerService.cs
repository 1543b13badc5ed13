// Stand-in for the app server, not the server: each operation works on the host's SQLite database
// and on what its client session has set (the user of its login and its company).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using KNmRBoniBD.ServiceReference;
using Mono.Data.Sqlite;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServerService : IAppServerService
    {
        string usuario;
        string empresa = "";

        static SqliteConnection Database
        {
            get { return ((AppServerHost)OperationContext.Current.Host).Database; }
        }

        void Sesion()
        {
            if (usuario == null)
                throw new FaultException("La sesión no ha iniciado: ingrese primero con ProgramLogin");
        }

        /// <summary>Runs sql with values as its ? parameters, calls on the database one at a time.</summary>
        static DataTable Consulta(string sql, IEnumerable<object> values)
        {
            lock (Database)
                using (var command = new SqliteCommand(sql, Database))
                {
                    foreach (var value in values)
                        command.Parameters.Add(new SqliteParameter { Value = value });
                    var table = new DataTable("datos");
                    using (var reader = command.ExecuteReader())
                        table.Load(reader);
                    return table;
                }
        }

        static object[] Celdas(DataTable table)
        {
            return table.Rows.Cast<DataRow>().SelectMany(row => row.ItemArray)
                .Select(cell => cell is DBNull ? null : cell).ToArray();
        }

        /// <summary>The rows as the XML that DataTable.WriteXml writes with its schema.</summary>
        static string Paquete(DataTable table)
        {
            var writer = new StringWriter();
            table.WriteXml(writer, XmlWriteMode.WriteSchema);
            return writer.ToString();
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            var user = pDataIN != null && pDataIN.Length > 0 ? Convert.ToString(pDataIN[0]) : "";
            if (user == "")
            {
                pDataOUT = new object[0];
                pStError = "Usuario no válido";
                return 1;
            }
            usuario = user;
            pDataOUT = new object[] { user };
            pStError = "";
            return 0;
        }

        public DateTime BuscarFechaServidor()
        {
            Sesion();
            return DateTime.Now;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Sesion();
            try
            {
                pDataOUT = Celdas(Consulta((string)pDataIN[0], pDataIN.Skip(1)));
                pStError = "";
                return 0;
            }
            catch (SqliteException ex)
            {
                pDataOUT = new object[0];
                pStError = ex.Message;
                return 1;
            }
        }

        public int ExecRemoteFunction(string FunctionName, object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            var sql = "SELECT " + FunctionName + "(" + string.Join(", ", pDataIn.Select(value => "?")) + ")";
            return EjecutarSQL(new object[] { sql }.Concat(pDataIn).ToArray(), out pDataOut, out pStError);
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Sesion();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public int Progreso(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            Sesion();
            pDataOut = pDataIn;
            pStError = "";
            return 0;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Sesion();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Sesion();
            empresa = Convert.ToString(pDataIN[0]);
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Sesion();
            Consulta("INSERT INTO salidas(empresa, usuario, programa, fecha) VALUES (?, ?, ?, ?)",
                new object[] { empresa, usuario, pStCodProg, DateTime.Now });
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Sesion();
            pDataOUT = pArrPrograma.Select(programa => Celdas(Consulta("SELECT ruta FROM programas WHERE codigo = ?",
                new[] { programa })).FirstOrDefault() ?? "").ToArray();
        }

        public object AS_GetProviderNames()
        {
            Sesion();
            return string.Join(",", Celdas(Consulta("SELECT name FROM sqlite_master WHERE type = 'table'", new object[0])));
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Sesion();
            return string.Join(",", Consulta("SELECT * FROM [" + ProviderName + "] LIMIT 0", new object[0]).Columns
                .Cast<DataColumn>().Select(column => column.ColumnName));
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Sesion();
            var table = Consulta(CommandText != "" ? CommandText : "SELECT * FROM [" + ProviderName + "]", Params);
            while (Count >= 0 && table.Rows.Count > Count)
                table.Rows.RemoveAt(table.Rows.Count - 1);
            RecsOut = table.Rows.Count;
            return Paquete(table);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Sesion();
            return Paquete(Consulta("SELECT * FROM [" + ProviderName + "] WHERE rowid = ?", new[] { Row }));
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Sesion();
            return Data[0];
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Sesion();
            var delta = new DataTable();
            delta.ReadXml(new StringReader((string)Delta));
            var columns = delta.Columns.Cast<DataColumn>().Select(column => column.ColumnName).ToArray();
            var sql = "INSERT INTO [" + ProviderName + "] (" + string.Join(", ", columns) + ") VALUES ("
                + string.Join(", ", columns.Select(column => "?")) + ")";
            ErrorCount = 0;
            foreach (DataRow row in delta.Rows)
            {
                try
                {
                    Consulta(sql, row.ItemArray);
                }
                catch (SqliteException)
                {
                    ErrorCount++;
                }
            }
            return null;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Sesion();
            Consulta(CommandText, Params == null ? new object[0] : new[] { Params });
        }
    }
}
