/*
 * Reads a floor-level XML string and copies values from the root's direct children into the view
 * parameter set held by the project. Set parses the text and then, for each child node, calls
 * every setter in the group chosen by ProjectType. A setter acts only when the node name equals
 * its own element name and the text is non-empty. It then writes the text, or for IsUnderground a
 * "0"/"1" flag, into the Value of the Parameter in project.SetViewParams whose GUID matches one
 * from ListOfParameters.Get.
 */
using System.Linq;
using System.Xml;
using Autodesk.Revit.DB;
using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.TalvaVel.Tools.Model;
using Zenvavan.TalvaVel.Tools.Model.Parameter;
using Zenvavan.TalvaVel.Tools.Setting.Model;
using Parameter = Zenvavan.TalvaVel.Tools.Model.Parameter.Parameter;

namespace Zenvavan.TalvaVel.Tools.Import.Cmd
{
    public class GetViewParamSet : IOperation
    {
        private readonly Document doc;

        private readonly string xml;

        /// <summary>
        /// Supplies both the ProjectType that selects the setter group and the SetViewParams
        /// collection the setters write into.
        /// </summary>
        private readonly ProjectBaseParamSet project;

        public GetViewParamSet(Document doc, string xml, ProjectBaseParamSet project)
        {
            this.doc = doc;
            this.xml = xml;
            this.project = project;
        }

        /// <summary>
        /// LoadXml throws on malformed text, and then no setter runs. Unknown node names are
        /// ignored. If a name appears twice, the later node overwrites the earlier value. A
        /// ProjectType other than the three handled here parses the XML but sets nothing.
        /// </summary>
        public Status Set()
        {
            this.project.SetViewParams.Parameters = null;
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
            // text.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(this.xml);

            // Only direct children of this root are visited. A nested element matters only as part
            // of its parent's InnerText.
            XmlElement xRoot = xmlDoc.DocumentElement;


            if (this.project.ProjectType == ProjectType.Residential)
            {
                foreach (XmlNode node in xRoot)
                {
                    this.SetFloorName(this.project.SetViewParams, node);
                    this.SetFloorNum(this.project.SetViewParams, node);
                    this.SetHeight(this.project.SetViewParams, node);
                    this.SetHeightAbs(this.project.SetViewParams, node);
                    this.SetX(this.project.SetViewParams, node);
                    this.SetY(this.project.SetViewParams, node);
                }
            }
            else if (this.project.ProjectType == ProjectType.Industral)
            {
                foreach (XmlNode node in xRoot)
                {
                    this.SetFloorName(this.project.SetViewParams, node);
                    this.SetElevation(this.project.SetViewParams, node);
                    this.SetUnderground(this.project.SetViewParams, node);
                    this.SetBuildingName(this.project.SetViewParams, node);
                }
            }
            else if (this.project.ProjectType == ProjectType.Project)
            {
                foreach (XmlNode node in xRoot)
                {
                    this.SetFloorName(this.project.SetViewParams, node);
                    this.SetBuildingNum(this.project.SetViewParams, node);
                    this.SetElevation(this.project.SetViewParams, node);
                    this.SetUnderground(this.project.SetViewParams, node);
                }
            }
            return Status.Run();

        }

        /// <summary>
        /// Like every setter below, it finds its target among paramSet.Parameters by GUID and does
        /// nothing when no parameter has that GUID.
        /// </summary>
        private void SetFloorName(ViewPlanBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "FloorName" && !string.IsNullOrEmpty(node.InnerText))
            {
                Parameter param =
                    paramSet.Parameters.FirstOrDefault(
                        e => e.Guid == ListOfParameters.Get.CacheNameFloor.Guid);
                if (param != null)
                {
                    param.Value = node.InnerText;
                }
            }
        }

