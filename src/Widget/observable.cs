/*
 * Keeps a list of file name and path pairs and persists it as XML with XmlSerializer. ReadData
 * loads the file when it exists; otherwise it creates a data directory and writes the in-memory
 * list so a file exists for later calls. Any exception is swallowed and the current in-memory list
 * is returned instead.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;

namespace FirstFloor.ModernUI.App.Widget
{
    /// <summary>
    /// Public read/write properties and the implicit parameterless constructor let XmlSerializer
    /// write and rebuild each entry.
    /// </summary>
    public class listBoxItem
    {
        string _fileName;
        string _filepath;

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }
        public string FilePath
        {
            get { return _filepath; }
            set { _filepath = value; }
        }
    }

    public class observable
    {
        public ObservableCollection<listBoxItem> listCollection = new ObservableCollection<listBoxItem>();

        public ObservableCollection<listBoxItem> ReadData(string 주소)
        {
            try
            {
                if (File.Exists(주소))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ObservableCollection<listBoxItem>));

                    using (StreamReader reader = new StreamReader(주소))
                    {
                        // The as cast gives null if the file holds a different type, and that null
                        // replaces the list and is returned.
                        listCollection =
                            serializer.Deserialize(reader) as ObservableCollection<listBoxItem>;
                    }
                }
                else
                {
                    Directory.CreateDirectory(Str.String(Directory.GetCurrentDirectory(),"/minichat_data/"));
                    writeData(주소);
                }
                return listCollection;
            }
            catch { return listCollection; }
        }

        /// <summary>
        /// StreamWriter overwrites any existing file, so the file always matches listCollection
        /// exactly.
        /// </summary>
        public void writeData(string 주소)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ObservableCollection<listBoxItem>));

            using (StreamWriter writer = new StreamWriter(주소))
            {
                serializer.Serialize(writer, listCollection);
            }
        }
    }
}
