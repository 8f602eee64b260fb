using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace OblaLio.Api.V251.Examples
{
    /// <summary>
    /// Data of a command that serializes itself as an XML string (XmlSerializer), so that it can be
    /// stored in a Command (ExecutionContext.Data) and read back when the command runs again.
    /// </summary>
    public abstract class CommandData<T> where T : CommandData<T>
    {
        /// <summary>
        /// XmlSerializer also needs each derived type to have a public parameterless constructor.
        /// </summary>
        protected CommandData()
        {
        }

        /// <summary>
        /// Reads the data back from its XML string; null when the string is empty or is not such data.
        /// </summary>
        public static T FromString(string data)
        {
            if (string.IsNullOrWhiteSpace(data))
                return null;

            try
            {
                using (var reader = new StringReader(data))
                {
                    // The constraint T : CommandData<T> lets this return the derived type
                    // directly.
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            catch (XmlException)
            {
                return null;
            }
        }

        public override string ToString()
        {
            using (var writer = new StringWriter())
            {
                // Serializes as T, so the output matches what FromString expects.
                new XmlSerializer(typeof(T)).Serialize(writer, this);
                return writer.ToString();
            }
        }
    }
}
