/*
 * Builds one exported contact record by taking a template file from the installation folder and
 * replacing the marked regions of that template with the contact's values. The template text is
 * held in one string that each block edits in turn. Each block finds a start marker and an end
 * marker, cuts out everything from the start marker through the end marker, and inserts a rebuilt
 * region that holds the contact value. Each block sits in its own try with an empty catch, so a
 * missing value or marker only leaves that one region as it was in the template. The finished text
 * creates the output file or is appended to it, and the shared processedCount counter goes up by
 * one for each contact written.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using Aspose.Email.Mapi;
using Microsoft.Win32;

namespace WelneLix
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Gets its result in three stages: it reads the template, applies each field in a fixed
        /// order to the same in-memory string, and then writes once to outputPath. Several contacts
        /// can go into one file, because a later call appends its record after the earlier ones.
        /// </summary>
        private void ExportContactToFile(MapiContact contact, string outputPath)
        {
            // Any exception in this outer try, such as an unreadable template, ends the method with
            // its message shown, and then no file is written and processedCount stays the same.
            try
            {
                // The template path is strInstallationPath with two resource strings joined on by
                // plain concatenation, so no path separator is added beyond what those strings
                // hold.
                string path = strInstallationPath + Resources.StringResources.GetString(5528) + Resources.StringResources.GetString(33686);
                byte[] bytes = File.ReadAllBytes(path);
                // The whole template is decoded as UTF-8 into one string, and every later step
                // edits this string by index.
                string recordText = Encoding.UTF8.GetString(bytes);
                try
                {
                    // startMarker and endMarker hold the current start and end markers, and the body
                    // blocks reuse them in turn.
                    string startMarker = string.Empty;
                    string endMarker = string.Empty;
                    // The HTML body is used only when the contact says its body is HTML. The
                    // plain-text block below then runs as well, and it edits its own marked
                    // region.
                    try
                    {
                        if (contact.BodyType == BodyContentType.Html)
                        {
                            string bodyHtml = contact.BodyHtml;
                            // A null BodyHtml throws here, and the catch below skips the HTML-body
                            // region only.
                            if (bodyHtml.Length > 0)
                            {
                                // Every field value goes through this same resource-string
                                // replacement before it is inserted into the template.
                                bodyHtml = bodyHtml.Replace(Resources.StringResources.GetString(33713), Resources.StringResources.GetString(33716));
                                startMarker = Resources.StringResources.GetString(33727);
                                endMarker = Resources.StringResources.GetString(33768);
                                // IndexOf from 0 finds only the first occurrence of the start
                                // marker, so only one region is filled per field. If the marker is
                                // absent, this returns -1 and the next IndexOf throws, so the
                                // template is left unchanged.
                                int startIndex = recordText.IndexOf(startMarker, 0);
                                // The end marker is searched from the start marker onward, so an
                                // end marker that appears earlier in the text is ignored.
                                int endIndex = recordText.IndexOf(endMarker, startIndex);
                                // Adding the end marker's length makes the cut include the end
                                // marker itself. For example, start 10, end marker at 40 and a
                                // 6-character marker give an end of 46, so Remove cuts 36
                                // characters starting at index 10.
                                endIndex += endMarker.Length;
                                recordText = recordText.Remove(startIndex, endIndex - startIndex);
                                string region = string.Empty;
                                // These two extra replacements are applied only to body text, HTML
                                // or plain, and never to the shorter fields below.
                                bodyHtml = bodyHtml.Replace(Resources.StringResources.GetString(33481), Resources.StringResources.GetString(33813));
                                bodyHtml = bodyHtml.Replace(Resources.StringResources.GetString(33484), Resources.StringResources.GetString(33822));
                                // The rebuilt region puts the start and end markers back around the
                                // value, separated by resource 33831, so the markers stay in the
                                // output.
                                region = startMarker + Resources.StringResources.GetString(33831) + bodyHtml + endMarker;
                                recordText = recordText.Insert(startIndex, region);
                            }
                        }
                    }
                    catch
                    {
                    }
                    string body;
                    // The plain body has its own inner try, so a failure here does not affect the
                    // fields that follow.
                    try
                    {
                        // A null Body makes the Length check throw, and the inner catch skips the
                        // plain-body region.
                        body = contact.Body;
                        if (body.Length > 0)
                        {
                            body = body.Replace(Resources.StringResources.GetString(33713), Resources.StringResources.GetString(33716));
                            startMarker = Resources.StringResources.GetString(33876);
                            endMarker = Resources.StringResources.GetString(33927);
                            int startIndex = recordText.IndexOf(startMarker, 0);
                            int endIndex = recordText.IndexOf(endMarker, startIndex);
                            endIndex += endMarker.Length;
                            recordText = recordText.Remove(startIndex, endIndex - startIndex);
                            string region = string.Empty;
                            body = body.Replace(Resources.StringResources.GetString(33481), Resources.StringResources.GetString(33813));
                            body = body.Replace(Resources.StringResources.GetString(33484), Resources.StringResources.GetString(33822));
                            region = startMarker + Resources.StringResources.GetString(33831) + body + endMarker;
                            recordText = recordText.Insert(startIndex, region);
                        }
                    }
                    catch
                    {
                    }
                }
                catch
                {
                }
                // The field blocks from here to the end all follow the same cut-and-insert pattern
                // with their own marker pair. Each one is independent, and an exception in any of
                // them leaves only that region untouched.
                try
                {
                    // If the work address or its city is null, the access or the Length check
                    // throws and this block is skipped.
                    string workCity = contact.PhysicalAddresses.WorkAddress.City;
                    // Empty values are skipped as well, so the template's default content for that
                    // region stays in place.
                    if (workCity.Length > 0)
                    {
                        workCity = workCity.Replace(Resources.StringResources.GetString(33713), Resources.StringResources.GetString(33716));
                        string startMarker = Resources.StringResources.GetString(33982);
                        string endMarker = Resources.StringResources.GetString(34037);
                        int startIndex = recordText.IndexOf(startMarker, 0);
                        int endIndex = recordText.IndexOf(endMarker, startIndex);
                        endIndex += endMarker.Length;
                        recordText = recordText.Remove(startIndex, endIndex - startIndex);
                        string region = string.Empty;
                        region = startMarker + Resources.StringResources.GetString(33831) + workCity + endMarker;
                        recordText = recordText.Insert(startIndex, region);
                    }
                }
                catch
                {
                }
                // Fills the company region with the company name.
                try
                {
                    string companyName = contact.ProfessionalInfo.CompanyName;
                    if (companyName.Length > 0)
                    {
                        companyName = companyName.Replace(Resources.StringResources.GetString(33713), Resources.StringResources.GetString(33716));
                        string startMarker = Resources.StringResources.GetString(34096);
                        string endMarker = Resources.StringResources.GetString(34157);
                        int startIndex = recordText.IndexOf(startMarker, 0);
                        int endIndex = recordText.IndexOf(endMarker, startIndex);
                        endIndex += endMarker.Length;
                        recordText = recordText.Remove(startIndex, endIndex - startIndex);
                        string region = string.Empty;
                        region = startMarker + Resources.StringResources.GetString(33831) + companyName + endMarker;
                        recordText = recordText.Insert(startIndex, region);
                    }
                }
                catch
                {
                }
                // Fills the work-country region.
                try
                {
                    string workCountry = contact.PhysicalAddresses.WorkAddress.Country;
                    if (workCountry.Length > 0)
                    {
                        workCountry = workCountry.Replace(Resources.StringResources.GetString(33713), Resources.StringResources.GetString(33716));
                        string startMarker = Resources.StringResources.GetString(34222);
                        string endMarker = Resources.StringResources.GetString(34283);
                        int startIndex = recordText.IndexOf(startMarker, 0);
                        int endIndex = recordText.IndexOf(endMarker, startIndex);
                        endIndex += endMarker.Length;
                        recordText = recordText.Remove(startIndex, endIndex - startIndex);
                        string region = string.Empty;
                        region = startMarker + Resources.StringResources.GetString(33831) + workCountry + endMarker;
                        recordText = recordText.Insert(startIndex, region);
                    }
                }
                catch
                {
                }
                // Fills the business-fax region with the fax number, and skips it when the
                // business fax entry is null or empty.
                try
                {
                    string businessFax = contact.ElectronicAddresses.BusinessFax.FaxNumber;
                    if (businessFax.Length > 0)
                    {
                        businessFax = businessFax.Replace(Resources.StringResources.GetString(33713), Resources.StringResources.GetString(33716));
                        string startMarker = Resources.StringResources.GetString(34348);
                        string endMarker = Resources.StringResources.GetString(34401);
                        int startIndex = recordText.IndexOf(startMarker, 0);
                        int endIndex = recordText.IndexOf(endMarker, startIndex);
                        endIndex += endMarker.Length;
                        recordText = recordText.Remove(startIndex, endIndex - startIndex);
                        string region = string.Empty;
                        region = startMarker + Resources.StringResources.GetString(33831) + businessFax + endMarker;
                        recordText = recordText.Insert(startIndex, region);
                    }
                }
                catch
                {
                }
                // Fills the department region.
                try
                {
                    string departmentName = contact.ProfessionalInfo.DepartmentName;
                    if (departmentName.Length > 0)
                    {
                        departmentName = departmentName.Replace(Resources.StringResources.GetString(33713), Resources.StringResources.GetString(33716));
                        string startMarker = Resources.StringResources.GetString(34458);
                        string endMarker = Resources.StringResources.GetString(34517);
                        int startIndex = recordText.IndexOf(startMarker, 0);
                        int endIndex = recordText.IndexOf(endMarker, startIndex);
                        endIndex += endMarker.Length;
                        recordText = recordText.Remove(startIndex, endIndex - startIndex);
                        string region = string.Empty;
                        region = startMarker + Resources.StringResources.GetString(33831) + departmentName + endMarker;
                        recordText = recordText.Insert(startIndex, region);
                    }
                }
                catch
                {
                }
                // Fills the business-telephone region.
                try
                {
                    string businessTelephoneNumber = contact.Telephones.BusinessTelephoneNumber;
                    if (businessTelephoneNumber.Length > 0)
                    {
                        businessTelephoneNumber = businessTelephoneNumber.Replace(Resources.StringResources.GetString(33713), Resources.StringResources.GetString(33716));
                        string startMarker = Resources.StringResources.GetString(34580);
                        string endMarker = Resources.StringResources.GetString(34637);
                        int startIndex = recordText.IndexOf(startMarker, 0);
                        int endIndex = recordText.IndexOf(endMarker, startIndex);
                        endIndex += endMarker.Length;
                        recordText = recordText.Remove(startIndex, endIndex - startIndex);
                        string region = string.Empty;
                        region = startMarker + Resources.StringResources.GetString(33831) + businessTelephoneNumber + endMarker;
                        recordText = recordText.Insert(startIndex, region);
                    }
                }
                catch
                {
                }
                // Fills the work state-or-province region.
                try
                {
                    string workStateOrProvince = contact.PhysicalAddresses.WorkAddress.StateOrProvince;
                    if (workStateOrProvince.Length > 0)
                    {
                        workStateOrProvince = workStateOrProvince.Replace(Resources.StringResources.GetString(33713), Resources.StringResources.GetString(33716));
                        string startMarker = Resources.StringResources.GetString(34698);
                        string endMarker = Resources.StringResources.GetString(34757);
                        int startIndex = recordText.IndexOf(startMarker, 0);
                        int endIndex = recordText.IndexOf(endMarker, startIndex);
                        endIndex += endMarker.Length;
                        recordText = recordText.Remove(startIndex, endIndex - startIndex);
                        string region = string.Empty;
                        region = startMarker + Resources.StringResources.GetString(33831) + workStateOrProvince + endMarker;
                        recordText = recordText.Insert(startIndex, region);
                    }
                }
                catch
                {
                }
                // Fills the work-street region.
                try
                {
                    string workStreet = contact.PhysicalAddresses.WorkAddress.Street;
                    if (workStreet.Length > 0)
                    {
                        workStreet = workStreet.Replace(Resources.StringResources.GetString(33713), Resources.StringResources.GetString(33716));
                        string startMarker = Resources.StringResources.GetString(34820);
                        string endMarker = Resources.StringResources.GetString(34893);
                        int startIndex = recordText.IndexOf(startMarker, 0);
                        int endIndex = recordText.IndexOf(endMarker, startIndex);
                        endIndex += endMarker.Length;
                        recordText = recordText.Remove(startIndex, endIndex - startIndex);
                        string region = string.Empty;
                        region = startMarker + Resources.StringResources.GetString(33831) + workStreet + endMarker;
                        recordText = recordText.Insert(startIndex, region);
                    }
                }
                catch
                {
                }
                // Fills the title region with the job title.
                try
                {
                    string jobTitle = contact.ProfessionalInfo.Title;
                    if (jobTitle.Length > 0)
                    {
                        jobTitle = jobTitle.Replace(Resources.StringResources.GetString(33713), Resources.StringResources.GetString(33716));
                        string startMarker = Resources.StringResources.GetString(34970);
                        string endMarker = Resources.StringResources.GetString(35027);
                        int startIndex = recordText.IndexOf(startMarker, 0);
                        int endIndex = recordText.IndexOf(endMarker, startIndex);
                        endIndex += endMarker.Length;
                        recordText = recordText.Remove(startIndex, endIndex - startIndex);
                        string region = string.Empty;
                        region = startMarker + Resources.StringResources.GetString(33831) + jobTitle + endMarker;
                        recordText = recordText.Insert(startIndex, region);
                    }
                }
                catch
                {
                }
                // The e-mail block uses the same cut as the other blocks but rebuilds the region
                // in a different way. It does not put back the start marker, and it starts
                // with resource 35230 instead.
                try
                {
                    string emailAddress = contact.ElectronicAddresses.Email1.EmailAddress;
                    if (emailAddress.Length > 0)
                    {
                        emailAddress = emailAddress.Replace(Resources.StringResources.GetString(33713), Resources.StringResources.GetString(33716));
                        string startMarker = Resources.StringResources.GetString(35088);
                        string endMarker = Resources.StringResources.GetString(35157);
                        int startIndex = recordText.IndexOf(startMarker, 0);
                        int endIndex = recordText.IndexOf(endMarker, startIndex);
                        endIndex += endMarker.Length;
                        recordText = recordText.Remove(startIndex, endIndex - startIndex);
                        string[] array = new string[1];
                        array[0] = Resources.StringResources.GetString(35230);
                        string region = string.Concat(array);
                        // The address is placed between two copies of resource 33478, with fixed
                        // resource text before and after it. Resource 33831 is not used in this
                        // block.
                        region = region + Resources.StringResources.GetString(35343);
                        region = region + Resources.StringResources.GetString(35428) + Resources.StringResources.GetString(33478) + emailAddress + Resources.StringResources.GetString(33478) + Resources.StringResources.GetString(26843);
                        region = region + Resources.StringResources.GetString(35489);
                        region = region + Resources.StringResources.GetString(35625);
                        // Resource 35157 is the same string as endMarker, so the end
                        // marker is restored even though the start marker is not.
                        region = region + Resources.StringResources.GetString(35157);
                        recordText = recordText.Insert(startIndex, region);
                    }
                }
                catch
                {
                }
                // Fills the given-name region.
                try
                {
                    string givenName = contact.NameInfo.GivenName;
                    if (givenName.Length > 0)
                    {
                        givenName = givenName.Replace(Resources.StringResources.GetString(33713), Resources.StringResources.GetString(33716));
                        string startMarker = Resources.StringResources.GetString(35670);
                        string endMarker = Resources.StringResources.GetString(35719);
                        int startIndex = recordText.IndexOf(startMarker, 0);
                        int endIndex = recordText.IndexOf(endMarker, startIndex);
                        endIndex += endMarker.Length;
                        recordText = recordText.Remove(startIndex, endIndex - startIndex);
                        string region = string.Empty;
                        region = startMarker + Resources.StringResources.GetString(33831) + givenName + endMarker;
                        recordText = recordText.Insert(startIndex, region);
                    }
                }
                catch
                {
                }
                // Fills the home-fax region with the home fax number.
                try
                {
                    string homeFax = contact.ElectronicAddresses.HomeFax.FaxNumber;
                    if (homeFax.Length > 0)
                    {
                        homeFax = homeFax.Replace(Resources.StringResources.GetString(33713), Resources.StringResources.GetString(33716));
                        string startMarker = Resources.StringResources.GetString(35772);
                        string endMarker = Resources.StringResources.GetString(35817);
                        int startIndex = recordText.IndexOf(startMarker, 0);
                        int endIndex = recordText.IndexOf(endMarker, startIndex);
                        endIndex += endMarker.Length;
                        recordText = recordText.Remove(startIndex, endIndex - startIndex);
                        string region = string.Empty;
                        region = startMarker + Resources.StringResources.GetString(33831) + homeFax + endMarker;
                        recordText = recordText.Insert(startIndex, region);
                    }
                }
                catch
                {
                }
                // Fills the home-telephone region.
                try
                {
                    string homeTelephoneNumber = contact.Telephones.HomeTelephoneNumber;
                    if (homeTelephoneNumber.Length > 0)
                    {
                        homeTelephoneNumber = homeTelephoneNumber.Replace(Resources.StringResources.GetString(33713), Resources.StringResources.GetString(33716));
                        string startMarker = Resources.StringResources.GetString(35866);
                        string endMarker = Resources.StringResources.GetString(35915);
                        int startIndex = recordText.IndexOf(startMarker, 0);
                        int endIndex = recordText.IndexOf(endMarker, startIndex);
                        endIndex += endMarker.Length;
                        recordText = recordText.Remove(startIndex, endIndex - startIndex);
                        string region = string.Empty;
                        region = startMarker + Resources.StringResources.GetString(33831) + homeTelephoneNumber + endMarker;
                        recordText = recordText.Insert(startIndex, region);
                    }
                }
                catch
                {
                }
                // Fills the surname region, the last field applied before writing.
                try
                {
                    string surname = contact.NameInfo.Surname;
                    if (surname.Length > 0)
                    {
                        surname = surname.Replace(Resources.StringResources.GetString(33713), Resources.StringResources.GetString(33716));
                        string startMarker = Resources.StringResources.GetString(35968);
                        string endMarker = Resources.StringResources.GetString(36015);
                        int startIndex = recordText.IndexOf(startMarker, 0);
                        int endIndex = recordText.IndexOf(endMarker, startIndex);
                        endIndex += endMarker.Length;
                        recordText = recordText.Remove(startIndex, endIndex - startIndex);
                        string region = string.Empty;
                        region = startMarker + Resources.StringResources.GetString(33831) + surname + endMarker;
                        recordText = recordText.Insert(startIndex, region);
                    }
                }
                catch
                {
                }
                // The write happens even if every field block failed, in which case the output is
                // the unchanged template.
                try
                {
                    // A new file gets the UTF-8 bytes of the text with no byte order mark. An
                    // existing file gets the text appended, which AppendAllText also writes as
                    // UTF-8 with no byte order mark.
                    if (!File.Exists(outputPath))
                    {
                        File.WriteAllBytes(outputPath, Encoding.UTF8.GetBytes(recordText));
                        // processedCount increases only after the write returns, so a failed write
                        // is not counted.
                        processedCount++;
                    }
                    else
                    {
                        File.AppendAllText(outputPath, recordText);
                        processedCount++;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }

}
