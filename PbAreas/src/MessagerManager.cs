/*
 * Keeps a static list of registered areas and delivers material expand notices to those that
 * implement IMaterialExpandChangedMessager and list MATERIAL_EXPAND_CHANGED in Messagers. A second
 * registration of the same area is ignored, and every listener of one notice shares a single
 * MessageEventArgs.
 */
using System.Collections.Generic;
using PbCore;

namespace PbAreas
{
    /// <summary>
    /// Passes the material tray's notices to the areas registered for them.
    /// </summary>
    public static class MessagerManager
    {
        private static List<IMessager> m_Messagers = new List<IMessager>();

        public static void RegisteMessager(IMessager messager)
        {
            if (!m_Messagers.Contains(messager))
            {
                m_Messagers.Add(messager);
            }
        }

        public static void UnRegisteMessager(IMessager messager)
        {
            m_Messagers.Remove(messager);
        }

        public static void MaterialExpandChanged(object sender, MaterialExpandChangedType type)
        {
            MessageEventArgs e = new MessageEventArgs(type);
            // The loop runs over a copy, so a listener may register or unregister during the call
            // without breaking the enumeration.
            foreach (IMessager messager in m_Messagers.ToArray())
            {
                IMaterialExpandChangedMessager listener = messager as IMaterialExpandChangedMessager;
                if (null != listener && listener.Messagers.Contains(MessagerType.MATERIAL_EXPAND_CHANGED))
                {
                    listener.OnMaterialExpandChanged(sender, e);
                }
            }
        }
    }
}
