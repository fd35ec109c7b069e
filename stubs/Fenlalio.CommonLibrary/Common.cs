// Stand-in for the maker's common library (Fenlalio.CommonLibrary), which no registry serves:
// only the members that the Translator tools call.
namespace Fenlalio.CommonLibrary.Common
{
    using System.Configuration;

    /// <summary>
    /// Settings shared by the programs, read from the running program's appSettings.
    /// </summary>
    public static class CommonSettings
    {
        public static string ApplicationName
        {
            get { return ConfigurationManager.AppSettings["ApplicationName"]; }
        }

        public static string SystemUserCode
        {
            get { return ConfigurationManager.AppSettings["SystemUserCode"]; }
        }

        public static string SystemCompanyCode
        {
            get { return ConfigurationManager.AppSettings["SystemCompanyCode"]; }
        }
    }
}
