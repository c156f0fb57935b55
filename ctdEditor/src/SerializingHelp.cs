/*
 * Round-trips an object through a temporary file with a binary formatter. Serializ writes the
 * object to a new GUID-named file in the temp folder and returns its path. Deserialize reads that
 * path back and then deletes the file, so each path is consumed by one read.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Bravenia.UI.Base {
    class SerializingHelp 
    {
        public static string Serializ<T>(T serializingObj)
        {
            IGenericFormatter formatter = new GenericFormatter<BinaryFormatter>();
            // GetTempPath ends with a directory separator, so plain concatenation yields a valid
            // path.
            string serializFilePath = Path.GetTempPath() + Guid.NewGuid().ToString();
            Stream serializStream = new FileStream(serializFilePath, FileMode.Create, FileAccess.ReadWrite);
            using(serializStream) {
                formatter.Serialize<T>(serializStream, serializingObj);
            }
            return serializFilePath;
        }

        public static T Deserialize<T>(string filePath)
        {
            T deserializingObj;
            IGenericFormatter formatter = new GenericFormatter<BinaryFormatter>();
            Stream deserializStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            using (deserializStream) {
                deserializingObj = formatter.Deserialize<T>(deserializStream);
            }

            if (File.Exists(filePath)) {
                File.Delete(filePath);
            }
            return deserializingObj;
        }
    }
}
