/*
 * Defines data contracts that carry a chart report's settings: BindAutoReport wraps one
 * AutoReportBind, which holds the chart choice, name and group filters, titles, time range, hour
 * selections and display flags as plain strings, ints and bools. Every property is a data member,
 * so each crosses the service boundary under its property name. Nothing here parses, validates or
 * links the values; code that reads the contract interprets them.
 */
using System;
using System.Runtime.Serialization;

namespace FENROTORChartTool
{


/// <summary>
/// Both attributes are applied; the data contract serializer uses the [DataMember] property, while
/// formatters that honour [Serializable] work on the private field instead.
/// </summary>
[Serializable]
[DataContract]
public class BindAutoReport
{
    AutoReportBind ValueObject;

    [DataMember]
    public AutoReportBind DataObjectValue
    {
        get { return ValueObject; }
        set { ValueObject = value; }
    }

}


/// <summary>
/// No Order is given on any member, so the data contract serializer writes them in alphabetical
/// order of name, not in declaration order; a member missing on read keeps its default (null, 0 or
/// false) because no constructor runs.
/// </summary>
[DataContract]
public class AutoReportBind
{
    [DataMember]
    public string ChartClsToCall { get; set; }
    [DataMember]
    public string HoursUsedCmbSelectedString { get; set; }

    [DataMember]
    public FENROTORChartTool.ToolsSeeting ToolsSettings
    {
        get
        {
            return objToolsSetting;
        }
        set
        {
            objToolsSetting = value;
        }
    }
    /// <summary>
    /// The initializer gives a non-null value only to objects built with new; the data contract
    /// serializer skips constructors and initializers, so a deserialized instance stays null here
    /// unless the message carries ToolsSettings.
    /// </summary>
    private FENROTORChartTool.ToolsSeeting objToolsSetting = new FENROTORChartTool.ToolsSeeting();

    /// <summary>
    /// Parallel families follow for the application, server, user and host dimensions: name, group
    /// and title strings, each a separate member, with no link between them kept in code.
    /// </summary>
    [DataMember]
    public string AppName { get; set; }
    [DataMember]
    public string ServerName { get; set; }
    [DataMember]
    public string UserName { get; set; }
    [DataMember]
    public string HostName { get; set; }

    [DataMember]
    public string ServerNameGroup { get; set; }
    [DataMember]
    public string AppNameDesc { get; set; }

    [DataMember]
    public string ServerNameDesc { get; set; }
    [DataMember]
    public string ServerNameDescGroup { get; set; }
    [DataMember]
    public string FeatureNameGroup { get; set; }


    [DataMember]
    public string FeatureNameDescGroup { get; set; }

    [DataMember]
    public string GroupName { get; set; }

    [DataMember]
    public string GroupNameList { get; set; }

    [DataMember]
    public string AppGroup { get; set; }
    [DataMember]
    public string ServerGroup { get; set; }
    [DataMember]
    public string UserGroup { get; set; }
    [DataMember]
    public string HostGroup { get; set; }

    [DataMember]
    public string AppNameTitle { get; set; }
    [DataMember]
    public string ServerNameTitle { get; set; }
    [DataMember]
    public string UserNameTitle { get; set; }
    [DataMember]
    public string HostNameTitle { get; set; }

    [DataMember]
    public string AppGroupTitle { get; set; }
    [DataMember]
    public string ServerGroupTitle { get; set; }
    [DataMember]
    public string UserGroupTitle { get; set; }
    [DataMember]
    public string HostGroupTitle { get; set; }

    /// <summary>
    /// Time frame, interval and the from/to dates are held as strings; nothing in this class
    /// converts or checks them.
    /// </summary>
    [DataMember]
    public string TimeFrame { get; set; }

    [DataMember]
    public string StrInterval { get; set; }

    [DataMember]
    public string StrPresetValue { get; set; }

    /// <summary>
    /// Eight StrHour... strings cover features, servers, users and hosts plus their groups; the
    /// CHours... strings and Hours... flags below repeat the same eight dimensions, while the
    /// ...Dec set covers only the four ungrouped ones.
    /// </summary>
    [DataMember]
    public string HourSelectedList { get; set; }

    [DataMember]
    public string StrHourFeatures { get; set; }

    [DataMember]
    public string StrHourServers { get; set; }

    [DataMember]
    public string StrHourFeatureGroup { get; set; }

    [DataMember]
    public string StrHourServerGroup { get; set; }

    [DataMember]
    public string StrHourUserName { get; set; }

