// The WCF contract MyAutoService answers: FlexReport's chart tool stores, lists, reads back and deletes
// scheduled chart reports through it and asks for a chart at once.
using System.Collections.Generic;
using System.ServiceModel;

namespace AutoChartService
{
    /// <summary>
    /// No Namespace is set, so the contract uses the WCF default namespace. No operation is marked
    /// IsOneWay, so callers of even the void operations wait for the reply.
    /// </summary>
    [ServiceContract]
    public interface IMyAutoService
    {
        [OperationContract]
        List<string> GetReportList(int iFileType);

        [OperationContract]
        List<string> GetFailedReportList();

        [OperationContract]
        string DeleteReport(int iFileType, List<string> Collection);

        [OperationContract]
        void SetSerialize(FENROTORChartTool.AutoFlexData value);

        [OperationContract]
        FENROTORChartTool.DataObject GetDeSerializeFlexData(string ReportFileName);

        /// <summary>
        /// WCF needs a distinct name for each operation. This overload is therefore exposed as
        /// "GetDeSerializeAutoFlexData", and clients must call it by that name.
        /// </summary>
        [OperationContract(Name = "GetDeSerializeAutoFlexData")]
        FENROTORChartTool.AutoFlexData GetDeSerializeFlexData(string ReportFileName, bool IsAllowMultiProcess);

        [OperationContract]
        FENROTORChartTool.AutoReportBind GetDeSerializeSelectedRptValues(string ReportFileName);

        [OperationContract]
        FENROTORChartTool.AutoChartScheduleInfo GetDeSerializeScheduleData(string ReportFileName);

        [OperationContract]
        void StartExistingFile();

        [OperationContract]
        void StartAutoChartService();

        [OperationContract]
        string TestConnection();

        [OperationContract]
        void CreateAutoChart(FENROTORChartTool.DataObject ObjData, FENROTORChartTool.AutoChartScheduleInfo objSchedule);

        [OperationContract]
        string GetIPAddressOfAutoChart();

        [OperationContract]
        bool ValidateFilePath(string filePath);
    }
}
