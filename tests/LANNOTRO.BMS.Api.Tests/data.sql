-- Test data; the tests add the shifts dated from the day they run.
INSERT INTO [UserType] ([Id], [Type], [HomePage]) VALUES (1, 'DC', '/punch-card'), (2, 'Admin', '/dashboard');
INSERT INTO [Employee] ([EmpId], [EmpFirstName], [EmpLastName], [LatLng]) VALUES (101, 'Ann', 'Lee', '42.6526,-73.7562'), (102, 'Bob', 'Ray', NULL);
INSERT INTO [User] ([UserId], [UserName], [Password], [UserTypeId], [EmpId]) VALUES (1, 'ann.lee', 'ann-secret', 1, 101), (2, 'bob.ray', 'bob-secret', 2, 102);
INSERT INTO [CommonMaster] ([Id], [MasterFor], [Name]) VALUES (1, 'Gender', 'Female'), (2, 'Gender', 'Male'), (3, 'Title', 'DSP');
INSERT INTO [SchedulePeriodDefinition] ([Id], [SchedulePeriod], [Startdate], [EndDate])
VALUES (1, '2000-01', '2000-01-01 00:00:00', '2000-01-14 00:00:00'), (2, '2999-01', '2999-01-01 00:00:00', '2999-01-14 00:00:00');
INSERT INTO [Account] ([Id], [AccountName]) VALUES (1, 'North Account');
INSERT INTO [House] ([Id], [AccountId], [HouseName], [HouseAddress]) VALUES (1, 1, 'Elm House', '10 Elm St, Albany, NY 12207'),
    (2, 1, 'River House', '5 River St, Troy, NY 12180'), (3, 1, 'Lake House', '1 Main St, Buffalo, NY 14202'), (4, 1, 'Hill House', 'Hill Road');
INSERT INTO [Shift] ([Id], [SchedulePeriod], [HouseId], [DcId], [StartDateTime], [EndDateTime])
VALUES (1, '2999-01', 1, 101, '2999-01-02 08:00:00', '2999-01-02 16:00:00'), (2, '2999-01', 2, 102, '2999-01-02 08:00:00', NULL),
    (3, '2000-01', 1, 101, '2000-01-02 08:00:00', NULL), (4, '2999-01', 3, NULL, '2999-01-03 08:00:00', NULL),
    (5, '2999-01', 2, NULL, '2999-01-04 08:00:00', NULL), (6, '2999-01', 4, NULL, '2999-01-05 08:00:00', NULL);