        private void SetElevation(ViewPlanBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "Elevation" && !string.IsNullOrEmpty(node.InnerText))
            {
                Parameter param =
                    paramSet.Parameters.FirstOrDefault(
                        e => e.Guid == ListOfParameters.Get.CacheFloorElevation.Guid);
                if (param != null)
                {
                    param.Value = node.InnerText;
                }
            }
        }

        private void SetUnderground(ViewPlanBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "IsUnderground" && !string.IsNullOrEmpty(node.InnerText))
            {
                Parameter param =
                    paramSet.Parameters.FirstOrDefault(
                        e => e.Guid == ListOfParameters.Get.CacheIsUnderground.Guid);
                if (param != null)
                {
                    // Any text containing an F in either case counts as not underground. For
                    // example, "false" gives "0" and "True" gives "1".
                    if (node.InnerText.ToUpper().Contains("F"))
                    {
                        param.Value = "0";
                    }
                    else
                    {
                        param.Value = "1";
                    }
                }
            }
        }

        private void SetBuildingName(ViewPlanBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "BuildingName" && !string.IsNullOrEmpty(node.InnerText))
            {
                Parameter param =
                    paramSet.Parameters.FirstOrDefault(
                        e => e.Guid == ListOfParameters.Get.CacheNameBuilding.Guid);
                if (param != null)
                {
                    param.Value = node.InnerText;
                }
            }
        }

        /// <summary>
        /// Used for Project types. It fills CacheNumberBuilding, the same target that SetFloorNum
        /// fills for Residential projects.
        /// </summary>
        private void SetBuildingNum(ViewPlanBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "BuildingNum" && !string.IsNullOrEmpty(node.InnerText))
            {
                Parameter param =
                    paramSet.Parameters.FirstOrDefault(
                        e => e.Guid == ListOfParameters.Get.CacheNumberBuilding.Guid);
                if (param != null)
                {
                    param.Value = node.InnerText;
                }
            }
        }

        /// <summary>
        /// Used for Residential projects. It writes the FloorNum text into CacheNumberBuilding, not
        /// into a floor-specific parameter.
        /// </summary>
        private void SetFloorNum(ViewPlanBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "FloorNum" && !string.IsNullOrEmpty(node.InnerText))
            {
                Parameter param =
                    paramSet.Parameters.FirstOrDefault(
                        e => e.Guid == ListOfParameters.Get.CacheNumberBuilding.Guid);
                if (param != null)
                {
                    param.Value = node.InnerText;
                }
            }
        }

        /// <summary>
        /// Used for Residential projects. Height goes to CacheFloorElevation, the same parameter
        /// that SetElevation fills from Elevation for Industral and Project types.
        /// </summary>
        private void SetHeight(ViewPlanBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "Height" && !string.IsNullOrEmpty(node.InnerText))
            {
                Parameter param =
                    paramSet.Parameters.FirstOrDefault(
                        e => e.Guid == ListOfParameters.Get.CacheFloorElevation.Guid);
                if (param != null)
                {
                    param.Value = node.InnerText;
                }
            }
        }

        /// <summary>
        /// Used for Residential projects. It copies HeightAbs unchanged into CacheAltitude0Level.
        /// </summary>
        private void SetHeightAbs(ViewPlanBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "HeightAbs" && !string.IsNullOrEmpty(node.InnerText))
            {
                Parameter param =
                    paramSet.Parameters.FirstOrDefault(
                        e => e.Guid == ListOfParameters.Get.CacheAltitude0Level.Guid);
                if (param != null)
                {
                    param.Value = node.InnerText;
                }
            }
        }

        /// <summary>
        /// Used for Residential projects. CoordinateX is copied as raw text into OldX, and SetY
        /// does the same for CoordinateY into OldY.
        /// </summary>
        private void SetX(ViewPlanBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "CoordinateX" && !string.IsNullOrEmpty(node.InnerText))
            {
                Parameter param =
                    paramSet.Parameters.FirstOrDefault(
                        e => e.Guid == ListOfParameters.Get.OldX.Guid);
                if (param != null)
                {
                    param.Value = node.InnerText;
                }
            }
        }

        private void SetY(ViewPlanBaseParamSet paramSet, XmlNode node)
        {
            if (node.Name == "CoordinateY" && !string.IsNullOrEmpty(node.InnerText))
            {
                Parameter param =
                    paramSet.Parameters.FirstOrDefault(
                        e => e.Guid == ListOfParameters.Get.OldY.Guid);
                if (param != null)
                {
                    param.Value = node.InnerText;
                }
            }
        }
    }
}
