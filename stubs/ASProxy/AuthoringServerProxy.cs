// Stand-in for the authoring server (reached through the ASProxy library): it serves the template
// categories, templates and slideshow transitions listed in the catalogue file it is given:
//   <AuthoringServer>
//     <Category DiscType="0|1|2" ID="guid" Name="..."> <Template ID="guid" Name="..." Thumbnail="..."/> </Category>
//     <Transition ID="guid" PluginID="guid" Name="..." File="..."/>
//   </AuthoringServer>
// Thumbnail and File are named relative to the catalogue's folder (or in full). A missing
// catalogue serves nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ASProxy
{
    public class AuthoringServerProxy : IAuthoringServerProxy, ITemplateProxy, IDiscImageProxy, ISlideShowProxy
    {
        private readonly List<XElement> m_categories = new List<XElement>();
        private readonly List<XElement> m_transitions = new List<XElement>();
        private string m_workFolder = string.Empty;
        private readonly string m_catalogFolder;

        public AuthoringServerProxy(string catalogFile)
        {
            m_catalogFolder = Path.GetDirectoryName(Path.GetFullPath(catalogFile));
            if (File.Exists(catalogFile))
            {
                XElement root = XDocument.Load(catalogFile).Root;
                m_categories.AddRange(root.Elements("Category"));
                m_transitions.AddRange(root.Elements("Transition"));
            }
        }

        public string GetWorkFolder() { return m_workFolder; }

        public ITemplateProxy GetTemplateInterface() { return this; }
        public IDiscImageProxy GetDiscImageProxyInterface() { return this; }
        public ISlideShowProxy GetSlideShowInterface() { return this; }
        public IPreviewProxy GetPreviewInterface() { return m_preview ?? (m_preview = new PreviewProxy(this)); }
        private PreviewProxy m_preview;

        public AuthoringServerResult GetUsableThemes(ref uint usableThemes)
        {
            usableThemes = 0;
            foreach (XElement category in m_categories)
            {
                usableThemes |= 1u << (int)(uint)category.Attribute("DiscType");
            }
            return AuthoringServerResult.ASR_OK;
        }

        public AuthoringServerResult SetWorkFolder(string workFolder)
        {
            m_workFolder = workFolder;
            return AuthoringServerResult.ASR_OK;
        }

        private List<XElement> Categories(uint discType)
        {
            return m_categories.Where(c => (uint)c.Attribute("DiscType") == discType).ToList();
        }

        private XElement FindCategory(LGuid categoryID, uint discType)
        {
            return Categories(discType).FirstOrDefault(c => ToGuid(categoryID) == new Guid((string)c.Attribute("ID")));
        }

        public AuthoringServerResult GetNumberOfCategories(ref uint count, uint discType)
        {
            count = (uint)Categories(discType).Count;
            return AuthoringServerResult.ASR_OK;
        }

        public AuthoringServerResult GetCategoryInfo(uint index, ASProxyCategoryInfo info, uint discType)
        {
            List<XElement> categories = Categories(discType);
            if (index >= categories.Count)
            {
                return AuthoringServerResult.ASR_ERR_TEMPLATE_FILE_NOT_FOUND;
            }
            info.SetCategoryID(ToLGuid((string)categories[(int)index].Attribute("ID")));
            info.SetName((string)categories[(int)index].Attribute("Name") ?? string.Empty);
            return AuthoringServerResult.ASR_OK;
        }

        public AuthoringServerResult GetNumberOfTemplate(LGuid categoryID, ref uint count, uint discType)
        {
            XElement category = FindCategory(categoryID, discType);
            if (category == null)
            {
                return AuthoringServerResult.ASR_ERR_TEMPLATE_FILE_NOT_FOUND;
            }
            count = (uint)category.Elements("Template").Count();
            return AuthoringServerResult.ASR_OK;
        }

        public AuthoringServerResult GetTemplateInfo(LGuid categoryID, uint index, ASProxyTemplateInfo info, uint discType)
        {
            XElement category = FindCategory(categoryID, discType);
            List<XElement> templates = category == null ? new List<XElement>() : category.Elements("Template").ToList();
            if (index >= templates.Count)
            {
                return AuthoringServerResult.ASR_ERR_TEMPLATE_FILE_NOT_FOUND;
            }
            XElement template = templates[(int)index];
            info.SetTemplateID(ToLGuid((string)template.Attribute("ID")));
            info.SetName((string)template.Attribute("Name") ?? string.Empty);
            info.SetThumbnailPath(InCatalogFolder((string)template.Attribute("Thumbnail")));
            return AuthoringServerResult.ASR_OK;
        }

        public AuthoringServerResult GetNumOfTransition(ref uint count)
        {
            count = (uint)m_transitions.Count;
            return AuthoringServerResult.ASR_OK;
        }

        public AuthoringServerResult GetTransitionInfo(uint index, ASProxyTransitionInfo info)
        {
            if (index >= m_transitions.Count)
            {
                return AuthoringServerResult.ASR_ERR_TEMPLATE_FILE_NOT_FOUND;
            }
            XElement transition = m_transitions[(int)index];
            info.SetTransitionID(ToLGuid((string)transition.Attribute("ID")));
            info.SetPluginID(ToLGuid((string)transition.Attribute("PluginID")));
            info.SetName((string)transition.Attribute("Name") ?? string.Empty);
            info.SetTransitionFilePath(InCatalogFolder((string)transition.Attribute("File")));
            return AuthoringServerResult.ASR_OK;
        }

        /// <summary>The plain menu picture (the page's size) that every preview page shows.</summary>
        internal string GetMenuPicture() { return InCatalogFolder("AuthoringServer/Menu.png"); }

        private string InCatalogFolder(string file)
        {
            return string.IsNullOrEmpty(file) ? string.Empty : Path.Combine(m_catalogFolder, file);
        }

        private static LGuid ToLGuid(string text)
        {
            byte[] bytes = new Guid(text).ToByteArray();
            LGuid lGuid = new LGuid();
            lGuid.SetData1(BitConverter.ToUInt32(bytes, 0));
            lGuid.SetData2(BitConverter.ToUInt16(bytes, 4));
            lGuid.SetData3(BitConverter.ToUInt16(bytes, 6));
            lGuid.SetData4(bytes.Skip(8).ToArray());
            return lGuid;
        }

        private static Guid ToGuid(LGuid lGuid)
        {
            return new Guid((int)lGuid.GetData1(), (short)lGuid.GetData2(), (short)lGuid.GetData3(), lGuid.GetData4());
        }
    }
}
