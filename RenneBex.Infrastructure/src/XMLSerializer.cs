using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;


namespace RenneBex.Infrastructure
{
    /// <summary>
    /// Provides XML serialize and de-serialize implementation based on WCF XML serialization
    /// </summary>
    public static class XMLSerializer
    {
        /// <summary>
        /// Serialize an object to an XML string.
        /// </summary>
        /// <typeparam name="T">The type of Object passed to this method</typeparam>
        /// <param name="data">The Object representing the Data to be serialized.</param>
        /// <returns>An XML string containing the serialized representation of the passed in data</returns>
        public static string Serialize<T>(T data)
        {
            // Allocate a stream we will use to hold the serialized XML
            using (var memoryStream = new MemoryStream())
            {
                // Use the built in XML serializer library available as part of WCF Data Contracts
                var serializer = new DataContractSerializer(typeof(T));
                // DataContractSerializer writes UTF-8 by default, so the bytes read back below
                // decode as UTF-8 without naming an encoding.
                serializer.WriteObject(memoryStream, data);
                // Now we need a stream reader to get a string representation of what we wrote from the memory stream
                memoryStream.Seek(0, SeekOrigin.Begin);
                // The reader is not disposed separately; disposing it would also close the memory
                // stream the outer using already owns.
                var streamReader = new StreamReader(memoryStream);
                // The stream was rewound to position zero first, otherwise ReadToEnd would start
                // past the written XML and return an empty string.
                var xml = streamReader.ReadToEnd();
                return xml;
            }
        }

        /// <summary>
        /// Deserialize an object from an XML string.
        /// </summary>
        /// <typeparam name="T">The type of Object passed to this method</typeparam>
        /// <param name="xml">The XML string containing the data to be deserialized into the passed in <typeparamref name="T"/> type.</param>
        /// <returns>An instance of <typeparamref name="T"/> containing the data passed into this method in the XML string.</returns>
        public static T Deserialize<T>(string xml)
        {
            // Allocate a stream we will use to hold the XML we wish to deserialize
            // The deserializer library can only handle a stream of XML data,
            // so we need to convert our string into a MemoryStream that contains UTF8 encoded data
            using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                // Use the built in XML serializer library available as part of WCF Data Contracts
                var serializer = new DataContractSerializer(typeof(T));
                // Throws a SerializationException if the XML root does not match the data contract
                // of T; a null xml argument fails earlier in GetBytes.
                T data = (T)serializer.ReadObject(memoryStream);
                return data;
            }
        }
    }
}
