using System;
using System.Collections.Generic;
using System.Threading;

namespace PbCore
{
    /// <summary>
    /// Creates the program's named mutexes and keeps them by key until they are popped.
    /// </summary>
    public static class PbMutexManager
    {
        /// <summary>
        /// The mutex that tells the first instance of the program from later ones.
        /// </summary>
        private const string APP_MUTEX_NAME = "PbApplication_Instance_Mutex";

        private static Dictionary<string, MutexStruct> m_Mutexes = new Dictionary<string, MutexStruct>();

        public static MutexStruct CreateMutex()
        {
            return CreateMutex(APP_MUTEX_NAME);
        }

        public static MutexStruct CreateMutex(string name)
        {
            bool isNew;
            Mutex mutex = new Mutex(true, name, out isNew);
            MutexStruct result = new MutexStruct(mutex, isNew, System.Guid.NewGuid().ToString());
            lock (m_Mutexes)
            {
                m_Mutexes[result.Guid] = result;
            }
            return result;
        }

        /// <summary>
        /// The mutex kept under the key, or null; remove takes it out of the manager.
        /// </summary>
        public static MutexStruct PopMutex(string guid, bool remove)
        {
            MutexStruct result = null;
            lock (m_Mutexes)
            {
                if (guid != null && m_Mutexes.TryGetValue(guid, out result) && remove)
                {
                    m_Mutexes.Remove(guid);
                }
            }
            return result;
        }
    }
}
