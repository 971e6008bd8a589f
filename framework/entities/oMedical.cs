// The framework's entities (rows of pal_MedicalICD10 and the pal_MedicalPatient* tables).
using System;

namespace framework_business
{
    /// <summary>
    /// Serializable so instances can be kept in ViewState or an out-of-process session.
    /// </summary>
    [Serializable]
    public class oMedicalICD10
    {
        public int recId { get; set; }
        /// <summary>
        /// Starts as "" rather than null, so string operations on a new instance do not throw.
        /// </summary>
        public string icdCode { get; set; } = "";
        public bool isExternal { get; set; }
    }

    [Serializable]
    public class oMedicalPatientComplaints
    {
        public int recId { get; set; }
        public int surfaceItemId { get; set; }
    }

    [Serializable]
    public class oMedicalPatientDiagnosis
    {
        public int recId { get; set; }
        public int surfaceItemId { get; set; }
    }

    [Serializable]
    public class oMedicalPatientProcedureBooking
    {
        public int recId { get; set; }
        public int surfaceItemId { get; set; }
    }

    [Serializable]
    public class oMedicalPatientVisitLog
    {
        public int recId { get; set; }
        public int surfaceItemId { get; set; }
        /// <summary>
        /// A new instance starts with both dates at 1 January 1900, not DateTime.MinValue; the
        /// report in xSurfaceCustomMethod shows dates with year up to 1901 as blank.
        /// </summary>
        public DateTime signInDate { get; set; } = new DateTime(1900, 1, 1);
        public DateTime signOutDate { get; set; } = new DateTime(1900, 1, 1);
    }
}
