// Stand-in for the maker's common library (Fenlalio.CommonLibrary), which no registry serves:
// only the members that the Translator tools call.
namespace Fenlalio.CommonLibrary.IO
{
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;

    public class FileInformation
    {
        public string Name { get; set; }

        public string Version { get; set; }
    }

    /// <summary>
    /// The index of the files of a directory.
    /// </summary>
    public class DirectoryInformation
    {
        public string Path { get; set; }

        public List<FileInformation> Files { get; set; }

        /// <summary>
        /// Writes this index to the given file as XML.
        /// </summary>
        public void Serialize(string filePath)
        {
            using (StreamWriter writer = new StreamWriter(filePath))
            {
                new XmlSerializer(typeof(DirectoryInformation)).Serialize(writer, this);
            }
        }
    }
}
