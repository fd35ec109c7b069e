/*
 * Entry point that passes the raw command-line arguments to GlobalSentenceImport and runs it.
 */
namespace Translator.GlobalSentenceImporter
{
    public class Program
    {
        public static void Main(string[] args)
        {
            GlobalSentenceImport globalSentenceImport = new GlobalSentenceImport(args);
            globalSentenceImport.Execute();
        }
    }
}
