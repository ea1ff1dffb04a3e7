/*
 * Holds a DataObject and an AutoChartScheduleInfo and controls its own serialization through
 * ISerializable: GetObjectData stores both under fixed keys, and the deserialization constructor
 * reads them back under the same keys.
 */
using System;
using System.Runtime.Serialization;
using FENROTORChartTool;

namespace FENROTORChartTool
{

[Serializable]
public class FENROTORSerialize : ISerializable
{


    DataObject ValueObject;
    public DataObject DataObjectValue
    {
        get { return ValueObject; }
        set { ValueObject = value; }
    }

    AutoChartScheduleInfo ScheduleInfo;
    public AutoChartScheduleInfo AutoChartSchedule
    {
        get { return ScheduleInfo; }
        set { ScheduleInfo = value; }
    }

    public FENROTORSerialize()
    {
    }

    // Deserialization constructor.
    public FENROTORSerialize(SerializationInfo info,
                        StreamingContext ctxt)
    {
        ValueObject = (DataObject)info.GetValue("DataObject", typeof(DataObject));

        ScheduleInfo = (AutoChartScheduleInfo)info.GetValue("AutoChartScheduleInfo", typeof(AutoChartScheduleInfo));
    }

    public void GetObjectData(SerializationInfo info,
                              StreamingContext ctxt)
    {
        // These key strings must match the ones read in the deserialization constructor; a missing
        // key there makes GetValue throw.
        info.AddValue("DataObject", ValueObject);

        info.AddValue("AutoChartScheduleInfo", ScheduleInfo);

    }


}
}
