using System.Xml.Serialization;

namespace OblaLio.Api.V251.Examples {
    /// <summary>
    /// An ExportData class which inherits CommandData&lt;T&gt;, can serialize itself as an XML string
    /// using an XmlSerializer and store itself in a Command, and load itself back within command
    /// execution.
    /// </summary>
    public class ExportData : CommandData<ExportData>
    {
        public ExportData(WindowExportFormat format, string fileName)
        {
            Format = format;
            FileName = fileName;
        }

        /// <summary>
        /// XmlSerializer needs a parameterless constructor to load stored data.
        /// </summary>
        protected ExportData()
        {
        }

        /// <summary>
        /// These element names form the stored XML; renaming them stops older data from loading.
        /// </summary>
        [XmlElement(ElementName = "File")]
        public string FileName { get; set; }
		
        [XmlElement(ElementName = "Format")]
        public WindowExportFormat Format { get; set; }
    }
}
