// Stand-in for the framework's debtors module: the account of a surface item and the billing lines handed to the enquiry page.
using System;
using System.Collections.Generic;

namespace framework_business
{
    public static class xDebtors
    {
        public static oAccount SetAccountItem(int surfaceItemId, int surfaceId, oUser user)
        {
            oAccount account = new oAccount();
            account.surfaceItemId = surfaceItemId;
            return account;
        }

        // One line per modifier: "account item;date;primary ICD;external ICD;secondary ICD;authorisation;referring doctor;referring practice number;place of service;tendon;modifier".
        public static object SetAccountBillingLines(oAccount account, List<string> modifiers, DateTime date, string primaryICD10, string externalICD10, string secondaryICD10,
            string authorisationNumber, string referringDoctor, string referringPracticeNumber, int placeOfService, string tendonIndicator)
        {
            List<string> lines = new List<string>();
            foreach (string modifier in modifiers)
                lines.Add(string.Join(";", account.surfaceItemId, date.ToString("yyyy-MM-dd"), primaryICD10, externalICD10, secondaryICD10, authorisationNumber,
                    referringDoctor, referringPracticeNumber, placeOfService, tendonIndicator, modifier));
            return lines;
        }
    }
}
