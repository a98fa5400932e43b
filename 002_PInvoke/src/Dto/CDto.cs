/*
 * Defines the data transfer objects of the PInvoke layer. Each is a plain property bag marked for
 * DataContractSerializer through [DataMember] and for XmlSerializer through [XmlElement] or
 * [XmlArray]. Every parameterless constructor gives strings empty text, nested objects fresh
 * instances and dates fixed values, so a newly built object has no null members. XmlSerializer
 * runs that constructor before it reads. DataContractSerializer creates objects without running
 * it, so members missing from a DataContract payload stay null or zero. Several classes nest
 * CDtoUserInfo and CDtoDescriptorInfo, and CDtoPatientDataList wraps a list of CDtoPatientData.
 */
namespace Dto
{
  using System;
  using System.Runtime.Serialization;
  using System.Xml.Serialization;

  /// <summary>
  /// Carries one point in time both as a DateTime and as separate Date and Time strings. Nothing
  /// here keeps the three in agreement, so whoever sets them decides whether they match.
  /// </summary>
  [DataContract]
  public class CDtoDateTime : IDtoDateTime
  {
    public CDtoDateTime()
    {
      // Starts at a fixed date in year 9999, unlike the year-1900 defaults of the patient and
      // media classes. Code that tests for an unset value must know which default each class uses.
      DateTime = new DateTime(9999, 12, 31);
      Date     = string.Empty;
      Time     = string.Empty;
    }

    /// <summary>
    /// [DataMember] has no Name here, so the DataContract member name is the property name, while
    /// the XML name comes from XmlElement; in this class the two happen to be equal.
    /// </summary>
    [DataMember]
    [XmlElement(ElementName = "DateTime")]
    public DateTime DateTime { get; set; }

    [DataMember]
    [XmlElement(ElementName = "Date")]
    public string Date { get; set; }

    [DataMember]
    [XmlElement(ElementName = "Time")]
    public string Time { get; set; }
  }

  /// <summary>
  /// Pairs a Category with a LogicalName; CDtoMediaData embeds one instance as its Descriptor.
  /// </summary>
  [DataContract]
  public class CDtoDescriptorInfo : IDtoDescriptorInfo
  {
    public CDtoDescriptorInfo()
    {
      Category    = string.Empty;
      LogicalName = string.Empty;
    }

    [DataMember]
    [XmlElement(ElementName = "Category")]
    public string Category { get; set; }

    [DataMember]
    [XmlElement(ElementName = "LogicalName")]
    public string LogicalName { get; set; }
  }

  /// <summary>
  /// Couples an ErrorText with a numeric Id, both set to empty or 0 until filled.
  /// </summary>
  [DataContract]
  public class CDtoError : IDtoError
  {
    public CDtoError()
    {
      ErrorText = string.Empty;
      // Id starts at 0, the same value int already defaults to, so an unset Id and an explicit 0
      // look the same.
      Id        = 0;
    }

    [DataMember]
    [XmlElement(ElementName = "ErrorText")]
    public string ErrorText { get; set; }

    [DataMember]
    [XmlElement(ElementName = "Id")]
    public int Id { get; set; }
  }

  /// <summary>
  /// Bundles the fields of one media record, including nested descriptor and user objects, a list
  /// of region names and two flags.
  /// </summary>
  [DataContract]
  public class CDtoMediaData : IDtoMediaData
  {
    public CDtoMediaData()
    {
      // Starts as an empty list, so Add works right after construction. XmlSerializer writes each
      // entry as a child element named string inside AnatomicRegions, because no XmlArrayItem name
      // is given.
      AnatomicRegions      = new System.Collections.Generic.List<string>();
      ContainerHash        = 0;
      // Uses the same year-1900 default as EntryDate in the patient classes.
      CreationTimeStamp    = new DateTime(1900, 1, 1);
      // Descriptor and ExecutingUser get their own new instances, so two media objects never share
      // a nested object unless a caller assigns one.
      Descriptor           = new CDtoDescriptorInfo();
      ExecutingUser        = new CDtoUserInfo();
      Id                   = string.Empty;
      IsInitial            = false;
      IsXRay               = false;
      PreviewImageUrl      = string.Empty;
    }

    [DataMember]
    [XmlArray(ElementName = "AnatomicRegions")]
    public System.Collections.Generic.List<string> AnatomicRegions { get; set; }

    [DataMember]
    [XmlElement(ElementName = "ContainerHash")]
    public int ContainerHash { get; set; }

    [DataMember]
    [XmlElement(ElementName = "CreationTimeStamp")]
    public DateTime CreationTimeStamp { get; set; }

    [DataMember]
    [XmlElement(ElementName = "Descriptor")]
    public CDtoDescriptorInfo Descriptor { get; set; }

    [DataMember]
    [XmlElement(ElementName = "ExecutingUser")]
    public CDtoUserInfo ExecutingUser { get; set; }

    [DataMember]
    [XmlElement(ElementName = "Id")]
    public string Id { get; set; }

