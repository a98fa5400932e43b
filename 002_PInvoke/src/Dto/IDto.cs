namespace Dto
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Marker of every data transfer object exchanged with the native side.
  /// </summary>
  public interface IDto
  {
  }

  public interface IDtoDateTime : IDto
  {
    DateTime DateTime { get; set; }
    string Date { get; set; }
    string Time { get; set; }
  }

  public interface IDtoDescriptorInfo : IDto
  {
    string Category { get; set; }
    string LogicalName { get; set; }
  }

  public interface IDtoError : IDto
  {
    string ErrorText { get; set; }
    int Id { get; set; }
  }

  public interface IDtoMediaData : IDto
  {
    List<string> AnatomicRegions { get; set; }
    int ContainerHash { get; set; }
    DateTime CreationTimeStamp { get; set; }
    CDtoDescriptorInfo Descriptor { get; set; }
    CDtoUserInfo ExecutingUser { get; set; }
    string Id { get; set; }
    bool IsInitial { get; set; }
    bool IsXRay { get; set; }
    string PreviewImageUrl { get; set; }
  }

  public interface IDtoPatientCreateData : IDto
  {
    CDtoUserInfo AttendingDoctor { get; set; }
    string Birthplace { get; set; }
    string BirthDate { get; set; }
    string CardId { get; set; }
    DateTime EntryDate { get; set; }
    string FirstName { get; set; }
    string InsuranceNumber { get; set; }
    string LastName { get; set; }
    ESex Sex { get; set; }
  }

  public interface IDtoPatientData : IDto
  {
    CDtoUserInfo AttendingDoctor { get; set; }
    string Birthplace { get; set; }
    string BirthDate { get; set; }
    string CardId { get; set; }
    DateTime EntryDate { get; set; }
    string FirstName { get; set; }
    string Id { get; set; }
    string InsuranceNumber { get; set; }
    string LastMediaDate { get; set; }
    string LastName { get; set; }
    bool IsReadOnly { get; set; }
    ESex Sex { get; set; }
  }

  public interface IDtoPatientDataList : IDto
  {
    List<CDtoPatientData> PatientDataList { get; set; }
  }

  public interface IDtoPatientHead : IDto
  {
    string Format { get; set; }
    int PageIndex { get; set; }
    int PageSize { get; set; }
  }

  public interface IDtoPatientManager : IDto
  {
    bool IsPatientManagerAvailable { get; set; }
    string PdataDirectory { get; set; }
  }

  public interface IDtoPatientUpdateData : IDto
  {
    CDtoUserInfo AttendingDoctor { get; set; }
    string Birthplace { get; set; }
    string BirthDate { get; set; }
    string CardId { get; set; }
    string FirstName { get; set; }
    string Id { get; set; }
    string InsuranceNumber { get; set; }
    string LastName { get; set; }
    ESex Sex { get; set; }
  }

  public interface IDtoEvvovikServer : IDto
  {
    bool IsReachable { get; set; }
  }

  public interface IDtoStatus : IDto
  {
    bool IsStarting { get; set; }
    bool IsStopping { get; set; }
  }

  public interface IDtoUserInfo : IDto
  {
    string FirstName { get; set; }
    string LastName { get; set; }
  }
}
