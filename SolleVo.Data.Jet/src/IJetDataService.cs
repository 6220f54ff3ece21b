/*
 * Declares the operations a WCF client can call on the Jet data service. Because the contract
 * requires a session, calls made through one client channel share server-side state. That lets
 * values set by one call be seen by later calls.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace SolleVo.Data.Jet
{
    /// <summary>
    /// SessionMode.Required makes WCF reject, when the service opens, any endpoint whose binding
    /// cannot carry a session.
    /// </summary>
    [ServiceContract(Namespace = "urn:Data/JetDataService/2014/07", SessionMode = SessionMode.Required)]
    public interface IJetDataService
    {
        [OperationContract]
        string GetOleDbDrivers();

        [OperationContract]
        int ErrNo();

        [OperationContract]
        string ErrMsg();

        [OperationContract]
        bool HasErr();

        [OperationContract]
        bool OpenReader(string sDbPath);

        [OperationContract]
        bool isReaderOpen();

        [OperationContract]
        JetTableInfoCollection GetTableInfo();

        [OperationContract]
        bool SelectTable(string sTableName);
        [OperationContract]
        bool SelectQuery(string sQueryString);
        [OperationContract]
        JetHeader GetHeader();

        [OperationContract]
        JetRecord NextRecord();

        [OperationContract]
        List<JetRecord> NextRecordChunk(int iNumRecs);

        [OperationContract]
        void TerminateService();

        [OperationContract]
        void SetIdleShutdownInterval(int value);
    }
}
