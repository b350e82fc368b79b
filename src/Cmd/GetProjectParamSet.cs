/*
 * Builds a project parameter set from an XML string. The root element's name selects which
 * concrete set is created, and its direct children are copied into parameters of that set. Every
 * private setter follows the same pattern: it acts only on a child with its own element name and
 * non-empty text, finds the set's parameter by the GUID of a known parameter from
 * ListOfParameters, and writes the text as the value. Each child is passed to every setter of its
 * branch, and since each setter checks the element name itself, at most one of them acts on a
 * given node.
 */
using Autodesk.Revit.DB;
using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.TalvaVel.Tools.Model.Parameter;
using Zenvavan.TalvaVel.Tools.Setting.Model;
using System.Linq;
using System.Xml;

namespace Zenvavan.TalvaVel.Tools.Import.Cmd
{
    /// <summary>
    /// Получить на основе XML документа документ любого типа
    /// </summary>
    public class GetProjectParamSet : IOperation<ProjectBaseParamSet>
    {
        private readonly Document doc;
        private readonly string xml;

        public GetProjectParamSet(Document doc, string xml)
        {
            this.doc = doc;
            this.xml = xml;
        }

        /// <summary>
        /// LoadXml throws on malformed XML, and nothing here catches it. When the root name matches
        /// no branch, param stays null, yet Status.Run() is still returned.
        /// </summary>
        public Status Set(out ProjectBaseParamSet param)
        {
            param = null;
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xml);
            var xRoot = xmlDocument.DocumentElement;

            // Contains is a case-sensitive substring test checked in this order, so a root name
            // containing both "TelAviv" and "Common" lands in the TelAviv branch.
            if (xRoot.Name.Contains("TelAviv"))
            {
                param = new ProjectTel_AvivParamSet();
                // Enumerating the root visits direct children only, including text and comment
                // nodes. Their names, such as "#text", match no setter, so they are ignored.
                foreach (XmlNode childNode in xRoot)
                {
                    // This branch reads only ProjName and Date. Elements such as LotArea or
                    // CoordinateX are ignored here even when present.
                    SetProjectName(param, childNode);
                    SetDateStart(param, childNode);
                }
            }
            else if (xRoot.Name.Contains("Jerusalem"))
            {
                param = new ProjectJerusalemParamSet();
                foreach (XmlNode childNode in xRoot)
                {
                    SetProjectName(param, childNode);
                    // Only this branch fills elevation, height, site area and coordinates, all
                    // copied as raw text without numeric parsing.
                    SetAltitude0Level(param, childNode);
                    SetBuildingHeight(param, childNode);
                    SetSiteArea(param, childNode);
                    SetX(param, childNode);
                    SetY(param, childNode);
                    SetDateStart(param, childNode);
                }
            }
            else if (xRoot.Name.Contains("Common"))
            {
                param = new ProjectGeneralParamSet();
                foreach (XmlNode childNode in xRoot)
                {
                    SetProjectName(param, childNode);
                    SetDateStart(param, childNode);
                }
            }

            return Status.Run();
        }


        /// <summary>
        /// Whitespace-only text passes IsNullOrEmpty and is written as is. If the set has no
        /// parameter with the GUID, the value is silently dropped. When the element repeats, the
        /// last occurrence wins.
        /// </summary>
        private void SetProjectName(ProjectBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "ProjName" && !string.IsNullOrEmpty(node.InnerText))
            {
                var param = paramSet.Parameters.FirstOrDefault(e => e.Guid == ListOfParameters.Get.ProjectName.Guid);
                if (param != null)
                {
                    param.Value = node.InnerText;
                }
            }
        }

        private void SetSiteArea(ProjectBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "LotArea" && !string.IsNullOrEmpty(node.InnerText))
            {
                var param = paramSet.Parameters.FirstOrDefault(e => e.Guid == ListOfParameters.Get.SiteArea.Guid);
                if (param != null)
                {
                    param.Value = node.InnerText;
                }
            }
        }

        private void SetAltitude0Level(ProjectBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "Elevation" && !string.IsNullOrEmpty(node.InnerText))
            {
                var param = paramSet.Parameters.FirstOrDefault(e => e.Guid == ListOfParameters.Get.OldAltitude0Level.Guid);
                if (param != null)
                {
                    param.Value = node.InnerText;
                }
            }
        }

        private void SetBuildingHeight(ProjectBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "BuildingHeight" && !string.IsNullOrEmpty(node.InnerText))
            {
                var param = paramSet.Parameters.FirstOrDefault(e => e.Guid == ListOfParameters.Get.HeightBuilding.Guid);
                if (param != null)
                {
                    param.Value = node.InnerText;
                }
            }
        }

        private void SetX(ProjectBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "CoordinateX" && !string.IsNullOrEmpty(node.InnerText))
            {
                var param = paramSet.Parameters.FirstOrDefault(e => e.Guid == ListOfParameters.Get.OldX.Guid);
                if (param != null)
                {
                    param.Value = node.InnerText;
                }
            }
        }

        private void SetY(ProjectBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "CoordinateY" && !string.IsNullOrEmpty(node.InnerText))
            {
                var param = paramSet.Parameters.FirstOrDefault(e => e.Guid == ListOfParameters.Get.OldY.Guid);
                if (param != null)
                {
                    param.Value = node.InnerText;
                }
            }
        }

        private void SetDateStart(ProjectBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "Date" && !string.IsNullOrEmpty(node.InnerText))
            {
                var param = paramSet.Parameters.FirstOrDefault(e => e.Guid == ListOfParameters.Get.DateStart.Guid);
                if (param != null)
                {
                    // TryParse and ToShortDateString both use the current culture, so a parsable
                    // date is rewritten in that culture's short pattern and loses any time part.
                    // Unparsable text is stored unchanged.
                    if (System.DateTime.TryParse(node.InnerText, out System.DateTime d))
                    {
                        param.Value = d.ToShortDateString(); 
                    }
                    else
                    {
                        param.Value = node.InnerText;
                    }
                }
            }
        }
    }
}
