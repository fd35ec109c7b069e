// Stand-in for the maker's common library (Fenlalio.CommonLibrary), which no registry serves:
// only the members that the Translator tools call.
namespace Fenlalio.CommonLibrary.BusinessTransactions
{
    using System;

    public class ApplicationInfo
    {
        public string ClientApplicationName { get; set; }

        public DateTime ClientApplicationDateTime { get; set; }
    }

    public class SessionInfo
    {
        public string ResponsibleUser { get; set; }

        public string LoggedCompanyCode { get; set; }

        public string CultureCode { get; set; }
    }

    public class ProcessInfo
    {
    }

    /// <summary>
    /// The unit of work of one procedure: a new one becomes the current context until it is
    /// disposed.
    /// </summary>
    public class BusinessTransaction : IDisposable
    {
        public BusinessTransaction(string transactionCode, ApplicationInfo applicationInfo, SessionInfo sessionInfo, ProcessInfo processInfo, bool isReadOnly)
        {
            CurrentContext = this;
        }

        public static BusinessTransaction CurrentContext { get; private set; }

        public void Dispose()
        {
            if (CurrentContext == this)
            {
                CurrentContext = null;
            }
        }
    }
}
