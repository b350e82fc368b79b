/*
 * Writes values from small per-area XML documents into the parameters of Revit Area elements and
 * returns the areas it processed. Set walks a dictionary of areas keyed by their XML text and
 * parses each key. Based on the project type, it then calls a fixed group of private setters. Each
 * setter reads one child of the XML root, finds the matching Area parameter (mostly shared
 * parameters located by a GUID from ListOfParameters) and writes to it directly. The Revit changes
 * are side effects, so Set has to run inside an open transaction, as the Revit API requires for
 * parameter edits.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Zenvavan.TalvaVel.Tools.Model;
using Zenvavan.TalvaVel.Tools.Model.Parameter;
using Zenvavan.TalvaVel.Tools.Setting.Model;
using Category = Zenvavan.TalvaVel.Tools.Model.Parameter.Category;
using Parameter = Zenvavan.TalvaVel.Tools.Model.Parameter.Parameter;

namespace Zenvavan.TalvaVel.Tools.Import.Cmd
{
    public class GetAreaParamSet : IOperation<Dictionary<Element, IEnumerable<Parameter>>>
    {
        private readonly Document doc;

        private readonly Dictionary<string, Autodesk.Revit.DB.Area> areas;

        /// <summary>
        /// Its ProjectType decides which setters run for each area and which category list
        /// SetUsageCode and SetPrevCode search.
        /// </summary>
        private readonly ProjectBaseParamSet project;

        /// <summary>
        /// Holds the parameter definitions whose GUIDs identify the target shared parameters. It is
        /// taken once in the constructor from ListOfParameters.Get.
        /// </summary>
        private ListOfParameters parameters;

        public GetAreaParamSet(Document doc, Dictionary<string, Autodesk.Revit.DB.Area> areas, ProjectBaseParamSet project)
        {
            this.doc = doc;
            this.areas = areas;
            this.project = project;
            this.parameters = ListOfParameters.Get;
        }

        /// <summary>
        /// Returns the processed areas, each paired with a new empty list; the real output is
        /// written straight into each area's Revit parameters. An area whose key is null or empty
        /// is skipped. A key that is not well-formed XML makes XDocument.Parse throw, which ends
        /// the loop after earlier areas have already been changed.
        /// </summary>
        public Status Set(out Dictionary<Element, IEnumerable<Parameter>> param)
        {

            Dictionary<Element, IEnumerable<Parameter>> values = new Dictionary<Element, IEnumerable<Parameter>>();

            foreach (KeyValuePair<string, Autodesk.Revit.DB.Area> pair in this.areas)
            {
                if (!string.IsNullOrEmpty(pair.Key))
                {

                    IEnumerable<Parameter> areaParams = new List<Parameter>() { };
                    // This is a lazy view over the area's parameter set that each setter
                    // enumerates again with FirstOrDefault, so when two parameters match a GUID
                    // only the first is written.
                    IEnumerable<Autodesk.Revit.DB.Parameter> revitParams = pair.Value.Parameters.Cast<Autodesk.Revit.DB.Parameter>();

                    XDocument xdoc = XDocument.Parse(pair.Key);
                    // Residential areas get usage codes, Height, Heter, Apartment and AreaIdNum.
                    // Industral areas get usage codes, Height1 and AreaNumber. Project areas get
                    // only usage codes. Any other type changes nothing, but the area is still
                    // added to the result.
                    if (this.project.ProjectType == ProjectType.Residential)
                    {
                        this.SetUsageCode(revitParams, xdoc);
                        this.SetPrevCode(revitParams, xdoc);
                        this.SetHeight(revitParams, xdoc);
                        this.SetHeter(revitParams, xdoc);
                        this.SetApartmentNumber(revitParams, xdoc);
                        this.SetAreaIdNum(revitParams, xdoc);
                    }
                    else if (this.project.ProjectType == ProjectType.Industral)
                    {
                        this.SetUsageCode(revitParams, xdoc);
                        this.SetPrevCode(revitParams, xdoc);
                        this.SetHeight1(revitParams, xdoc);
                        this.SetNumberId(revitParams, xdoc);
                    }
                    else if (this.project.ProjectType == ProjectType.Project)
                    {
                        this.SetUsageCode(revitParams, xdoc);
                        this.SetPrevCode(revitParams, xdoc);  
                    }
                    values.Add(pair.Value, areaParams);
                }
            }
            param = values;
            return Status.Run();
        }

        private void SetAreaIdNum(IEnumerable<Autodesk.Revit.DB.Parameter> pi, XDocument xdoc)
        {
            // xdoc.Element(xdoc.Root.Name) yields the root itself, so AreaIdNum must be a direct
            // child of the root. As in every setter here, a missing or empty element leaves the
            // parameter untouched.
            XElement xel = xdoc.Element(xdoc.Root.Name).Element("AreaIdNum");
            if (xel != null && !string.IsNullOrEmpty(xel.Value))
            {
                Autodesk.Revit.DB.Parameter p = pi.FirstOrDefault(e => e.IsShared && e.GUID == this.parameters.IdNumber.Guid);

                if (p != null)
                {
                    p.Set(xel.Value);
                }
            }
        }

        private void SetApartmentNumber(IEnumerable<Autodesk.Revit.DB.Parameter> pi, XDocument xdoc)
        {
            XElement xel = xdoc.Element(xdoc.Root.Name).Element("Apartment");
            if (xel != null && !string.IsNullOrEmpty(xel.Value))
            {
                Autodesk.Revit.DB.Parameter p = pi.FirstOrDefault(e => e.IsShared && e.GUID == this.parameters.ApartmentNumber.Guid);

                if (p != null)
                {
                    p.Set(xel.Value);
                }
            }
        }

        private void SetHeter(IEnumerable<Autodesk.Revit.DB.Parameter> pi, XDocument xdoc)
        {
            XElement xel = xdoc.Element(xdoc.Root.Name).Element("Heter");
            if (xel != null && !string.IsNullOrEmpty(xel.Value))
            {
                Autodesk.Revit.DB.Parameter p = pi.FirstOrDefault(e => e.IsShared && e.GUID == this.parameters.State.Guid);

                if (p != null)
                {
                    p.Set(xel.Value);
                }
            }
        }

        /// <summary>
        /// Used for Residential areas. It writes the same OldFloorElevation parameter as
        /// SetHeight1, but reads the element named Height instead of Height1.
        /// </summary>
        private void SetHeight(IEnumerable<Autodesk.Revit.DB.Parameter> pi, XDocument xdoc)
        {
            XElement xel = xdoc.Element(xdoc.Root.Name).Element("Height");
            if (xel != null && !string.IsNullOrEmpty(xel.Value))
            {
                Autodesk.Revit.DB.Parameter p = pi.FirstOrDefault(e => e.IsShared && e.GUID == this.parameters.OldFloorElevation.Guid);

                if (p != null)
                {
                    p.Set(xel.Value);
                }
            }
        }

        private void SetHeight1(IEnumerable<Autodesk.Revit.DB.Parameter> pi, XDocument xdoc)
        {
            XElement xel = xdoc.Element(xdoc.Root.Name).Element("Height1");
            if (xel != null && !string.IsNullOrEmpty(xel.Value))
            {
                Autodesk.Revit.DB.Parameter p = pi.FirstOrDefault(e => e.IsShared && e.GUID == this.parameters.OldFloorElevation.Guid);

                if (p != null)
                {
                    p.Set(xel.Value);
                }
            }
        }

        /// <summary>
        /// Used for Industral areas. It writes AreaNumber into two places: the shared IdNumber
        /// parameter as an integer, and the built-in room number as text.
        /// </summary>
        private void SetNumberId(IEnumerable<Autodesk.Revit.DB.Parameter> pi, XDocument xdoc)
        {
            XElement xel = xdoc.Element(xdoc.Root.Name).Element("AreaNumber");
            if (xel != null && !string.IsNullOrEmpty(xel.Value))
            {
                Autodesk.Revit.DB.Parameter shareParam = pi.FirstOrDefault(e => e.IsShared && e.GUID == this.parameters.IdNumber.Guid);

                int number;
                // Only text that int.TryParse accepts reaches the shared parameter. For example,
                // "12" sets 12, while "12A" leaves IdNumber unchanged.
                if (shareParam != null && int.TryParse(xel.Value, out number))
                {
                    shareParam.Set(number);
                }
                // The built-in parameter is found by comparing the parameter's element id with the
                // BuiltInParameter.ROOM_NUMBER value. It receives the raw text whether or not
                // parsing succeeded, so "12A" still lands here.
                Autodesk.Revit.DB.Parameter freeParam = pi.FirstOrDefault(e => !e.IsShared && e.Id.IntegerValue == (int)BuiltInParameter.ROOM_NUMBER);
                freeParam?.Set(xel.Value);
            }
        }

        /// <summary>
        /// Writes the current usage code and category name. When UsageType/Code matches a category
        /// of the project type, both values come from that category. Otherwise the raw code is
        /// written, and the name comes from UsageType/Name if that element is present.
        /// </summary>
        private void SetUsageCode(IEnumerable<Autodesk.Revit.DB.Parameter> pi, XDocument xdoc)
        {
            // The ?. makes a missing UsageType behave the same as a missing Code, so nothing is
            // written.
            XElement xel = xdoc.Element(xdoc.Root.Name).Element("UsageType")?.Element("Code");

            if (xel != null && !string.IsNullOrEmpty(xel.Value))
            {
                Category category = Category.GetCategories(this.project.ProjectType).FirstOrDefault(e => e.Code == xel.Value);
                if (category != null)
                {
                    Autodesk.Revit.DB.Parameter p = pi.FirstOrDefault(e => e.IsShared && e.GUID == this.parameters.RoomCodeRenewed.Guid);

                    if (p != null)
                    {
                        p.Set(category.Code);
                    }
                    p = pi.FirstOrDefault(e => e.IsShared && e.GUID == this.parameters.RoomCategoryRenewed.Guid);

                    if (p != null)
                    {
                        p.Set(category.Name);
                    }
                }
                else
                {
                    Autodesk.Revit.DB.Parameter p = pi.FirstOrDefault(e => e.IsShared && e.GUID == this.parameters.RoomCodeRenewed.Guid);

                    if (p != null)
                    {
                        p.Set(xel.Value);
                    }
                    p = pi.FirstOrDefault(e => e.IsShared && e.GUID == this.parameters.RoomCategoryRenewed.Guid);

                    if (p != null)
                    {
                        // UsageType is known to exist here because its Code child was found. A
                        // missing or empty Name leaves the category parameter as it was.
                        xel = xdoc.Element(xdoc.Root.Name).Element("UsageType").Element("Name");
                        if (xel != null && !string.IsNullOrEmpty(xel.Value))
                        {
                            p.Set(xel.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors SetUsageCode for the previous usage. It reads UsageTypePrev and fills
        /// RoomCodeBefore and RoomCategoryBefore, using the same category lookup and raw-text
        /// fallback.
        /// </summary>
        private void SetPrevCode(IEnumerable<Autodesk.Revit.DB.Parameter> pi, XDocument xdoc)
        {
            XElement xel = xdoc.Element(xdoc.Root.Name).Element("UsageTypePrev")?.Element("Code");

            if (xel != null && !string.IsNullOrEmpty(xel.Value))
            {
                Category category = Category.GetCategories(this.project.ProjectType).FirstOrDefault(e => e.Code == xel.Value);
                if (category != null)
                {
                    Autodesk.Revit.DB.Parameter p = pi.FirstOrDefault(e => e.IsShared && e.GUID == this.parameters.RoomCodeBefore.Guid);

                    if (p != null)
                    {
                        p.Set(category.Code);
                    }
                    p = pi.FirstOrDefault(e => e.IsShared && e.GUID == this.parameters.RoomCategoryBefore.Guid);

                    if (p != null)
                    {
                        p.Set(category.Name);
                    }
                }
                else
                {
                    Autodesk.Revit.DB.Parameter p = pi.FirstOrDefault(e => e.IsShared && e.GUID == this.parameters.RoomCodeBefore.Guid);

                    if (p != null)
                    {
                        p.Set(xel.Value);
                    }
                    p = pi.FirstOrDefault(e => e.IsShared && e.GUID == this.parameters.RoomCategoryBefore.Guid);

                    if (p != null)
                    {
                        // UsageTypePrev exists at this point because its Code child was found
                        // above.
                        xel = xdoc.Element(xdoc.Root.Name).Element("UsageTypePrev").Element("Name");
                        if (xel != null && !string.IsNullOrEmpty(xel.Value))
                        {
                            p.Set(xel.Value);
                        }
                    }
                }
            }
        }
    }
}
