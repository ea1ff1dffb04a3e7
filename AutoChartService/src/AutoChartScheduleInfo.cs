// When a stored chart report is made: its type (Hourly, Daily, Monthly), its next times ("yyyyMMdd HHmmss",
// which MyAutoService.UpdateTime moves on in the XML file), its days, and the files it belongs to.
using System.Runtime.Serialization;

namespace FENROTORChartTool
{
    /// <summary>
    /// Serialized by XmlSerializer into each report file and also carried over WCF. Renaming a
    /// property renames its XML element, and UpdateTime finds DailyTime and MonthlyTime by element
    /// name.
    /// </summary>
    [DataContract]
    public class AutoChartScheduleInfo
    {
        [DataMember]
        public string ImageName { get; set; }
        [DataMember]
        public string CurrentFileName { get; set; }
        [DataMember]
        public string UpdateType { get; set; }
        /// <summary>
        /// Minutes between runs of an Hourly report. Zero or less means the report never runs.
        /// </summary>
        [DataMember]
        public int HourlyTime { get; set; }
        /// <summary>
        /// Next run of a Daily report as "yyyyMMdd HHmmss". Hourly reports keep their next time
        /// here too.
        /// </summary>
        [DataMember]
        public string DailyTime { get; set; }
        [DataMember]
        public string MonthlyTime { get; set; }
        [DataMember]
        public System.DateTime dtChartCreatedNow { get; set; }
        [DataMember]
        public bool D_Sunday { get; set; }
        [DataMember]
        public bool D_Monday { get; set; }
        [DataMember]
        public bool D_Tuesday { get; set; }
        [DataMember]
        public bool D_Wednesday { get; set; }
        [DataMember]
        public bool D_Thursday { get; set; }
        [DataMember]
        public bool D_Friday { get; set; }
        [DataMember]
        public bool D_Saturday { get; set; }
        /// <summary>
        /// "Day" runs on day M_Date of the month. "The" runs on the M_Selected_Week (First to
        /// Fourth) M_Selected_Day.
        /// </summary>
        [DataMember]
        public string M_CheckValue { get; set; }
        [DataMember]
        public int M_Date { get; set; }
        [DataMember]
        public string M_Selected_Day { get; set; }
        [DataMember]
        public string M_Selected_Week { get; set; }
    }
}