    /// <summary>
    /// The XML element is named Initial while the DataContract member keeps the property name
    /// IsInitial, so the two formats spell this flag differently. XRay, ReadOnly,
    /// PatientManagerAvailable, Reachable, Starting and Stopping follow the same pattern.
    /// </summary>
    [DataMember]
    [XmlElement(ElementName = "Initial")]
    public bool IsInitial { get; set; }

    [DataMember]
    [XmlElement(ElementName = "XRay")]
    public bool IsXRay { get; set; }

    [DataMember]
    [XmlElement(ElementName = "PreviewImageUrl")]
    public string PreviewImageUrl { get; set; }
  }

  /// <summary>
  /// The three patient classes share most members. The create variant has EntryDate but no Id, and
  /// the update variant has Id but no EntryDate. CDtoPatientData has both, plus LastMediaDate and
  /// IsReadOnly. A member added to one of them is not carried into the others.
  /// </summary>
  [DataContract]
  public class CDtoPatientCreateData : IDtoPatientCreateData
  {
    public CDtoPatientCreateData()
    {
      AttendingDoctor                           = new CDtoUserInfo();
      Birthplace                                = string.Empty;
      // BirthDate is text, not a DateTime, so its format is whatever the sender writes; only
      // EntryDate is a typed date.
      BirthDate                                 = string.Empty;
      CardId                                    = string.Empty;
      EntryDate                                 = new DateTime(1900, 1, 1);
      FirstName                                 = string.Empty;
      InsuranceNumber                           = string.Empty;
      LastName                                  = string.Empty;
      // Sex starts at ESex.Unknown rather than at the enum's zero value, so an unset sex reads as
      // Unknown after construction.
      Sex                                       = ESex.Unknown;
    }

    [DataMember]
    [XmlElement(ElementName = "AttendingDoctor")]
    public CDtoUserInfo AttendingDoctor { get; set; }

    [DataMember]
    [XmlElement(ElementName = "Birthplace")]
    public string Birthplace { get; set; }

    [DataMember]
    [XmlElement(ElementName = "BirthDate")]
    public string BirthDate { get; set; }

    [DataMember]
    [XmlElement(ElementName = "CardId")]
    public string CardId { get; set; }

    [DataMember]
    [XmlElement(ElementName = "EntryDate")]
    public DateTime EntryDate { get; set; }

    [DataMember]
    [XmlElement(ElementName = "FirstName")]
    public string FirstName { get; set; }

    [DataMember]
    [XmlElement(ElementName = "InsuranceNumber")]
    public string InsuranceNumber { get; set; }

    [DataMember]
    [XmlElement(ElementName = "LastName")]
    public string LastName { get; set; }

    [DataMember]
    [XmlElement(ElementName = "Sex")]
    public ESex Sex { get; set; }
  }

  [DataContract]
  public class CDtoPatientData : IDtoPatientData
  {
    public CDtoPatientData()
    {
      AttendingDoctor                           = new CDtoUserInfo();
      Birthplace                                = string.Empty;
      BirthDate                                 = string.Empty;
      CardId                                    = string.Empty;
      EntryDate                                 = new DateTime(1900, 1, 1);
      FirstName                                 = string.Empty;
      Id                                        = string.Empty;
      InsuranceNumber                           = string.Empty;
      // LastMediaDate is also text, unlike the typed EntryDate beside it.
      LastMediaDate                             = string.Empty;
      LastName                                  = string.Empty;
      // IsReadOnly serializes to XML as ReadOnly but to DataContract as IsReadOnly.
      IsReadOnly                                = false;
      Sex                                       = ESex.Unknown;
    }

    [DataMember]
    [XmlElement(ElementName = "AttendingDoctor")]
    public CDtoUserInfo AttendingDoctor { get; set; }

    [DataMember]
    [XmlElement(ElementName = "Birthplace")]
    public string Birthplace { get; set; }

    [DataMember]
    [XmlElement(ElementName = "BirthDate")]
    public string BirthDate { get; set; }

    [DataMember]
    [XmlElement(ElementName = "CardId")]
    public string CardId { get; set; }

    [DataMember]
    [XmlElement(ElementName = "EntryDate")]
    public DateTime EntryDate { get; set; }

    [DataMember]
    [XmlElement(ElementName = "FirstName")]
    public string FirstName { get; set; }

    [DataMember]
    [XmlElement(ElementName = "Id")]
    public string Id { get; set; }

    [DataMember]
    [XmlElement(ElementName = "InsuranceNumber")]
    public string InsuranceNumber { get; set; }

    [DataMember]
    [XmlElement(ElementName = "LastMediaDate")]
    public string LastMediaDate { get; set; }

    [DataMember]
    [XmlElement(ElementName = "LastName")]
    public string LastName { get; set; }

    [DataMember]
    [XmlElement(ElementName = "ReadOnly")]
    public bool IsReadOnly { get; set; }

    [DataMember]
    [XmlElement(ElementName = "Sex")]
    public ESex Sex { get; set; }
  }

