/*
 * Renders a read-only view of one surgical-notes record on a surface control. It picks the record
 * whose itemId matches the given surface item, then fills each view label with escaped raw text, a
 * formatted date, or codes resolved from oSurfaceLookup ids. Field metadata in MainFieldTable
 * drives the rest: it shows group containers by user access level, sets control-field template
 * state, and loads and binds child grids, opening one for inline edit when its options say so.
 * Attachments and notes are bound afterwards. Accordion ids then go to ViewState and, on postback,
 * to a startup script, before the update panel is refreshed.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Linq;
using framework_library;
using framework_business;

public partial class controls_surface_custom_SurgicalNotes_view : ISurfaceBase
{
    /// <summary>
    /// Fills the view panel for _surfaceItem and sets Entity as a side effect. When isChild is
    /// true, the child surface's id is put into control names so its containers are found instead
    /// of the parent's. Otherwise the names carry no prefix.
    /// </summary>
    private void PopulateSurfaceViewCustom(oSurfaceItem _surfaceItem, bool isChild = false)
    {
        // The whole population runs inside one try, so any failure, such as an int.Parse on a
        // malformed metadata value, is handled by the single catch at the bottom, which logs it
        // and redirects.
        try
        {
            // Stays empty for a top-level surface. For a child it becomes the numeric surfaceId,
            // so with id 7 and field "Notes" the container looked up below is "divv7Notes" instead
            // of "divvNotes".
            string surfId = "";

            // Only the child case reads _surfaceItem.surfaceId; a top-level call uses _surfaceItem
            // only for its recId.
            if (isChild)
                surfId = _surfaceItem.surfaceId.ToString();


            // Every metadata query below, from group heads to grids and checkbox groups, filters
            // this one table by surfaceFieldTypeId.
            DataTable fieldTable = MainFieldTable;
            // relFields is the same rows as an enumerable, reused by the popup, control-field,
            // grid and checkbox-group queries further down.
            var relFields = fieldTable.AsEnumerable();
            // A freshly built oUser is the fallback when no "user" session entry exists, so the
            // access checks and the published-data query below still have an object to read.
            oUser user = new oUser();
            if (utils.verifySession("user"))
            {
                // The session object is cast directly, so the "user" entry must hold an oUser.
                user = (oUser)Session["user"];
            }
            oSetup setup = handler.ReturnSetup(false);
            // Pipe-delimited field id list consulted by the checkbox-group loop near the end; it
            // starts empty here.
            string publIds = "";

            // controlled relational fields hiding
            var groupHeads = from DataRow dRow in fieldTable.AsEnumerable()
                             where (dRow.Field<int>("surfaceFieldTypeId").Equals(16)
                             || dRow.Field<int>("surfaceFieldTypeId").Equals(2))
                             select dRow;

            // Rows of type 16 or 2, selected by the query above, each have a "divv" container
            // whose visibility depends on access level.
            foreach (DataRow row in groupHeads.ToList())
            {
                // The field name is the suffix of the container id, combined with the optional
                // surface id prefix.
                string surfFldName = row["surfaceFieldName"].ToString();
                int surfFldTypeId = int.Parse(row["surfaceFieldTypeId"].ToString());
                int accLvl = 0;
                // A blank or non-numeric accessLevel parses to 0 through TryParse, so such a group
                // is shown to any user whose userType is at least 0.
                int.TryParse(row["accessLevel"].ToString(), out accLvl);

                // FindControl searches within pnlSurfaceView. Fields without a rendered "divv"
                // container give null and are skipped.
                Control button = (Control)pnlSurfaceView.FindControl("divv" + surfId + surfFldName);
                if (button != null)
                {
                    // Visibility is a plain comparison: a userType of 3 sees groups with
                    // accessLevel 0 through 3 but not 4. It is set on every call, so a later call
                    // for a different user recomputes it.
                    button.Visible = (user.userType >= accLvl);
                }
            }

            // START ENTITY
            oSurgicalNotes entity = new oSurgicalNotes();
            // Loads notes rows whose itemId equals the surface item's recId through the "publ_"
            // prefixed source; every lookup below uses the "pal_" prefix instead.
            var publishedNotes = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurgicalNotes), "itemId", _surfaceItem.recId.ToString(), "", "publ_", false);

            // Only the first returned note is kept. If none come back, the default-constructed
            // oSurgicalNotes remains as entity.
            foreach (oSurgicalNotes publishedNote in publishedNotes)
            {
                entity = publishedNote;
                break;
            }
            // Entity is assigned before any label work, so it holds the record even if a later
            // lookup throws into the catch.
            Entity = entity;
            // Single-value lookup pattern: the stored value is one oSurfaceLookup recId. When it
            // is non-empty, the first matching lookup's display text replaces the label text; an
            // empty value leaves the label as it was.
            if (entity.ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10.ToString() != string.Empty)
     {
         // The stored value is compared against lookup recId as a string.
         var lookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", entity.ModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10.ToString(), "", "pal_", false);
         foreach (oSurfaceLookup lookup in lookups)
         {
             // display is used here, whereas the comma-separated lists below show customCode.
             lblvModifierandICD10Confirmation_ICD10Confirmation_PrimaryICD10.Text = lookup.display;
             // Stops after the first hit, so duplicate lookups with the same recId cannot
             // overwrite the label.
             break;
         }
     }

            //Biceps / Diagnostic
      foreach (string val in entity.ArthroscopyIATab_Biceps_BicepsDiagnostic.Split(','))
     {
        // Multi-value pattern: the stored value is a comma-separated list of lookup recIds, and
        // each id is queried on its own. For "12,15" with customCodes "A" and "B" the label ends
        // as "A, B". There is no empty check, so an empty value still runs one query with an empty
        // id string.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            // Appends rather than assigns, adding ", " only once the label already has text. Codes
            // therefore join onto whatever the label held before this call, and ids with no match
            // add nothing.
            lblvArthroscopyIATab_Biceps_BicepsDiagnostic.Text += (lblvArthroscopyIATab_Biceps_BicepsDiagnostic.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Rotator Cuff / Diagnostic
      foreach (string val in entity.ArthroscopySA_RotatorCuff_RotatorCuffDiagnostic.Split(','))
     {
        // Same comma-separated id format as the biceps list; the order of codes follows the order
        // of ids in the stored string.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            // The first code found gets no leading separator; each later one is preceded by ", ".
            lblvArthroscopySA_RotatorCuff_RotatorCuffDiagnostic.Text += (lblvArthroscopySA_RotatorCuff_RotatorCuffDiagnostic.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Bursa / Diagnostic
      foreach (string val in entity.ArthroscopySA_Bursa_BursaDiagnostic.Split(','))
     {
        // One query per id, so a list of n ids costs n round trips to the lookup source.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopySA_Bursa_BursaDiagnostic.Text += (lblvArthroscopySA_Bursa_BursaDiagnostic.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Acromion / Diagnostic
      foreach (string val in entity.ArthroscopySA_Acromion_AcromionDiagnostic.Split(','))
     {
        // An id that matches several lookups would append each of their codes, since this inner
        // loop has no break.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopySA_Acromion_AcromionDiagnostic.Text += (lblvArthroscopySA_Acromion_AcromionDiagnostic.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //ACJ / Diagnostic
      foreach (string val in entity.ArthroscopySATab_ACJ_ACJDiagnostic.Split(','))
     {
        // Same per-id lookup; a trailing comma in the stored value produces one extra query with
        // an empty id.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopySATab_ACJ_ACJDiagnostic.Text += (lblvArthroscopySATab_ACJ_ACJDiagnostic.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //CA Ligament / Diagnostic
      foreach (string val in entity.ArthroscopySA_CALigament_CALigamentDiagnostic.Split(','))
     {
        // Ids are used exactly as split, so "12, 15" queries " 15" with its leading space.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopySA_CALigament_CALigamentDiagnostic.Text += (lblvArthroscopySA_CALigament_CALigamentDiagnostic.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //SBSC / Diagnostic
      foreach (string val in entity.ArthroscopyIATab_SBSC_SBSCDiagnostic.Split(','))
     {
        // Same append rule; the label text grows only from lookups that match.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopyIATab_SBSC_SBSCDiagnostic.Text += (lblvArthroscopyIATab_SBSC_SBSCDiagnostic.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //RTC / Diagnostic
      foreach (string val in entity.ArthroscopyIATab_RTC_RTCDiagnositc.Split(','))
     {
        // Same comma-separated id list resolved to customCodes.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopyIATab_RTC_RTCDiagnositc.Text += (lblvArthroscopyIATab_RTC_RTCDiagnositc.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Humeral Head / Diagnostic
      foreach (string val in entity.ArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic.Split(','))
     {
        // Same pattern; an empty stored value leaves the label text unchanged unless a lookup
        // matches the empty id.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic.Text += (lblvArthroscopyIATab_HumeralHead_HumeralHeadDiagnostic.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Capsule / Diagnostic
      foreach (string val in entity.ArthroscopyIATab_Capsule_CapsuleDiagnostic.Split(','))
     {
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopyIATab_Capsule_CapsuleDiagnostic.Text += (lblvArthroscopyIATab_Capsule_CapsuleDiagnostic.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Synovium / Diagnostic
      foreach (string val in entity.ArthroscopyIATab_Synovium_SynoviumDiagnostic.Split(','))
     {
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopyIATab_Synovium_SynoviumDiagnostic.Text += (lblvArthroscopyIATab_Synovium_SynoviumDiagnostic.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Glenoid / Diagnostic
      foreach (string val in entity.ArthroscopyIATab_Glenoid_GlenoidDiagnostic.Split(','))
     {
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopyIATab_Glenoid_GlenoidDiagnostic.Text += (lblvArthroscopyIATab_Glenoid_GlenoidDiagnostic.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Humeral Head Procedures Done / Humeral Head Procedures Done
      foreach (string val in entity.ArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone.Split(','))
     {
        // Procedure lists follow the same comma-separated id format as the diagnostic lists above.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone.Text += (lblvArthroscopicProceduresDone_HumeralHeadProceduresDone_HumeralHeadProceduresDone.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Joint Debridement Procedures Done / Joint Debridement Procedures Done
      foreach (string val in entity.ArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone.Split(','))
     {
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone.Text += (lblvArthroscopicProceduresDone_JointDebridementProceduresDone_JointDebridementProceduresDone.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Capsule Procedures Done / Capsule Procedures Done
      foreach (string val in entity.ArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone.Split(','))
     {
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            // Same customCode list; no encoding step is applied to lookup codes here or in the
            // other lists.
            lblvArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone.Text += (lblvArthroscopicProceduresDone_CapsuleProceduresDone_CapsuleProceduresDone.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Synovioum Procedures Done / Synovioum Procedures Done
      foreach (string val in entity.ArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone.Split(','))
     {
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone.Text += (lblvArthroscopicProceduresDone_SynovioumProceduresDone_SynoviumProceduresDone.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Glenoid Procedures Done / Glenoid Procedures Done
      foreach (string val in entity.ArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone.Split(','))
     {
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone.Text += (lblvArthroscopicProceduresDone_GlenoidProceduresDone_GlenoidProceduresDone.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Acromion Procedures Done / Acromion Procedures Done
      foreach (string val in entity.ArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone.Split(','))
     {
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone.Text += (lblvArthroscopicProceduresDone_AcromionProceduresDone_AcromionProceduresDone.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Bursa Procedures Done / Bursa Procedures Done
      foreach (string val in entity.ArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone.Split(','))
     {
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone.Text += (lblvArthroscopicProceduresDone_BursaProceduresDone_BursaProceduresDone.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Coracoid Procedures Done / Coracoid Procedures Done
      foreach (string val in entity.ArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone.Split(','))
     {
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone.Text += (lblvArthroscopicProceduresDone_CoracoidProceduresDone_CoracoidProceduresDone.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //ACJ Procedures Done / ACJ Procedures Done
      foreach (string val in entity.ArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone.Split(','))
     {
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone.Text += (lblvArthroscopicProceduresDone_ACJProceduresDone_ACJProceduresDone.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Biceps Procedures Done / Biceps Procedures Done
      foreach (string val in entity.ArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone.Split(','))
     {
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone.Text += (lblvArthroscopicProceduresDone_BicepsProceduresDone_BicepsProceduresDone.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }
            // The stored value is a single id here, so display text, not customCode, is shown.
            if (entity.ArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone.ToString() != string.Empty)
     {
         var lookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", entity.ArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone.ToString(), "", "pal_", false);
         foreach (oSurfaceLookup lookup in lookups)
         {
             lblvArthroscopicProceduresDone_SBSCProcedureDone_SBSCProceduresDone.Text = lookup.display;
             break;
         }
     }
            if (entity.ArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone.ToString() != string.Empty)
     {
         var lookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", entity.ArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone.ToString(), "", "pal_", false);
         foreach (oSurfaceLookup lookup in lookups)
         {
             lblvArthroscopicProceduresDone_RTCProceduresDone_PASTAProceduresDone.Text = lookup.display;
             break;
         }
     }

            //OpenSurgery / Open Surgery
      foreach (string val in entity.OpenSurgery_OpenSurgeryGroup_OpenSurgery.Split(','))
     {
        // Open-surgery selections are another comma-separated id list rendered as codes.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvOpenSurgery_OpenSurgeryGroup_OpenSurgery.Text += (lblvOpenSurgery_OpenSurgeryGroup_OpenSurgery.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }
            // Plain text fields are HTML-encoded before going into the label. An empty string
            // skips the assignment, leaving the label's markup text.
            if (entity.SurgicalNotesHeaderGroup_PatientNumber != string.Empty) lblvSurgicalNotesHeaderGroup_PatientNumberValue.Text = HttpUtility.HtmlEncode(entity.SurgicalNotesHeaderGroup_PatientNumber.ToString());
            if (entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Surname != string.Empty) lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_SurnameValue.Text = HttpUtility.HtmlEncode(entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Surname.ToString());

            //Assistant Fee 20% / 0009 |Assistant'%' Fee 20 / Specialist'%' Assistant %'Fee 20'%
      foreach (string val in entity.ModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20.Split(','))
     {
        // The modifier fields below are comma-separated id lists like the diagnostics.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20.Text += (lblvModifierandICD10Confirmation_ModifierConfirmation_0009AssistantFee20.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }
            // Single lookup whose display text names the assistant.
            if (entity.ModifierandICD10Confirmation_ModifierConfirmation_Assistant.ToString() != string.Empty)
     {
         var lookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", entity.ModifierandICD10Confirmation_ModifierConfirmation_Assistant.ToString(), "", "pal_", false);
         foreach (oSurfaceLookup lookup in lookups)
         {
             lblvModifierandICD10Confirmation_ModifierConfirmation_Assistant.Text = lookup.display;
             break;
         }
     }
            if (entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNames != string.Empty) lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNamesValue.Text = HttpUtility.HtmlEncode(entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_FirstNames.ToString());
            if (entity.SurgicalNotesHeaderGroup_Surname != string.Empty) lblvSurgicalNotesHeaderGroup_SurnameValue.Text = HttpUtility.HtmlEncode(entity.SurgicalNotesHeaderGroup_Surname.ToString());
            if (entity.ArthroscopicProceduresDone_RTCProceduresDone_RTCRepair.ToString() != string.Empty)
     {
         var lookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", entity.ArthroscopicProceduresDone_RTCProceduresDone_RTCRepair.ToString(), "", "pal_", false);
         foreach (oSurfaceLookup lookup in lookups)
         {
             lblvArthroscopicProceduresDone_RTCProceduresDone_RTCRepair.Text = lookup.display;
             break;
         }
     }

            //ICD10 Confirmation / Secondary ICD10
      foreach (string val in entity.ModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10.Split(','))
     {
        // Secondary ICD-10 codes may be several ids, unlike the single primary code resolved near
        // the top.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10.Text += (lblvModifierandICD10Confirmation_ICD10Confirmation_SecondaryICD10.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }
            // Free-text code entered directly, so it is encoded rather than looked up.
            if (entity.ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode != string.Empty) lblvModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode.Text = HttpUtility.HtmlEncode(entity.ModifierandICD10Confirmation_ICD10Confirmation_ExternalCauseCode);
            // Dates with a year of 1901 or earlier count as unset and leave the label untouched;
            // this covers DateTime.MinValue, whose year is 1. Later dates are formatted by
            // utils.formatDateToString.
            if (entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date.Year > 1901) lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date.Text = utils.formatDateToString(entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Date);
            if (entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService.ToString() != string.Empty)
     {
         var lookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService.ToString(), "", "pal_", false);
         foreach (oSurfaceLookup lookup in lookups)
         {
             lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_PlaceofService.Text = lookup.display;
             break;
         }
     }

            //Tendon Quality / Tendon Quality
      foreach (string val in entity.ArthroscopicProceduresDone_RTCProceduresDone_TendonQuality.Split(','))
     {
        // Tendon and muscle quality are stored as id lists, so multiple selections show as joined
        // codes.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopicProceduresDone_RTCProceduresDone_TendonQuality.Text += (lblvArthroscopicProceduresDone_RTCProceduresDone_TendonQuality.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }
            if (entity.SurgicalNotesHeaderGroup_FirstNames != string.Empty) lblvSurgicalNotesHeaderGroup_FirstNamesValue.Text = HttpUtility.HtmlEncode(entity.SurgicalNotesHeaderGroup_FirstNames.ToString());
            // Registration number, surname and the other text fields below are encoded only when
            // non-empty.
            if (entity.ModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber != string.Empty) lblvModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber.Text = HttpUtility.HtmlEncode(entity.ModifierandICD10Confirmation_ModifierConfirmation_RegistrationNumber);
            if (entity.ModifierandICD10Confirmation_ModifierConfirmation_Surname != string.Empty) lblvModifierandICD10Confirmation_ModifierConfirmation_Surname.Text = HttpUtility.HtmlEncode(entity.ModifierandICD10Confirmation_ModifierConfirmation_Surname);
            if (entity.SurgicalNotesHeaderGroup_MobileNumber != string.Empty) lblvSurgicalNotesHeaderGroup_MobileNumberValue.Text = HttpUtility.HtmlEncode(entity.SurgicalNotesHeaderGroup_MobileNumber.ToString());

            //Muscle Quality / Muscle Quality
      foreach (string val in entity.ArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality.Split(','))
     {
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality.Text += (lblvArthroscopicProceduresDone_RTCProceduresDone_MuscleQuality.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }

            //Biceps / Topographical
      foreach (string val in entity.ArthroscopyIATab_Biceps_Topographical.Split(','))
     {
        // Topographical selections use the same comma-separated id format.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopyIATab_Biceps_Topographical.Text += (lblvArthroscopyIATab_Biceps_Topographical.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }
            // Side is a single lookup id, displayed by its display text.
            if (entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side.ToString() != string.Empty)
     {
         var lookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side.ToString(), "", "pal_", false);
         foreach (oSurfaceLookup lookup in lookups)
         {
             lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Side.Text = lookup.display;
             break;
         }
     }

            //Local Anaesthetic / 0018 | LocalAnaesthetic5'%' / SpecialistAnaesthetist5'%' / Local * %Anaesthetic 50
      foreach (string val in entity.ModifierandICD10Confirmation_ModifierConfirmation_0018BMI50.Split(','))
     {
        // Another modifier list resolved to customCodes.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvModifierandICD10Confirmation_ModifierConfirmation_0018BMI50.Text += (lblvModifierandICD10Confirmation_ModifierConfirmation_0018BMI50.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }
            if (entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure != string.Empty) lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure.Text = HttpUtility.HtmlEncode(entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Procedure);

            //Other RTC Procedures / Other RTC Procedures
      foreach (string val in entity.ArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures.Split(','))
     {
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures.Text += (lblvArthroscopicProceduresDone_RTCProceduresDone_OtherRTCProcedures.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }
            // Position is resolved like Side, taking only the first matching lookup.
            if (entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position.ToString() != string.Empty)
     {
         var lookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position.ToString(), "", "pal_", false);
         foreach (oSurfaceLookup lookup in lookups)
         {
             lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Position.Text = lookup.display;
             break;
         }
     }
            // Height and weight are shown as entered, encoded, with no numeric parsing.
            if (entity.ModifierandICD10Confirmation_ModifierConfirmation_Heightcm != string.Empty) lblvModifierandICD10Confirmation_ModifierConfirmation_Heightcm.Text = HttpUtility.HtmlEncode(entity.ModifierandICD10Confirmation_ModifierConfirmation_Heightcm);
            // Single lookup id shown by display text.
            if (entity.ArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions.ToString() != string.Empty)
     {
         var lookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", entity.ArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions.ToString(), "", "pal_", false);
         foreach (oSurfaceLookup lookup in lookups)
         {
             lblvArthroscopySATab_RotatorCuff_RotatorCuffCompletelyTornOptions.Text = lookup.display;
             break;
         }
     }
            if (entity.ModifierandICD10Confirmation_ModifierConfirmation_Weightkg != string.Empty) lblvModifierandICD10Confirmation_ModifierConfirmation_Weightkg.Text = HttpUtility.HtmlEncode(entity.ModifierandICD10Confirmation_ModifierConfirmation_Weightkg);
            if (entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist.ToString() != string.Empty)
     {
         // The value holds a lookup id and optional free text separated by "~R~". For "34~R~locum"
         // the label becomes the display text for lookup 34 followed by ": locum", with the text
         // encoded; "34" alone gives just the display text.
         string[] anaes = entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist.Split(new[] { "~R~" }, StringSplitOptions.None);
         // anaes[0] always exists because Split returns at least one element.
         var lookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", anaes[0], "", "pal_", false);
         foreach (oSurfaceLookup lookup in lookups)
         {
             // The suffix is added only when a second part exists and is non-empty, so "34~R~"
             // shows no trailing colon.
             lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_Anaesthetist.Text = lookup.display + (anaes.Length > 1 && anaes[1] != "" ? ": " + HttpUtility.HtmlEncode(anaes[1]) : "");
             break;
         }
     }

            //Emergency Procedure / 0011 | Emergency Procedure20 / SpecialistAnaesthetist5'%' / Emergenc * %Procedure 20
      foreach (string val in entity.ModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure.Split(','))
     {
        // Emergency-procedure modifiers are another comma-separated id list.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure.Text += (lblvModifierandICD10Confirmation_ModifierConfirmation_0011EmergencyProcedure.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }
            // Minutes are kept as text and only encoded, never parsed.
            if (entity.ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes != string.Empty) lblvModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes.Text = HttpUtility.HtmlEncode(entity.ModifierandICD10Confirmation_ModifierConfirmation_TimeInMinutes);

            //Medication Administered / Medication Administered
      foreach (string val in entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered.Split(new[] { "~|~" }, StringSplitOptions.None))
     {
        // Entries are separated by "~|~" and each is "id~R~note". "5~R~2mg~|~9" yields the
        // customCode for 5 with ": 2mg", then ", " and the customCode for 9. An entry with no
        // "~R~" is used whole as the id.
        string[] med = val.Split(new[] { "~R~" }, StringSplitOptions.None);
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", med[0], "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            // Only entries whose id finds a lookup contribute, so a note attached to an id with no
            // match is not shown.
            lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered.Text += (lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_MedicationAdministered.Text == "" ? "" : ", ") + lookup.customCode + (med.Length > 1 && med[1] != "" ? ": " + HttpUtility.HtmlEncode(med[1]) : "");
        }
     }

            //, Second Type Subsequent Surgery Fee / 0014 | Revision20'% | SpecialistAnaesthetist5'%' / Revision20'%' / Revison * %Secondary Surgery 20
      foreach (string val in entity.ModifierandICD10Confirmation_ModifierConfirmation_0014Revision.Split(','))
     {
        // Revision modifiers are another comma-separated id list.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvModifierandICD10Confirmation_ModifierConfirmation_0014Revision.Text += (lblvModifierandICD10Confirmation_ModifierConfirmation_0014Revision.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }
            if (entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber != string.Empty) lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber.Text = HttpUtility.HtmlEncode(entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_AuthorizationNumber);
            // The referring doctor's label text and the fields after it are encoded text with no
            // lookup.
            if (entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabel != string.Empty) lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabelValue.Text = HttpUtility.HtmlEncode(entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctorLabel.ToString());
            if (entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor != string.Empty) lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor.Text = HttpUtility.HtmlEncode(entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDoctor);
            if (entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber != string.Empty) lblvGeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber.Text = HttpUtility.HtmlEncode(entity.GeneralSurgicalNotes_GeneralSurgicalNotesGroup_ReferringDrPracticeNumber);

            //Specialist's Assistant Fee 30% / 0008 | SpecialistAssistant30 / SpecialistAssistant30'%' / Specialist * %Assistant Fee 30'%'
      foreach (string val in entity.ModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant.Split(','))
     {
        // Specialist-assistant modifiers are another comma-separated id list.
        var valueLookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", val, "", "pal_", false);
        foreach (oSurfaceLookup lookup in valueLookups)
        {
            lblvModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant.Text += (lblvModifierandICD10Confirmation_ModifierConfirmation_0008SpecialistAssistant.Text == "" ? "" : ", ") + lookup.customCode;        
        }
     }
            // Single lookup naming the specialist assistant.
            if (entity.ModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant.ToString() != string.Empty)
     {
         var lookups = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceLookup), "recId", entity.ModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant.ToString(), "", "pal_", false);
         foreach (oSurfaceLookup lookup in lookups)
         {
             lblvModifierandICD10Confirmation_ModifierConfirmation_SpecialistAssistant.Text = lookup.display;
             break;
         }
     }
            if (entity.ModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber != string.Empty) lblvModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber.Text = HttpUtility.HtmlEncode(entity.ModifierandICD10Confirmation_ModifierConfirmation_SpecialistRegNumber);
            if (entity.ModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname != string.Empty) lblvModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname.Text = HttpUtility.HtmlEncode(entity.ModifierandICD10Confirmation_ModifierConfirmation_SpecialistSurname);

            // popup templates
            var spos = from DataRow relFlds in relFields where relFlds.Field<int>("surfaceFieldTypeId").Equals(13) select relFlds;
            // Type 13 rows carry, in relationalFields, the recId of a template oSurfaceField. Only
            // template children of type 28 change control state, with both the owning row and the
            // template passed.
            foreach (DataRow row in spos.ToList())
            {
                string posVal = row["relationalFields"].ToString();


                // The id is passed as a string. A row whose relationalFields matches no field
                // yields no children and does nothing.
                var childFields = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "recId", posVal, "", "pal_", false);
                foreach (oSurfaceField childField in childFields)
                {
                    if (childField.surfaceFieldTypeId == 28) // control field template
                    {
                        // SetSurfaceControlState receives the popup row plus the template here,
                        // while the loop below passes null for directly placed control fields.
                        SetSurfaceControlState(_surfaceItem, row, childField);
                    }
                }
            }

            // usable ctrl fields
            var ctrlFields = from DataRow ctrlFlds in relFields where ctrlFlds.Field<int>("surfaceFieldTypeId").Equals(28) select ctrlFlds;
            // Type 28 rows outside popups are handled in a second pass after all popup templates.
            foreach (DataRow row in ctrlFields.ToList())
            {
                // Called with a null third argument, since there is no template for a directly
                // placed control field.
                SetSurfaceControlState(_surfaceItem, row, null);
            }

            // populate grids
            var grids = from DataRow grd in relFields where grd.Field<int>("surfaceFieldTypeId").Equals(11) select grd;
            // Type 11 rows are child grids. relationalSurface names the child oSurface, and
            // relationalValues, when it parses, narrows the load to one child item id; otherwise 0
            // is passed. Grids lacking a "divv" + prefix + name container are skipped entirely.
            foreach (DataRow row in grids.ToList())
            {
                // Flags default to false and stay false when the column holds anything other than
                // "true" or "false" in any case, so missing flags mean an editable, uncontrolled
                // grid.
                bool isGridCtrl = false;
                bool isReadOnly = false;

                bool.TryParse(row["isControlled"].ToString(), out isGridCtrl);
                bool.TryParse(row["isReadOnly"].ToString(), out isReadOnly);

                int surfaceId = int.Parse(row["surfaceId"].ToString());
                string surfFldName = row["surfaceFieldName"].ToString();
                string relSurfType = row["relationalSurface"].ToString();
                string relValues = row["relationalValues"].ToString();
                bool isDefaultCur = false;
                // defaultToCurrent enables the fallback further down that reloads child data when
                // the filtered load is empty.
                bool.TryParse(row["defaultToCurrent"].ToString(), out isDefaultCur);

                bool isCompareGrid = false;
                // isComparable grids show a compare panel instead of the repeater when that panel
                // exists.
                bool.TryParse(row["isComparable"].ToString(), out isCompareGrid);

                // An explicit cast, so a container of another control type throws
                // InvalidCastException into the catch.
                HtmlGenericControl button = (HtmlGenericControl)pnlSurfaceView.FindControl("divv" + surfId + surfFldName);
                Panel tbCtrl = null;
                // Each panel is looked up by a "_v0_" name built from the field name. A missing
                // panel leaves its variable null and the matching step below is skipped.
                if (pnlSurfaceView.FindControl("pnlSurfaceGrid_v0_" + surfFldName) != null)
                    tbCtrl = (Panel)pnlSurfaceView.FindControl("pnlSurfaceGrid_v0_" + surfFldName);

                Panel tbCompare = null;
                if (pnlSurfaceView.FindControl("pnlSurfaceCompare_v0_" + surfFldName) != null)
                    tbCompare = (Panel)pnlSurfaceView.FindControl("pnlSurfaceCompare_v0_" + surfFldName);

                Panel pnlSurf = null;
                if (pnlSurfaceView.FindControl("pnlSurfaceForm_v0_" + surfFldName) != null)
                    pnlSurf = (Panel)pnlSurfaceView.FindControl("pnlSurfaceView_v0_" + surfFldName);

                if (button != null)
                {
                    DataTable childData = new DataTable();
                    int relSurfId = 0;
                    oSurface surf = new oSurface();
                    bool isPublished = false;

                    // Child surfaces are found by name, and only the first match is taken,
                    // supplying its recId, the oSurface itself and its published flag.
                    foreach (oSurface relSurf in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurface), "name", relSurfType, "", "pal_", false))
                    {
                        relSurfId = relSurf.recId;
                        surf = relSurf;
                        isPublished = relSurf.isPublished;
                        break;
                    }

                    // A name matching no surface leaves relSurfId at 0, and nothing is bound for
                    // this grid.
                    if (relSurfId > 0)
                    {
                        int relSurfItemId = 0;
                        int.TryParse(relValues, out relSurfItemId);

                        if (isGridCtrl)
                        {
                            // Controlled grids always use the summarized query, bypassing both the
                            // published switch and the defaultToCurrent fallback.
                            childData = xData.GetChildSurfaceQueryDataSummarized(relSurfId, SurfaceAppItemId, relSurfItemId);
                        }
                        else
                        {
                            // Published child surfaces are read with the current user's recId;
                            // without a session user this is the default oUser's recId.
                            if (isPublished)
                                childData = xData.GetChildPublishedSurfaceData(relSurfId, SurfaceAppItemId, user.recId, relSurfItemId);
                            else
                                childData = xData.GetChildSurfaceQueryData(relSurfId, SurfaceAppItemId, relSurfItemId);

                            // Precedence groups this as (no rows & defaultToCurrent) ||
                            // ((SurfaceAppItemId is 0 & defaultToCurrent) && rows exist). The
                            // single & evaluates both operands without short-circuit. Inside,
                            // childData is replaced only when it had no rows.
                            if (childData.Rows.Count == 0 & isDefaultCur || (SurfaceAppItemId == 0 & isDefaultCur && childData.Rows.Count > 0))
                            {
                                DataTable childFields = new DataTable();
                                int curstaff = 0;
                                if (utils.verifySession("user"))
                                    curstaff = ((oUser)Session["user"]).recId;

                                var chillFieldsChg = xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceField), "surfaceId", relSurfId.ToString(), "", "pal_", false);
                                // With no rows, the load is repeated with both ids set to 0,
                                // through the same published or query path chosen above.
                                if (childData.Rows.Count == 0)
                                {
                                    if (isPublished)
                                        childData = xData.GetChildPublishedSurfaceData(relSurfId, 0, user.recId, 0);
                                    else
                                        childData = xData.GetChildSurfaceQueryData(relSurfId, 0, 0);
                                }
                            }
                        }

                        // Binding, compare mode and inline edit all sit inside this check, so a
                        // grid without its panel is loaded but never shown.
                        if (tbCtrl != null)
                        {
                            Repeater rep = null;
                            foreach (Control ctrl in tbCtrl.Controls)
                            {
                                // The exact type is compared, so only direct children of tbCtrl
                                // whose type is Repeater itself match. A Repeater nested deeper or
                                // a subclass is not bound, and if several match, each is bound and
                                // rep ends as the last.
                                if (ctrl.GetType() == typeof(Repeater))
                                {
                                    rep = (Repeater)ctrl;

                                    // SetAggregates runs on childData before DataBind, so whatever
                                    // it changes in the table is what the repeater renders.
                                    SetAggregates(childData, relSurfId);
                                    rep.DataSource = childData;
                                    rep.DataBind();

                                    // The "childButtons" session entry is cleared after each bind,
                                    // so the next grid in this loop starts without it.
                                    utils.disposeSession("childButtons");
                                }
                            }

                            // Compare grids swap panels: the compare panel is shown and the
                            // repeater panel hidden, after BindCompareDropdowns fills it from the
                            // child surface and field name. Inline editing is not considered in
                            // this branch.
                            if (isCompareGrid && tbCompare != null)
                            {
                                BindCompareDropdowns(surf, surfFldName);
                                tbCompare.Visible = true;
                                tbCtrl.Visible = false;
                            }
                            else if (rep != null && rep.Items.Count > 0 && childData.Rows.Count > 0 && childData.Columns["itemId"] != null)
                            {
                                // Read-only and controlled grids never open a row for editing.
                                if (!isReadOnly && !isGridCtrl)
                                {
                                    // Grid options are fetched for the child surface. The break
                                    // after the first option means only that one is examined,
                                    // whether or not it allows editing.
                                    foreach (oSurfaceGridOptions opt in xData.GetTypedByCriteriaSpecific("recId", typeof(oSurfaceGridOptions), "surfaceId", surf.recId.ToString(), "", "pal_", false))
                                    {
                                        // Edit type 3 opens the first repeater item in edit mode
                                        // using the itemId of the first data row; other edit types
                                        // leave the grid in view mode.
                                        if (opt.allowEdit && opt.surfaceGridEditTypeId == 3)
                                        {
                                            // int.Parse throws on a non-numeric itemId, which
                                            // lands in the outer catch.
                                            int _itemId = int.Parse(childData.Rows[0]["itemId"].ToString());
                                            RepeaterItem item = rep.Items[0];
                                            EditChild(_itemId, item, false);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Attachments and notes are bound after the grids, both keyed by the surface item's
            // recId and both given false.
            BindSurfaceAttachments(_surfaceItem.recId, false);
            BindSurfaceNotes(_surfaceItem.recId, false);

            // Collects a comma-separated list of "tog" + field name ids, such as
            // "togHeader,togNotes", for checkbox groups to expand.
            string cbExpColIds = "";
            var cbs = from DataRow groups in relFields where groups.Field<int>("surfaceFieldTypeId").Equals(2) select groups;
            // Only type 2 rows qualify, and only when they are marked isControlled and their recId
            // appears in publIds.
            foreach (DataRow row in cbs.ToList())
            {
                bool isCtrlFld = false;
                bool.TryParse(row["isControlled"].ToString(), out isCtrlFld);
                int fieldId = int.Parse(row["recId"].ToString());
                string surfFldName = row["surfaceFieldName"].ToString();

                // The id is wrapped in pipes, so "|12|" matches within "|5|12|" but not inside
                // "|112|".
                if (isCtrlFld && publIds.Contains("|" + fieldId.ToString() + "|"))
                {
                    if (cbExpColIds == string.Empty)
                        cbExpColIds = "tog" + surfFldName;
                    else
                        cbExpColIds = cbExpColIds + ",tog" + surfFldName;
                }
            }

            // Stored in ViewState so later requests can read the same list; it is overwritten on
            // every call, even with an empty string.
            ViewState["ExpandSurfaceGroupAccordianIds"] = cbExpColIds;
            // On postbacks the list is handed to the client-side ExpandSurfaceGroupAccordian
            // through a startup script; on a first load only ViewState is set here.
            if (Page.IsPostBack)
            {
                // RegisterStartupScript keys by type and "expandGroupsPopulate", so a second
                // registration with the same key in one request is ignored.
                ScriptManager.RegisterStartupScript(Page, Page.GetType(), "expandGroupsPopulate", "ExpandSurfaceGroupAccordian('" + cbExpColIds + "');", true);
            }

            // SetCustomVisible runs after all labels and grids are filled, so it sees their final
            // state.
            SetCustomVisible();
            // upSurface.Update sends the populated view back in a partial postback and must come
            // after every change above.
            upSurface.Update();

        }
        catch (Exception ex)
        {
            // The method name comes from reflection, and the session user is passed as is, which
            // may be null.
            exception.HandleException("surface:", System.Reflection.MethodBase.GetCurrentMethod().Name, ex, Session["user"]);
            // Passing false to Redirect ends the request without the thread abort that ending the
            // response would raise.
            Response.Redirect("/error", false);
        }


    }

}
