/*
 * Builds a Commission model for one terminal from an XML document holding a profile list and a
 * commission list. Profiles are parsed first into a dictionary keyed by id. Each commission
 * element then becomes a row with its fixed value and, when it names a profile id, a reference to
 * that profile object. Most attributes are optional: a missing or unparsable value falls back to a
 * default. A missing commissions section, a missing service id or profile id, or a reference to an
 * unknown profile throws instead.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Core.Finances.Commissions.Model;
using Helpers.Converters;

namespace Core.Finances.Commissions
{
    public static class CommissionParser
    {
        public static Core.Finances.Commissions.Model.Commission Parse(string xmlDocument, int terminalId)
        {
            Core.Finances.Commissions.Model.Commission commission = new Core.Finances.Commissions.Model.Commission()
                                              {
                                                  TerminalId = terminalId,
                                              };

            XmlDocument xDoc = new XmlDocument();
            // With no resolver set, LoadXml does not fetch external entities or DTDs.
            xDoc.XmlResolver = null;
            xDoc.LoadXml(xmlDocument);

            // Both lookups search the whole document, so these sections may sit at any depth, and
            // the first match is used.
            var profilesNode = xDoc.SelectSingleNode(@"//profile-list");
            var commissionsNode = xDoc.SelectSingleNode(@"//commissions");

            // Profiles are parsed even when the commissions section is missing; that case then
            // throws below.
            var profiles = GetProfiles(profilesNode);

            if (commissionsNode != null)
            {
                // The absolute path selects every commission element under any commissions node in
                // the document, not only those under commissionsNode.
                var comList = commissionsNode.SelectNodes(@"//commissions/commission");
                if (comList != null)
                    foreach (XmlNode COM in comList)
                    {
                        string fforID = COM.Attributes["for-service-id"].Value; 
                        // -1 means no profile; it stays so when the profile attribute is absent or
                        // is not an integer.
                        int profileId = -1;
                        decimal fixCom = default(decimal);

                        try
                        {
                            // An empty or unparsable value leaves the fixed commission at 0.
                            fixCom = DecimalParser.Parse(COM.InnerText);
                        }
                        catch
                        {
                        }

                        var commRow = new CommissionRow(fforID, fixCom);

                        try
                        {
                            profileId = Convert.ToInt32(COM.Attributes["profile"].Value);
                        }
                        catch
                        {
                        }

                        if (profileId != -1)
                        {
                            // The int id widens to the long dictionary key, and an id with no
                            // parsed profile throws KeyNotFoundException. Rows naming the same id
                            // share one Profile instance.
                            commRow.Profile = profiles[profileId];
                        }

                        commission.Items.Add(commRow);
                    }
            }
            else
            {
                throw new XmlException("Node of Commission not found!");
            }

            return commission;
        }

        /// <summary>
        /// Returns the profiles keyed by id; an absent profile-list gives an empty dictionary.
        /// </summary>
        private static Dictionary<long, Profile> GetProfiles(XmlNode profilesNode)
        {
            var profilesActiveList = new Dictionary<long, Profile>();

            if (profilesNode != null)
            {
                // Each child of profile-list is read as a profile element and must carry an id
                // attribute.
                foreach (XmlNode profile in profilesNode)
                {
                    decimal? coinCommissionPercent = null;
                    if (profile.Attributes["coinCommissionPercent"] != null)
                    {
                        try
                        {
                            coinCommissionPercent =
                                DecimalParser.Parse(profile.Attributes["coinCommissionPercent"].Value);
                        }
                        catch
                        {
                        }
                    }

                    var prof = new Profile(Convert.ToInt64(profile.Attributes["id"].Value),
                                           coinCommissionPercent);

                    // The id text is spliced into an absolute XPath, so the data rows come from
                    // every profile element in the document with that id, in document order.
                    var profilesList = profile.SelectNodes(@"//profile[@id=" + profile.Attributes["id"].Value + @"]/profile-data");

                    if (profilesList != null)
                        foreach (XmlElement pr in profilesList)
                        {
                            // Each data row falls back to these defaults when an attribute is
                            // missing or malformed: order 0, a window from 00:00 to 23:59, amounts
                            // from 0 to 14990, no minimum or maximum, and zero percent and zero
                            // fixed parts.
                            int prOrder = 0;

                            int fromH = 0;
                            int fromM = 0;
                            int toH = 23;
                            int toM = 59;

                            decimal prFromAmount = default(decimal);
                            decimal prToAmount = 14990;
                            decimal? prVCom = null;
                            decimal? prVComMax = null;

                            decimal prFixCom = default(decimal);
                            decimal prPerCom = default(decimal);

                            try
                            {
                                prOrder = Convert.ToInt32(pr.Attributes["order"].Value);
                            }
                            catch
                            {
                            }

                            try
                            {
                                // Expects the form H:M, so 9:30 gives 9 and 30; text without a
                                // colon fails on the second index and resets the start to 0:00.
                                var splitedFrom = pr.Attributes["from-hour"].Value.Split(':');
                                fromH = Convert.ToInt32(splitedFrom[0]);
                                fromM = Convert.ToInt32(splitedFrom[1]);
                            }
                            catch
                            {
                                fromH = 0;
                                fromM = 0;
                            }

                            try
                            {
                                string[] splitedTo = pr.Attributes["to-hour"].Value.Split(':');
                                toH = Convert.ToInt32(splitedTo[0]);
                                toM = Convert.ToInt32(splitedTo[1]);
                            }
                            catch
                            {
                                toH = 23;
                                toM = 59;
                            }

                            try
                            {
                                prFromAmount = DecimalParser.Parse(pr.Attributes["from-amount"].Value);
                            }
                            catch
                            {
                                prFromAmount = default(decimal);
                            }

                            try
                            {
                                prToAmount = DecimalParser.Parse(pr.Attributes["to-amount"].Value);
                            }
                            catch
                            {
                                prToAmount = 14990;
                            }

                            // com-min and com-max stay null when absent, so the row receives null
                            // rather than 0 when no bound is given.
                            try
                            {
                                prVCom = DecimalParser.Parse(pr.Attributes["com-min"].Value);
                            }
                            catch
                            {
                                prVCom = null;
                            }

                            try
                            {
                                prVComMax = DecimalParser.Parse(pr.Attributes["com-max"].Value);
                            }
                            catch
                            {
                                prVComMax = null;
                            }

                            try
                            {
                                prPerCom = DecimalParser.Parse(pr.Attributes["com-percent"].Value);
                            }
                            catch
                            {
                                prPerCom = default(decimal);
                            }

                            try
                            {
                                prFixCom = DecimalParser.Parse(pr.Attributes["com-fix"].Value);
                            }
                            catch
                            {
                                prFixCom = default(decimal);
                            }

                            ProfileRow profileRows = new ProfileRow(prOrder, fromH, fromM, toH, toM, prFromAmount, prToAmount,
                                                                    prPerCom, prFixCom, prVCom, prVComMax);

                            // Rows keep document order; the order attribute is stored on the row
                            // but is not used for sorting here.
                            prof.ProfileRows.Add(profileRows);
                        }

                    // A second profile with the same id makes Add throw ArgumentException.
                    profilesActiveList.Add(prof.Id, prof);
                }
            }

            return profilesActiveList;
        }
    }
}