  /// <summary>
  /// Wraps a list of patients so it can be serialized as a single object with a named root member.
  /// </summary>
  [DataContract]
  public class CDtoPatientDataList : IDtoPatientDataList
  {
    public CDtoPatientDataList()
    {
      // The list starts empty rather than null. XmlSerializer names each item CDtoPatientData by
      // default, since no XmlArrayItem is set.
      PatientDataList = new System.Collections.Generic.List<CDtoPatientData>();
    }

    [DataMember]
    [XmlArray(ElementName = "PatientDataList")]
    public System.Collections.Generic.List<CDtoPatientData> PatientDataList { get; set; }
  }

  /// <summary>
  /// Holds a Format string and a page index and size. Both numbers start at 0, and nothing here
  /// checks their range.
  /// </summary>
  [DataContract]
  public class CDtoPatientHead : IDtoPatientHead
  {
    public CDtoPatientHead()
    {
      Format    = string.Empty;
      PageIndex = 0;
      PageSize  = 0;
    }

    [DataMember]
    [XmlElement(ElementName = "Format")]
    public string Format { get; set; }

    [DataMember]
    [XmlElement(ElementName = "PageIndex")]
    public int PageIndex { get; set; }

    [DataMember]
    [XmlElement(ElementName = "PageSize")]
    public int PageSize { get; set; }
  }

  /// <summary>
  /// Couples an availability flag with a directory path. The path stays empty until set.
  /// </summary>
  [DataContract]
  public class CDtoPatientManager : IDtoPatientManager
  {
    public CDtoPatientManager()
    {
      IsPatientManagerAvailable = false;
      PdataDirectory            = string.Empty;
    }

    [DataMember]
    [XmlElement(ElementName = "PatientManagerAvailable")]
    public bool IsPatientManagerAvailable { get; set; }

    [DataMember]
    [XmlElement(ElementName = "PdataDirectory")]
    public string PdataDirectory { get; set; }
  }

  [DataContract]
  public class CDtoPatientUpdateData : IDtoPatientUpdateData
  {
    /// <summary>
    /// Unlike the create variant, this constructor sets Id and leaves out EntryDate.
    /// </summary>
    public CDtoPatientUpdateData()
    {
      AttendingDoctor                           = new CDtoUserInfo();
      Birthplace                                = string.Empty;
      BirthDate                                 = string.Empty;
      CardId                                    = string.Empty;
      FirstName                                 = string.Empty;
      Id                                        = string.Empty;
      InsuranceNumber                           = string.Empty;
      LastName                                  = string.Empty;
      Sex                                       = ESex.Unknown;
    }

    [DataMember]
    [XmlElement(ElementName = "AttendingDoctor")]
    public CDtoUserInfo AttendingDoctor { get; set; }

    [DataMember]
    [XmlElement(ElementName = "Birthplace")]
    public string Birthplace { get; set; }

    [DataMember]
    [XmlElement(ElementName = "BirthDate")]
    public string BirthDate { get; set; }

    [DataMember]
    [XmlElement(ElementName = "CardId")]
    public string CardId { get; set; }

    [DataMember]
    [XmlElement(ElementName = "FirstName")]
    public string FirstName { get; set; }

    [DataMember]
    [XmlElement(ElementName = "Id")]
    public string Id { get; set; }

    [DataMember]
    [XmlElement(ElementName = "InsuranceNumber")]
    public string InsuranceNumber { get; set; }

    [DataMember]
    [XmlElement(ElementName = "LastName")]
    public string LastName { get; set; }

    [DataMember]
    [XmlElement(ElementName = "Sex")]
    public ESex Sex { get; set; }
  }

  /// <summary>
  /// Carries a single reachability flag that starts false.
  /// </summary>
  [DataContract]
  public class CDtoEvvovikServer : IDtoEvvovikServer
  {
    public CDtoEvvovikServer()
    {
      IsReachable = false;
    }

    [DataMember]
    [XmlElement(ElementName = "Reachable")]
    public bool IsReachable { get; set; }
  }

  /// <summary>
  /// Two independent flags that both start false. Nothing here prevents both from being true at
  /// once.
  /// </summary>
  [DataContract]
  public class CDtoStatus : IDtoStatus
  {
    public CDtoStatus()
    {
      IsStarting = false;
      IsStopping = false;
    }

    [DataMember]
    [XmlElement(ElementName = "Starting")]
    public bool IsStarting { get; set; }

    [DataMember]
    [XmlElement(ElementName = "Stopping")]
    public bool IsStopping { get; set; }
  }

  /// <summary>
  /// Holds a first and last name. Patient classes use it as AttendingDoctor and CDtoMediaData uses
  /// it as ExecutingUser.
  /// </summary>
  [DataContract]
  public class CDtoUserInfo : IDtoUserInfo
  {
    public CDtoUserInfo()
    {
      FirstName = string.Empty;
      LastName  = string.Empty;
    }

    [DataMember]
    [XmlElement(ElementName = "FirstName")]
    public string FirstName { get; set; }

    [DataMember]
    [XmlElement(ElementName = "LastName")]
    public string LastName { get; set; }
  }
}
