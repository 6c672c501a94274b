/*
 * Holds one employee's personal, contact, compliance, scheduling-preference and account details.
 * Most fields are nullable, so unset values stay null. The class has no behaviour of its own. It
 * links to a login account through the User navigation, and User points back through its EmpId and
 * Employee properties.
 */
namespace LANNOTRO.BMS.Api.Database.Entities;

public class Employee
{
    /// <summary>
    /// Non-nullable long key; User.EmpId is long? so that a user can exist without an employee.
    /// </summary>
    public long EmpId { get; set; }

    public string? EmpFirstName { get; set; }

    public string? EmpLastName { get; set; }

    public string? BeaconEmpCode { get; set; }

    public string? EmpEmail { get; set; }

    public string? EmpCell { get; set; }

    public string? HomePhone { get; set; }

    public string? EmpCell2 { get; set; }

    public string? HomePhone2 { get; set; }

    public string? EmpAddress { get; set; }

    public string? City { get; set; }

    public string? State { get; set; }

    public string? Zip { get; set; }

    public string? AptNo { get; set; }

    public string? EmpCertificate { get; set; }

    public string? EmpSkills { get; set; }

    public string? EmpGender { get; set; }

    public string? EmpType { get; set; }

    public string? EmpApmpOld { get; set; }

    public long? Createdby { get; set; }

    public DateTime? Createddate { get; set; }

    public long? Updatedby { get; set; }

    public DateTime? Updateddate { get; set; }

    public DateTime? ApprovalDate { get; set; }

    public DateTime? LastDayWorked { get; set; }

    public bool? Amap { get; set; }

    public bool? HasId { get; set; }

    public bool? Drives { get; set; }

    public string? MaleFemale { get; set; }

    /// <summary>
    /// EmployeeId is a separate int? from the long EmpId key, so the two must not be used
    /// interchangeably.
    /// </summary>
    public int? EmployeeId { get; set; }

    public string? Location { get; set; }

    public string? Title { get; set; }

    public string? PayCode { get; set; }

    public string? Status { get; set; }

    public string? EmpPassword { get; set; }

    public string? EmpUsername { get; set; }

    public string? Ssn { get; set; }

    /// <summary>
    /// Fields typed DateOnly carry a calendar date without a time, unlike the DateTime fields such
    /// as ApprovalDate.
    /// </summary>
    public DateOnly? MsoEffectiveDate { get; set; }

    public DateOnly? MsoExpiryDate { get; set; }

    public string? AltPhone { get; set; }

    public string? OtherContact { get; set; }

    public string? Contractor { get; set; }

    public string? Service { get; set; }

    public string? Type { get; set; }

    public DateOnly? Dob { get; set; }

    public string? AccNum { get; set; }

    public string? LicNum { get; set; }

    public string? ChestXray { get; set; }

    public string? ContractorType { get; set; }

    public string? Ein { get; set; }

    public string? NysDrvLic { get; set; }

    public string? Discipline { get; set; }

    public DateOnly? DateHired { get; set; }

    public string? BoxNumber { get; set; }

    public string? Department { get; set; }

    /// <summary>
    /// AccountId is int?, the same type as User.AccountId.
    /// </summary>
    public int? AccountId { get; set; }

    public string? ProfessionalDiscipline { get; set; }

    public bool? CanViewSchedule { get; set; }

    public bool? CanViewBill { get; set; }

    public bool? CanApprovedBill { get; set; }

    public string? EmergencyContactName { get; set; }

    public string? EmergencyContactPhone { get; set; }

    public string? EmpApmp { get; set; }

    public DateTime? JcapprovalDateSel { get; set; }

    public DateTime? JcapprovalDateMhl { get; set; }

    public DateTime? JcapprovalDateCbc { get; set; }

    public DateTime? JcapprovalDateScr { get; set; }

    public int? HouseEmployeeTitleId { get; set; }

    public string? Category { get; set; }

    public string? EmailPreference { get; set; }

    public int? Frequeny { get; set; }

    public DateTime? LastSentDate { get; set; }

    public bool? HourLimit { get; set; }

    public DateOnly? SuspendedDate { get; set; }

    public int? SuspendedReason { get; set; }

    public bool? WorkAtNewHouse { get; set; }

    /// <summary>
    /// Area through Area5 are five separate optional int slots rather than a collection, so code
    /// that reads areas must check each one.
    /// </summary>
    public int? Area { get; set; }

    public int? Area2 { get; set; }

    public int? Area3 { get; set; }

    public int? Area4 { get; set; }

    public int? Area5 { get; set; }

    public bool? CurrentWeekMore { get; set; }

    public bool? FutureWeekMore { get; set; }

    public bool? ShiftAndWorkConfirm { get; set; }

    public DateOnly? VoluntaryReturnDate { get; set; }

    public int? VoluntaryReason { get; set; }

    public bool? AreaDone { get; set; }

    public bool? CanAddShift { get; set; }

    public bool? SendScheduleEmail { get; set; }

    public bool? AllowSms { get; set; }

    public string? CovidvaccineStatus { get; set; }

    public DateOnly? CovidtestValidDate { get; set; }

    public bool? AllowInvitation { get; set; }

    /// <summary>
    /// NoDspinvitation is a non-nullable int, so it reads 0 when it is never set, whereas the
    /// nullable fields read null.
    /// </summary>
    public int NoDspinvitation { get; set; }

    public string? NoDspinvitationReason { get; set; }

    public string? Company { get; set; }

    /// <summary>
    /// NoOfWeekShift and the three shift-count fields below are non-nullable ints that default to
    /// 0.
    /// </summary>
    public int NoOfWeekShift { get; set; }

    public int MorningShift { get; set; }

    public int AfternonShift { get; set; }

    public int OvernightShift { get; set; }

    public DateOnly? VoluntaryLastWorkDate { get; set; }

    public DateOnly? BeaconCareDate { get; set; }

    /// <summary>
    /// AllowAcceptShift and SendSummarySms are non-nullable bools that default to false, unlike the
    /// nullable bool? flags above.
    /// </summary>
    public bool AllowAcceptShift { get; set; }

    public string? PublicTransportation { get; set; }

    public string? WorkedFor { get; set; }

    public string? TypeofWorker { get; set; }

    /// <summary>
    /// The coordinates are kept in a single string, not in numeric fields, and this class sets no
    /// format for it.
    /// </summary>
    public string? LatLng { get; set; }

    public bool SendSummarySms { get; set; }

    /// <summary>
    /// Optional navigation to the login account. It is null when no user is attached or loaded.
    /// </summary>
    public virtual User? User { get; set; }
}
