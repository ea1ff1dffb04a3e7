// The chart tool's settings that travel with a report; nothing in the service reads them.
using System.Runtime.Serialization;

namespace FENROTORChartTool
{
    /// <summary>
    /// Has no members, so it always serializes as an empty element.
    /// </summary>
    [DataContract]
    public class ToolsSeeting
    {
    }
}
