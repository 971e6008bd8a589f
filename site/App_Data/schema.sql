-- The schema of the framework's tables: pal_<entity without its leading o>, publ_<published surface>; no NULLs (strings '', dates 1900-01-01).

CREATE TABLE pal_Setup (
  recId INTEGER PRIMARY KEY,
  code TEXT NOT NULL DEFAULT ''
);
CREATE TABLE pal_User (
  recId INTEGER PRIMARY KEY,
  name TEXT NOT NULL DEFAULT '',
  email TEXT NOT NULL DEFAULT '',
  userType INTEGER NOT NULL DEFAULT 0,
  mimicUserType INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_Surface (
  recId INTEGER PRIMARY KEY,
  name TEXT NOT NULL DEFAULT '',
  surface TEXT NOT NULL DEFAULT '',
  isActive INTEGER NOT NULL DEFAULT 0,
  isPublished INTEGER NOT NULL DEFAULT 0,
  isWizzard INTEGER NOT NULL DEFAULT 0,
  isModal INTEGER NOT NULL DEFAULT 0,
  linkUser INTEGER NOT NULL DEFAULT 0,
  isComparable INTEGER NOT NULL DEFAULT 0,
  isDefaultToForm INTEGER NOT NULL DEFAULT 0,
  isDisableRequired INTEGER NOT NULL DEFAULT 0,
  columnCount INTEGER NOT NULL DEFAULT 0,
  surfaceActionId INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_SurfaceItem (
  recId INTEGER PRIMARY KEY,
  surfaceId INTEGER NOT NULL DEFAULT 0,
  createdBy INTEGER NOT NULL DEFAULT 0,
  updatedBy INTEGER NOT NULL DEFAULT 0,
  userLink INTEGER NOT NULL DEFAULT 0,
  lastTabCompleted INTEGER NOT NULL DEFAULT 0,
  dateCreated TEXT NOT NULL DEFAULT '1900-01-01 00:00:00',
  dateUpdated TEXT NOT NULL DEFAULT '1900-01-01 00:00:00',
  isActive INTEGER NOT NULL DEFAULT 0,
  isDeleted INTEGER NOT NULL DEFAULT 0,
  isWizardCompleted INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_SurfaceField (
  recId INTEGER PRIMARY KEY,
  surfaceId INTEGER NOT NULL DEFAULT 0,
  parentId INTEGER NOT NULL DEFAULT 0,
  sequence INTEGER NOT NULL DEFAULT 0,
  surfaceFieldTypeId INTEGER NOT NULL DEFAULT 0,
  surfaceFieldName TEXT NOT NULL DEFAULT '',
  surfaceFieldDisplay TEXT NOT NULL DEFAULT '',
  placeholder TEXT NOT NULL DEFAULT '',
  controlText TEXT NOT NULL DEFAULT '',
  defaultValue TEXT NOT NULL DEFAULT '',
  accessLevel INTEGER NOT NULL DEFAULT 0,
  length INTEGER NOT NULL DEFAULT 0,
  lookupCategory INTEGER NOT NULL DEFAULT 0,
  contentId INTEGER NOT NULL DEFAULT 0,
  surfaceDateTypeId INTEGER NOT NULL DEFAULT 0,
  actionType INTEGER NOT NULL DEFAULT 0,
  action INTEGER NOT NULL DEFAULT 0,
  actionSource INTEGER NOT NULL DEFAULT 0,
  actionValue TEXT NOT NULL DEFAULT '',
  relationalObject TEXT NOT NULL DEFAULT '',
  relationalSurface TEXT NOT NULL DEFAULT '',
  relationalFields TEXT NOT NULL DEFAULT '',
  relationalValues TEXT NOT NULL DEFAULT '',
  controlledValue TEXT NOT NULL DEFAULT '',
  isActive INTEGER NOT NULL DEFAULT 0,
  isGrid INTEGER NOT NULL DEFAULT 0,
  isFilter INTEGER NOT NULL DEFAULT 0,
  isComparable INTEGER NOT NULL DEFAULT 0,
  isReadOnly INTEGER NOT NULL DEFAULT 0,
  isHidden INTEGER NOT NULL DEFAULT 0,
  isHiddenFromWizzard INTEGER NOT NULL DEFAULT 0,
  isHiddenFromForm INTEGER NOT NULL DEFAULT 0,
  isHiddenFromView INTEGER NOT NULL DEFAULT 0,
  isUnique INTEGER NOT NULL DEFAULT 0,
  isCurrency INTEGER NOT NULL DEFAULT 0,
  isCustomSource INTEGER NOT NULL DEFAULT 0,
  isAutoPostback INTEGER NOT NULL DEFAULT 0,
  isControlled INTEGER NOT NULL DEFAULT 0,
  alternateView INTEGER NOT NULL DEFAULT 0,
  defaultToCurrent INTEGER NOT NULL DEFAULT 0,
  required INTEGER NOT NULL DEFAULT 0,
  enableBulkUpdate INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_SurfaceFieldData (
  recId INTEGER PRIMARY KEY,
  surfaceId INTEGER NOT NULL DEFAULT 0,
  surfaceItemId INTEGER NOT NULL DEFAULT 0,
  surfaceFieldID INTEGER NOT NULL DEFAULT 0,
  surfaceFieldValueChar TEXT NOT NULL DEFAULT '',
  surfaceFieldValueNum INTEGER NOT NULL DEFAULT 0,
  surfaceFieldValueDecimal REAL NOT NULL DEFAULT 0,
  surfaceFieldValueDate TEXT NOT NULL DEFAULT '1900-01-01 00:00:00',
  surfaceFieldValueBool INTEGER NOT NULL DEFAULT 0,
  surfaceFieldValueTime TEXT NOT NULL DEFAULT '1900-01-01 00:00:00',
  surfaceFieldLookupID INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_SurfaceFieldType (
  recId INTEGER PRIMARY KEY,
  surfaceFieldType TEXT NOT NULL DEFAULT '',
  isActive INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_SurfaceLookup (
  recId INTEGER PRIMARY KEY,
  categoryId INTEGER NOT NULL DEFAULT 0,
  display TEXT NOT NULL DEFAULT '',
  customCode TEXT NOT NULL DEFAULT '',
  isActive INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_SurfaceLookupCategory (
  recId INTEGER PRIMARY KEY,
  lookupCategory TEXT NOT NULL DEFAULT '',
  isActive INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_SurfaceAction (
  recId INTEGER PRIMARY KEY,
  actionType INTEGER NOT NULL DEFAULT 0,
  action TEXT NOT NULL DEFAULT '',
  isActive INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_SurfaceActionType (
  recId INTEGER PRIMARY KEY,
  actionType TEXT NOT NULL DEFAULT '',
  isActive INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_SurfaceGridOptions (
  recId INTEGER PRIMARY KEY,
  surfaceId INTEGER NOT NULL DEFAULT 0,
  surfaceGridEditTypeId INTEGER NOT NULL DEFAULT 0,
  pagingCount INTEGER NOT NULL DEFAULT 0,
  addAccessType INTEGER NOT NULL DEFAULT 0,
  editAccessType INTEGER NOT NULL DEFAULT 0,
  viewAccessType INTEGER NOT NULL DEFAULT 0,
  removeAccessType INTEGER NOT NULL DEFAULT 0,
  cloneAccessType INTEGER NOT NULL DEFAULT 0,
  allowEdit INTEGER NOT NULL DEFAULT 0,
  allowView INTEGER NOT NULL DEFAULT 0,
  allowRemove INTEGER NOT NULL DEFAULT 0,
  allowClone INTEGER NOT NULL DEFAULT 0,
  allowFilter INTEGER NOT NULL DEFAULT 0,
  showAggregate INTEGER NOT NULL DEFAULT 0,
  showWizardStatus INTEGER NOT NULL DEFAULT 0,
  isTabbed INTEGER NOT NULL DEFAULT 0,
  defaultSort TEXT NOT NULL DEFAULT ''
);
CREATE TABLE pal_SurfaceGridAggregate (
  recId INTEGER PRIMARY KEY,
  surfaceId INTEGER NOT NULL DEFAULT 0,
  surfaceFieldId INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_SurfaceItemCode (
  recId INTEGER PRIMARY KEY,
  userId INTEGER NOT NULL DEFAULT 0,
  lastUsed INTEGER NOT NULL DEFAULT 0,
  status TEXT NOT NULL DEFAULT ''
);
CREATE TABLE pal_Note (
  recId INTEGER PRIMARY KEY,
  moduleId INTEGER NOT NULL DEFAULT 0,
  typeId INTEGER NOT NULL DEFAULT 0,
  entityId INTEGER NOT NULL DEFAULT 0,
  userIdSaved INTEGER NOT NULL DEFAULT 0,
  title TEXT NOT NULL DEFAULT '',
  caption TEXT NOT NULL DEFAULT '',
  fieldName TEXT NOT NULL DEFAULT '',
  customValue TEXT NOT NULL DEFAULT '',
  dateSaved TEXT NOT NULL DEFAULT '1900-01-01 00:00:00',
  isActive INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_NoteType (
  recId INTEGER PRIMARY KEY,
  customItem TEXT NOT NULL DEFAULT ''
);
CREATE TABLE pal_Attachment (
  recId INTEGER PRIMARY KEY,
  moduleId INTEGER NOT NULL DEFAULT 0,
  typeId INTEGER NOT NULL DEFAULT 0,
  entityId INTEGER NOT NULL DEFAULT 0,
  userIdSaved INTEGER NOT NULL DEFAULT 0,
  userIdUpdated INTEGER NOT NULL DEFAULT 0,
  fieldName TEXT NOT NULL DEFAULT '',
  display TEXT NOT NULL DEFAULT '',
  fileName TEXT NOT NULL DEFAULT '',
  folderName TEXT NOT NULL DEFAULT '',
  sourcePath TEXT NOT NULL DEFAULT '',
  dateSaved TEXT NOT NULL DEFAULT '1900-01-01 00:00:00',
  dateUpdated TEXT NOT NULL DEFAULT '1900-01-01 00:00:00',
  isActive INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_Module (
  recId INTEGER PRIMARY KEY,
  module TEXT NOT NULL DEFAULT '',
  objectName TEXT NOT NULL DEFAULT '',
  control TEXT NOT NULL DEFAULT '',
  isActive INTEGER NOT NULL DEFAULT 0,
  isPicklist INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_Content (
  recId INTEGER PRIMARY KEY,
  title TEXT NOT NULL DEFAULT '',
  contentHTML TEXT NOT NULL DEFAULT '',
  isActive INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_Canvas (
  recId INTEGER PRIMARY KEY,
  name TEXT NOT NULL DEFAULT '',
  display TEXT NOT NULL DEFAULT ''
);
CREATE TABLE pal_Composite (
  recId INTEGER PRIMARY KEY,
  composite TEXT NOT NULL DEFAULT '',
  canvasId INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_Template (
  recId INTEGER PRIMARY KEY,
  templateTypeId INTEGER NOT NULL DEFAULT 0,
  templateName TEXT NOT NULL DEFAULT '',
  templateContent TEXT NOT NULL DEFAULT ''
);
CREATE TABLE pal_ImageMap (
  recId INTEGER PRIMARY KEY,
  surfaceFieldId INTEGER NOT NULL DEFAULT 0,
  surfaceItemId INTEGER NOT NULL DEFAULT 0,
  isActive INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_MedicalICD10 (
  recId INTEGER PRIMARY KEY,
  icdCode TEXT NOT NULL DEFAULT '',
  isExternal INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_MedicalPatientComplaints (
  recId INTEGER PRIMARY KEY,
  surfaceItemId INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_MedicalPatientDiagnosis (
  recId INTEGER PRIMARY KEY,
  surfaceItemId INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_MedicalPatientProcedureBooking (
  recId INTEGER PRIMARY KEY,
  surfaceItemId INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE pal_MedicalPatientVisitLog (
  recId INTEGER PRIMARY KEY,
  surfaceItemId INTEGER NOT NULL DEFAULT 0,
  signInDate TEXT NOT NULL DEFAULT '1900-01-01 00:00:00',
  signOutDate TEXT NOT NULL DEFAULT '1900-01-01 00:00:00'
);
CREATE TABLE publ_SurgicalNotes (
  recId INTEGER PRIMARY KEY,
  itemID INTEGER NOT NULL DEFAULT 0,
  surfaceId INTEGER NOT NULL DEFAULT 0,
  ParentSurfaceItemId INTEGER NOT NULL DEFAULT 0,
  isActive INTEGER NOT NULL DEFAULT 0,
  ArthroscopicProcedures_RTCProceduresDone_Cuff TEXT NOT NULL DEFAULT '',
  ArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone TEXT NOT NULL DEFAULT '',
  ArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone TEXT NOT NULL DEFAULT '',
  ArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone TEXT NOT NULL DEFAULT '',
  ArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone TEXT NOT NULL DEFAULT '',
  ArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone TEXT NOT NULL DEFAULT '',
  ArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone TEXT NOT NULL DEFAULT '',
  ArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone TEXT NOT NULL DEFAULT '',
  ArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone TEXT NOT NULL DEFAULT '',
  ArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone TEXT NOT NULL DEFAULT '',
  ArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality TEXT NOT NULL DEFAULT '',
  ArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures TEXT NOT NULL DEFAULT '',
  ArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone INTEGER NOT NULL DEFAULT 0,
  ArthroscopicProceduresDone_RTCProceduresDone_RTCRepair INTEGER NOT NULL DEFAULT 0,
  ArthroscopicProceduresDone_RTCProceduresDone_TendonQuality TEXT NOT NULL DEFAULT '',
  ArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone INTEGER NOT NULL DEFAULT 0,
  ArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone TEXT NOT NULL DEFAULT '',
  ArthroscopyIATab_Biceps_BicepsDiagnostic TEXT NOT NULL DEFAULT '',
  ArthroscopyIATab_Biceps_Topographical TEXT NOT NULL DEFAULT '',
  ArthroscopyIATab_Capsule_CapsuleDiagnostic TEXT NOT NULL DEFAULT '',
  ArthroscopyIATab_Glenoid_GlenoidDiagnostic TEXT NOT NULL DEFAULT '',
  ArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic TEXT NOT NULL DEFAULT '',
  ArthroscopyIATab_RTC_RTCDiagnositc TEXT NOT NULL DEFAULT '',
  ArthroscopyIATab_SBSC_SBSCDiagnostic TEXT NOT NULL DEFAULT '',
  ArthroscopyIATab_Synovium_SynoviumDiagnostic TEXT NOT NULL DEFAULT '',
  ArthroscopySA_Acromion_AcromionDiagnostic TEXT NOT NULL DEFAULT '',
  ArthroscopySA_Bursa_BursaDiagnostic TEXT NOT NULL DEFAULT '',
  ArthroscopySA_CALigament_CALigamentDiagnostic TEXT NOT NULL DEFAULT '',
  ArthroscopySA_RotatorCuff_RotatorCuffDiagnostic TEXT NOT NULL DEFAULT '',
  ArthroscopySATab_ACJ_ACJDiagnostic TEXT NOT NULL DEFAULT '',
  ArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions INTEGER NOT NULL DEFAULT 0,
  GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist TEXT NOT NULL DEFAULT '',
  GeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber TEXT NOT NULL DEFAULT '',
  GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date TEXT NOT NULL DEFAULT '1900-01-01 00:00:00',
  GeneralSurgicalNotes_GeneralSurgicalNotesGroup_DateLogged TEXT NOT NULL DEFAULT '',
  GeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNames TEXT NOT NULL DEFAULT '',
  GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered TEXT NOT NULL DEFAULT '',
  GeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService INTEGER NOT NULL DEFAULT 0,
  GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position INTEGER NOT NULL DEFAULT 0,
  GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure TEXT NOT NULL DEFAULT '',
  GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor TEXT NOT NULL DEFAULT '',
  GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabel TEXT NOT NULL DEFAULT '',
  GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber TEXT NOT NULL DEFAULT '',
  GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side INTEGER NOT NULL DEFAULT 0,
  GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Surname TEXT NOT NULL DEFAULT '',
  GeneralSurgicalNotes_GeneralSurgicalNotesGroup_User TEXT NOT NULL DEFAULT '',
  ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode TEXT NOT NULL DEFAULT '',
  ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10 INTEGER NOT NULL DEFAULT 0,
  ModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10 TEXT NOT NULL DEFAULT '',
  ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant TEXT NOT NULL DEFAULT '',
  ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20 TEXT NOT NULL DEFAULT '',
  ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure TEXT NOT NULL DEFAULT '',
  ModifierandICD10Confirmation_ModifierConfirmation_0014Revision TEXT NOT NULL DEFAULT '',
  ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50 TEXT NOT NULL DEFAULT '',
  ModifierandICD10Confirmation_ModifierConfirmation_Assistant INTEGER NOT NULL DEFAULT 0,
  ModifierandICD10Confirmation_ModifierConfirmation_Heightcm TEXT NOT NULL DEFAULT '',
  ModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber TEXT NOT NULL DEFAULT '',
  ModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant INTEGER NOT NULL DEFAULT 0,
  ModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber TEXT NOT NULL DEFAULT '',
  ModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname TEXT NOT NULL DEFAULT '',
  ModifierandICD10Confirmation_ModifierConfirmation_Surname TEXT NOT NULL DEFAULT '',
  ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes TEXT NOT NULL DEFAULT '',
  ModifierandICD10Confirmation_ModifierConfirmation_Weightkg TEXT NOT NULL DEFAULT '',
  OpenSurgery_OpenSurgeryGroup_OpenSurgery TEXT NOT NULL DEFAULT '',
  SurgicalImages_ShoulderArthroscopyImage_SurfaceDrawingNotes TEXT NOT NULL DEFAULT '',
  SurgicalNotesHeaderGroup_FirstNames TEXT NOT NULL DEFAULT '',
  SurgicalNotesHeaderGroup_MobileNumber TEXT NOT NULL DEFAULT '',
  SurgicalNotesHeaderGroup_PatientNumber TEXT NOT NULL DEFAULT '',
  SurgicalNotesHeaderGroup_Surname TEXT NOT NULL DEFAULT ''
);
CREATE VIEW pal_vUserShared AS SELECT recId, name, email, name AS userDisplay FROM pal_User;
CREATE INDEX ix_SurfaceFieldData_item ON pal_SurfaceFieldData (surfaceItemId, surfaceFieldID);
CREATE INDEX ix_SurfaceFieldData_field ON pal_SurfaceFieldData (surfaceFieldID, surfaceFieldValueNum);
CREATE INDEX ix_SurfaceField_surface ON pal_SurfaceField (surfaceId, parentId);
CREATE INDEX ix_SurfaceItem_surface ON pal_SurfaceItem (surfaceId);
