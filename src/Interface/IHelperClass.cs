/*
 * Declares asynchronous helpers for opening links in the system browser and composing mail.
 */
using System.Threading.Tasks;

namespace SharedPages.Interface;
public interface IHelperClass
{
    Task OpenUrlInSystemPreferredBrowser(string link);

    Task OpenAppLinkInSystemPreferredBrowser();

    Task OpenInMailApp(string subject, string body, string[] toEmails);
}
