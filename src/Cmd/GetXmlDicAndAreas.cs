/*
 * Builds a map from XML text to copied area. For each source area element, the XML returned by a
 * GetEntityDataFromElement operation run through the pool is extended with the area's name, number
 * and element id. That text becomes the key for the matching new area. Areas whose XML comes back
 * null or empty go under the empty-string key instead. The returned map is never null, though it
 * may be empty.
 */
using System;
using System.Collections.Generic;
using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.Service;
using Zenvavan.TalvaVel.Tools.Model;
using Autodesk.Revit.DB;
using System.Xml;

namespace Zenvavan.TalvaVel.Tools.Import.Cmd
{
    public class GetXmlDicAndAreas : IOperation<Dictionary<String, Autodesk.Revit.DB.Area>>
    {
        #region Field
        private readonly Document doc;
        private readonly IOperator pool;
        private readonly Dictionary<Element, Autodesk.Revit.DB.Area> areas;
        #endregion
        #region ctor
        public GetXmlDicAndAreas(Document doc, IOperator pool, Dictionary<Element, Autodesk.Revit.DB.Area> areas)
        {
            this.doc = doc;
            this.pool = pool;
            this.areas = areas;
        }
        #endregion
        #region interface
        public Status Set(out Dictionary<string, Autodesk.Revit.DB.Area> param)
        {
            Dictionary<String, Autodesk.Revit.DB.Area> values = new Dictionary<String, Autodesk.Revit.DB.Area>();
           
            foreach (KeyValuePair<Element, Autodesk.Revit.DB.Area> kvp in areas)
            {
                String xml;
                pool.RunOperation(new GetEntityDataFromElement(doc, kvp.Key), out xml);
                if (!String.IsNullOrEmpty(xml))
                {
                    XmlDocument xdoc = new XmlDocument();
                    // LoadXml throws when the returned text is not well-formed XML, which ends the
                    // whole operation.
                    xdoc.LoadXml(xml);
                    // Three nodes are appended to the end of the root in this order: AreaName,
                    // AreaNumber, AreaId. They carry the source area's ROOM_NAME and ROOM_NUMBER
                    // parameter values and its integer element id.
                    XmlNode xnodeName = xdoc.CreateNode(XmlNodeType.Element, "AreaName", null);
                    xnodeName.InnerText = kvp.Key.get_Parameter(BuiltInParameter.ROOM_NAME).AsString();
                    xdoc.DocumentElement.AppendChild(xnodeName);

                    XmlNode xnodeNumber = xdoc.CreateNode(XmlNodeType.Element, "AreaNumber", null);
                    xnodeNumber.InnerText = kvp.Key.get_Parameter(BuiltInParameter.ROOM_NUMBER).AsString();                    
                    xdoc.DocumentElement.AppendChild(xnodeNumber);

                    XmlNode xnodeId = xdoc.CreateNode(XmlNodeType.Element, "AreaId", null);
                    xnodeId.InnerText = kvp.Key.Id.IntegerValue.ToString();
                    xdoc.DocumentElement.AppendChild(xnodeId);

                    // Add needs distinct keys. Appending the element id makes keys from different
                    // areas differ even when their stored XML is identical.
                    values.Add(xdoc.OuterXml, kvp.Value);
                }
                else
                {
                    // Areas without stored data all share the empty-string key; the last one is kept.
                    values[string.Empty] = kvp.Value;
                }
            }
            param = values;
            
            return Status.Run();
        }
        #endregion
    }
}
