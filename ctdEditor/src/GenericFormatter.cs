/*
 * Wraps an IFormatter of type F behind typed Serialize and Deserialize calls; Deserialize casts
 * the object it reads to T and throws if the type differs.
 */
using System.Runtime.Serialization;
using System.IO;
namespace Bravenia.UI.Base
{
    internal class GenericFormatter<F> : IGenericFormatter where F : IFormatter, new()
    {
        private IFormatter m_formatter;
        public T Deserialize<T>(Stream serializationStream)
        {
            return (T)this.m_formatter.Deserialize(serializationStream);
        }

        public void Serialize<T>(Stream serializationStream, T graph)
        {
            this.m_formatter.Serialize(serializationStream, graph);
        }
        public GenericFormatter()
        {
            // A reference-type F gets a new instance; for a value type, default(F) is not null and
            // is used as it is.
            this.m_formatter = default(F) == null ? new F() : default(F);
        }
    }
}