    [DataMember]
    public string StrHourHostName { get; set; }

    [DataMember]
    public string StrHourUserGroup { get; set; }

    [DataMember]
    public string StrHourHostGroup { get; set; }

    [DataMember]
    public string StrHoursChartTitle { get; set; }

    [DataMember]
    public string StrCmbMultipleInOneText { get; set; }

    [DataMember]
    public string SelectedTabName { get; set; }

    [DataMember]
    public string FSFeatureGroupList { get; set; }

    [DataMember]
    public string FSServerGroupList { get; set; }


    [DataMember]
    public string MultipleInOne { get; set; }

    [DataMember]
    public string ChartType { get; set; }

    [DataMember]
    public string StrFromDate { get; set; }

    [DataMember]
    public string StrToDate { get; set; }

    [DataMember]
    public string ReportGroupType { get; set; }

    [DataMember]
    public string ReportOption { get; set; }

    [DataMember]
    public string ReportInterval { get; set; }

    [DataMember]
    public string CHoursFeatures { get; set; }

    [DataMember]
    public string CHoursServers { get; set; }

    [DataMember]
    public string CHoursUser { get; set; }

    [DataMember]
    public string CHoursHost { get; set; }

    [DataMember]
    public string CHoursFeatureGroup { get; set; }

    [DataMember]
    public string CHoursServerGroup { get; set; }

    [DataMember]
    public string CHoursUserGroup { get; set; }

    [DataMember]
    public string CHoursHostGroup { get; set; }

    [DataMember]
    public string CHoursFeaturesDec { get; set; }

    [DataMember]
    public string CHoursServersDec { get; set; }

    [DataMember]
    public string CHoursUserDec { get; set; }

    [DataMember]
    public string CHoursHostDec { get; set; }

    [DataMember]
    public string WeekDays { get; set; }

    /// <summary>
    /// Integer members default to 0 when absent from a message; no range check is applied, so a
    /// HoursUsedFrom above HoursUsedTo is stored as given.
    /// </summary>
    [DataMember]
    public int IChaartTypeSelected { get; set; }
    [DataMember]
    public int AvgGrouping { get; set; }
    [DataMember]
    public int HoursUsedFrom { get; set; }
    [DataMember]
    public int HoursUsedTo { get; set; }

    [DataMember]
    public bool MinLine { get; set; }
    [DataMember]
    public bool MaxLine { get; set; }
    [DataMember]
    public bool AvgLine { get; set; }
    [DataMember]
    public bool SDeviationLine { get; set; }
    [DataMember]
    public int PanelWidth { get; set; }


    [DataMember]
    public bool HoursFeature { get; set; }
    [DataMember]
    public bool HoursServer { get; set; }
    [DataMember]
    public bool HoursUser { get; set; }
    [DataMember]
    public bool HoursHost { get; set; }


    [DataMember]
    public bool HoursFeatureGroup { get; set; }
    [DataMember]
    public bool HoursServerGroup { get; set; }
    [DataMember]
    public bool HoursUserGroup { get; set; }
    [DataMember]
    public bool HoursHostGroup { get; set; }

    /// <summary>
    /// Display and mode switches; each one defaults to false on a deserialized object when the
    /// payload omits it.
    /// </summary>
    [DataMember]
    public bool BShowDateTime { get; set; }
    [DataMember]
    public bool BorrowedUsed { get; set; }
    [DataMember]
    public bool BDenailsChecked { get; set; }
    [DataMember]
    public bool BSuccess { get; set; }
    [DataMember]
    public bool BColorOn { get; set; }
    [DataMember]
    public bool BHighlightTodayChecked { get; set; }
    [DataMember]
    public bool BFirstChartReturn { get; set; }
    [DataMember]
    public bool BOneDayInterval { get; set; }
    [DataMember]
    public bool BConcurrentUsage { get; set; }
    [DataMember]
    public bool BFillEffectChecked { get; set; }
    [DataMember]
    public bool BMonthChecked { get; set; }
    [DataMember]
    public bool BWeekChecked { get; set; }
    [DataMember]
    public bool BFromToChecked { get; set; }
    [DataMember]
    public bool BPlaySoundChecked { get; set; }
    [DataMember]
    public bool BEnableTimeFrameChecked { get; set; }
    [DataMember]
    public bool BDifferences { get; set; }
    [DataMember]
    public bool BHideMaxLicChecked { get; set; }
    [DataMember]
    public bool BMultipleChart { get; set; }
}
}
