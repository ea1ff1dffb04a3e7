/*
 * Pairs a DataObject with an AutoChartScheduleInfo in one data contract; only the two properties
 * are serialized, under their own names, while the backing fields are not.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using FENROTORChartTool;

namespace FENROTORChartTool
{


[DataContract]
[ServiceKnownType(typeof(AutoFlexData))]

public class AutoFlexData
{
    DataObject ValueObject;

    [DataMember]
    public DataObject DataObjectValue
    {
        get { return ValueObject; }
        set { ValueObject = value; }
    }

    AutoChartScheduleInfo ScheduleInfo;

    [DataMember]
    public AutoChartScheduleInfo AutoChartSchedule
    {
        get { return ScheduleInfo; }
        set { ScheduleInfo = value; }
    }
}
}
