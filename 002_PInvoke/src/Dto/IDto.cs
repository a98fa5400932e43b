/*
 * Declares the marker IDto and the contracts that extend it, each for one kind of message. Some
 * add the properties that kind shares. Others add none and only tag the DTO kind. Patient and list
 * members refer to the concrete classes CDtoUserInfo and CDtoPatientData.
 */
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

  /// <summary>
  /// The moment is held both as a DateTime and as separate Date and Time strings; the interface
  /// itself does not keep them in step.
  /// </summary>
  public interface IDtoDateTime : IDto
  {
    DateTime DateTime { get; set; }
    string Date { get; set; }
    string Time { get; set; }
  }

  public interface IDtoDescriptorInfo : IDto
  {
  }

  public interface IDtoError : IDto
  {
    string ErrorText { get; set; }
  }

  public interface IDtoMediaData : IDto
  {
  }

  public interface IDtoPatientCreateData : IDto
  {
  }

  public interface IDtoPatientData : IDto
  {
    CDtoUserInfo AttendingDoctor { get; set; }
    string BirthDate { get; set; }
    string CardId { get; set; }
    string FirstName { get; set; }
    string Id { get; set; }
    string LastName { get; set; }
  }

  public interface IDtoPatientDataList : IDto
  {
    List<CDtoPatientData> PatientDataList { get; set; }
  }

  public interface IDtoPatientHead : IDto
  {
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
  }

  public interface IDtoEvvovikServer : IDto
  {
    bool IsReachable { get; set; }
  }

  public interface IDtoStatus : IDto
  {
  }

  public interface IDtoUserInfo : IDto
  {
  }
}
