-- SQL Server schema of the tables and stored procedures that the API reads.
CREATE TABLE [UserType] ([Id] INT PRIMARY KEY, [Type] NVARCHAR(50), [HomePage] NVARCHAR(200));
CREATE TABLE [User] ([UserId] INT PRIMARY KEY, [UserName] NVARCHAR(100), [Email] NVARCHAR(200), [Password] NVARCHAR(200),
    [DateCreated] DATETIME, [DateUpdated] DATETIME, [IsActive] BIT, [UserTypeId] INT NOT NULL REFERENCES [UserType]([Id]),
    [AllowedPages] NVARCHAR(4000), [AccountId] INT, [HouseId] INT, [EmpId] BIGINT, [ResetToken] NVARCHAR(200), [IsPasswordUpdateRequired] BIT);
CREATE TABLE [Employee] ([EmpId] BIGINT PRIMARY KEY, [EmpFirstName] NVARCHAR(100), [EmpLastName] NVARCHAR(100), [LatLng] NVARCHAR(50));
CREATE TABLE [CommonMaster] ([Id] INT PRIMARY KEY, [MasterFor] NVARCHAR(50), [Name] NVARCHAR(100), [Description] NVARCHAR(200));
CREATE TABLE [SchedulePeriodDefinition] ([Id] BIGINT PRIMARY KEY, [SchedulePeriod] NVARCHAR(50), [Startdate] DATETIME, [EndDate] DATETIME);
CREATE TABLE [Account] ([Id] INT PRIMARY KEY, [AccountName] NVARCHAR(100));
CREATE TABLE [House] ([Id] INT PRIMARY KEY, [AccountId] INT REFERENCES [Account]([Id]), [HouseName] NVARCHAR(100), [HouseAddress] NVARCHAR(200));
-- A shift with no DcId is open: no direct-care worker has taken it yet.
CREATE TABLE [Shift] ([Id] BIGINT PRIMARY KEY, [SchedulePeriod] NVARCHAR(50), [HouseId] INT REFERENCES [House]([Id]), [DcId] INT,
    [ScheduleDate] NVARCHAR(20), [StartTime] NVARCHAR(20), [StartDateTime] DATETIME, [EndTime] NVARCHAR(20), [EndDateTime] DATETIME,
    [ActualStartDateTime] DATETIME, [ActualEndDateTime] DATETIME, [LunchTime] NVARCHAR(20), [TotalTime] NVARCHAR(20),
    [NoBreakReason] NVARCHAR(200), [InvoiceNumber] NVARCHAR(50));
GO
CREATE VIEW [ShiftDetail] AS
SELECT s.[Id], s.[SchedulePeriod], a.[Id] AS [AccountId], a.[AccountName], h.[Id] AS [HouseId], h.[HouseName], h.[HouseAddress], s.[DcId],
    CONCAT(e.[EmpFirstName], ' ', e.[EmpLastName]) AS [DirectCare], s.[ScheduleDate], s.[StartTime], s.[StartDateTime], s.[EndTime],
    s.[EndDateTime], s.[ActualStartDateTime], s.[ActualEndDateTime], s.[LunchTime], s.[TotalTime], s.[NoBreakReason], s.[InvoiceNumber]
FROM [Shift] s JOIN [House] h ON h.[Id] = s.[HouseId] JOIN [Account] a ON a.[Id] = h.[AccountId] LEFT JOIN [Employee] e ON e.[EmpId] = s.[DcId];
GO
CREATE PROCEDURE [ListPunchCardShifts] @DcId BIGINT, @SchedulePeriod NVARCHAR(50) AS
SELECT * FROM [ShiftDetail] WHERE [DcId] = @DcId AND [SchedulePeriod] = @SchedulePeriod ORDER BY [StartDateTime];
GO
CREATE PROCEDURE [ListAvailableShiftsForDC] @DcId BIGINT, @Now DATETIME, @Today DATETIME, @Tomorrow DATETIME AS
SELECT *, DATEDIFF(MINUTE, @Now, [StartDateTime]) AS [TimeDiff] FROM [ShiftDetail]
WHERE [DcId] = @DcId AND [StartDateTime] >= @Today AND [StartDateTime] < @Tomorrow AND [ActualEndDateTime] IS NULL ORDER BY [StartDateTime];
GO
CREATE PROCEDURE [ClockinHistory] @DcId BIGINT, @FromDate DATETIME AS
SELECT * FROM [ShiftDetail] WHERE [DcId] = @DcId AND [ActualStartDateTime] IS NOT NULL AND [StartDateTime] >= @FromDate ORDER BY [StartDateTime] DESC;
GO
CREATE PROCEDURE [LookForShift] @SchedulePeriod NVARCHAR(50), @Now DATETIME AS
SELECT * FROM [ShiftDetail] WHERE [DcId] IS NULL AND [SchedulePeriod] = @SchedulePeriod AND [StartDateTime] > @Now ORDER BY [StartDateTime];
GO
