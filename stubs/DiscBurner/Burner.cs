// Stand-in for the disc burner and its drive watcher (outside devices). The drives are listed in
// DiscBurner.xml beside the program:
//   <DiscBurner>
//     <Drive Letter="E" Name="E:\ BD-RE" Folder="..." MediaType="MEDIA_BD_SRM" Capacity="25025314816"/>
//   </DiscBurner>
// The folder is named relative to DiscBurner.xml's folder (or in full). A drive holds a disc while
// its folder exists; the disc is blank while the folder is empty. An eject empties the drive until
// its folder is written again. Writing copies a disc image folder into the drive's folder, refusing
// an image larger than the room left on the disc. No file, no drives.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using ASProxy;

namespace DiscBurner
{
    public class Burner
    {
        private const int WATCH_INTERVAL = 1000;

        private readonly List<BurnerDrive> m_drives = new List<BurnerDrive>();
        private readonly Dictionary<sbyte, bool> m_lastState = new Dictionary<sbyte, bool>();
        private Timer m_watchTimer;
        private Action<sbyte, bool> m_discChanged;

        public Burner(string settingsFile)
        {
            if (!File.Exists(settingsFile))
            {
                return;
            }
            foreach (XElement drive in XDocument.Load(settingsFile).Root.Elements("Drive"))
            {
                BurnerDrive burnerDrive = new BurnerDrive();
                burnerDrive.Letter = (sbyte)char.ToUpperInvariant(((string)drive.Attribute("Letter"))[0]);
                burnerDrive.Name = (string)drive.Attribute("Name") ?? burnerDrive.Letter.ToString(CultureInfo.InvariantCulture);
                string folder = (string)drive.Attribute("Folder");
                burnerDrive.Folder = string.IsNullOrEmpty(folder) ? folder : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(settingsFile)), folder);
                burnerDrive.MediaType = (MediaType)Enum.Parse(typeof(MediaType), (string)drive.Attribute("MediaType") ?? "MEDIA_NONE");
                burnerDrive.Capacity = (ulong?)drive.Attribute("Capacity") ?? 0;
                m_drives.Add(burnerDrive);
            }
        }

        public IList<BurnerDrive> Drives
        {
            get { return m_drives; }
        }

        public BurnerDrive FindDrive(sbyte letter)
        {
            return m_drives.FirstOrDefault(drive => drive.Letter == letter);
        }

        public bool HasDisc(BurnerDrive drive)
        {
            if (drive == null || string.IsNullOrEmpty(drive.Folder) || !Directory.Exists(drive.Folder))
            {
                return false;
            }
            if (drive.Ejected && Directory.GetLastWriteTimeUtc(drive.Folder) > drive.EjectTime)
            {
                drive.Ejected = false;
            }
            return !drive.Ejected;
        }

        public ulong GetUsedSpace(BurnerDrive drive)
        {
            if (!HasDisc(drive))
            {
                return 0;
            }
            return (ulong)Directory.GetFiles(drive.Folder, "*", SearchOption.AllDirectories).Sum(file => new FileInfo(file).Length);
        }

        public MediaStatus GetStatus(BurnerDrive drive)
        {
            if (!HasDisc(drive))
            {
                return MediaStatus.MEDIA_NOTREADY;
            }
            return Directory.EnumerateFileSystemEntries(drive.Folder).Any() ? MediaStatus.MEDIA_APPENDABLE : MediaStatus.MEDIA_EMPTY;
        }

        public void Eject(BurnerDrive drive)
        {
            if (drive != null)
            {
                drive.Ejected = true;
                drive.EjectTime = DateTime.UtcNow;
            }
        }

        /// <summary>Reports each disc that goes into (true) or out of (false) a drive.</summary>
        public void StartWatching(Action<sbyte, bool> discChanged)
        {
            StopWatching();
            m_discChanged = discChanged;
            m_lastState.Clear();
            foreach (BurnerDrive drive in m_drives)
            {
                m_lastState[drive.Letter] = HasDisc(drive);
            }
            m_watchTimer = new Timer(OnWatch, null, WATCH_INTERVAL, WATCH_INTERVAL);
        }

        public void StopWatching()
        {
            if (m_watchTimer != null)
            {
                m_watchTimer.Dispose();
                m_watchTimer = null;
            }
            m_discChanged = null;
        }

        private void OnWatch(object state)
        {
            Action<sbyte, bool> discChanged = m_discChanged;
            foreach (BurnerDrive drive in m_drives)
            {
                bool hasDisc = HasDisc(drive);
                bool hadDisc;
                if (m_lastState.TryGetValue(drive.Letter, out hadDisc) && hadDisc != hasDisc && discChanged != null)
                {
                    discChanged(drive.Letter, hasDisc);
                }
                m_lastState[drive.Letter] = hasDisc;
            }
        }

        /// <summary>
        /// Writes the files of the image folder to the disc (after emptying it when erase is set),
        /// reporting the percent written.
        /// </summary>
        public AuthoringServerResult Write(BurnerDrive drive, string imageFolder, bool erase, Action<uint> progress)
        {
            if (!HasDisc(drive))
            {
                return AuthoringServerResult.ERROR_OFFLINE;
            }
            if (erase)
            {
                foreach (string entry in Directory.GetFileSystemEntries(drive.Folder))
                {
                    if (Directory.Exists(entry))
                    {
                        Directory.Delete(entry, true);
                    }
                    else
                    {
                        File.Delete(entry);
                    }
                }
            }
            string[] files = Directory.GetFiles(imageFolder);
            ulong imageSize = (ulong)files.Sum(file => new FileInfo(file).Length);
            if (drive.Capacity > 0 && GetUsedSpace(drive) + imageSize > drive.Capacity)
            {
                return AuthoringServerResult.ERROR_NOSPACE;
            }
            for (int i = 0; i < files.Length; i++)
            {
                File.Copy(files[i], Path.Combine(drive.Folder, Path.GetFileName(files[i])), true);
                progress((uint)((i + 1) * 100 / files.Length));
            }
            return AuthoringServerResult.ASR_OK;
        }
    }
}
