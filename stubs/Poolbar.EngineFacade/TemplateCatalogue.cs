// Stands in for the render engine's template library: the templates are listed in
// Templates\Templates.xml beside the program, by category, with their files given relative to
// that folder:
//   <templates><category id="" name=""><template id="" uuid="" name="" description=""
//     audioFile="" audioTitle="" movieFile="" pictureFile="" thumbnail="" musicChannel=""/>
//   </category></templates>
// Without that file there are no templates.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Poolbar.DataSource.TemplateData;

namespace Poolbar.EngineFacade
{
    public static class TemplateCatalogue
    {
        private const string CATALOGUE_FOLDER = "Templates";
        private const string CATALOGUE_FILE = "Templates.xml";

        public static List<Template> Read()
        {
            List<Template> templates = new List<Template>();
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CATALOGUE_FOLDER);
            string file = Path.Combine(folder, CATALOGUE_FILE);
            if (!File.Exists(file))
            {
                return templates;
            }
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(file);
            foreach (XmlElement category in document.DocumentElement.SelectNodes("category"))
            {
                foreach (XmlElement item in category.SelectNodes("template"))
                {
                    Template template = new Template();
                    template.CategoryId = category.GetAttribute("id");
                    template.CategoryName = category.GetAttribute("name");
                    template.Id = item.GetAttribute("id");
                    template.Uuid = item.GetAttribute("uuid");
                    template.Name = item.GetAttribute("name");
                    template.Description = item.GetAttribute("description");
                    template.AudioTitle = item.GetAttribute("audioTitle");
                    template.MusicChannelID = item.GetAttribute("musicChannel");
                    template.AudioFile = InFolder(folder, item.GetAttribute("audioFile"));
                    template.MovieFile = InFolder(folder, item.GetAttribute("movieFile"));
                    template.PictureFile = InFolder(folder, item.GetAttribute("pictureFile"));
                    template.ThumbnailPath = InFolder(folder, item.GetAttribute("thumbnail"));
                    templates.Add(template);
                }
            }
            return templates;
        }

        /// <summary>
        /// An empty attribute gives an empty string rather than the folder itself, which
        /// Path.Combine would return for an empty second part.
        /// </summary>
        private static string InFolder(string folder, string file)
        {
            return string.IsNullOrEmpty(file) ? string.Empty : Path.Combine(folder, file);
        }
    }
}
