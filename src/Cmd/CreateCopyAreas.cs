/*
 * Copies the area boundary lines and areas of a source plan into a target area plan. Each boundary
 * line's curve is redrawn on the target, then a new area and a tag without a leader are placed at
 * each source area's location point. The result maps each source area element to its new area.
 * When the source has no boundary lines, nothing is created and the map stays null, even if the
 * source holds areas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenvavan.Operation;
using Zenvavan.Operation.Utility;
using Autodesk.Revit.DB;


namespace Zenvavan.TalvaVel.Tools.Import.Cmd
{
    public class CreateCopyAreas : IOperation<Dictionary<Element, Autodesk.Revit.DB.Area>>
    {
        #region Field
        private readonly Document doc;
        private readonly ViewPlan plan;
        private readonly ViewPlan aacPlan;
        #endregion
        #region ctor
        public CreateCopyAreas(Document doc, ViewPlan plan, ViewPlan aacPlan)
        {
            this.doc = doc;
            this.plan = plan;
            this.aacPlan = aacPlan;
        }
        #endregion
        #region interface
        public Status Set(out Dictionary<Element, Autodesk.Revit.DB.Area> param)
        {
            param = null;
            IList<Element> areas = new FilteredElementCollector(doc, plan.Id)
                                .OfClass(typeof(SpatialElement))
                                .OfCategory(BuiltInCategory.OST_Areas)
                                .ToElements();
            // The query is deferred, so Count runs the collector once and the foreach below runs
            // it again.
            var curves = from e in new FilteredElementCollector(doc, plan.Id)
                                                     .OfClass(typeof(CurveElement))
                                                     .OfCategory(BuiltInCategory.OST_AreaSchemeLines)
                         select e as CurveElement;
            if (curves.Count() > 0)
            {
                // Boundary lines are drawn before areas are placed, so each new area fills a
                // closed region at its point. A new plan has no sketch plane until one is set.
                if (aacPlan.SketchPlane == null)
                    aacPlan.SketchPlane = SketchPlane.Create(doc, aacPlan.GenLevel.Id);
                foreach (CurveElement curve in curves)
                {
                    doc.Create.NewAreaBoundaryLine(aacPlan.SketchPlane, curve.GeometryCurve, aacPlan);
                }
                Dictionary<Element, Autodesk.Revit.DB.Area> values = new Dictionary<Element, Autodesk.Revit.DB.Area>();
                foreach (Element area in areas)
                {
                    LocationPoint lp = area.Location as LocationPoint;
                    // Only X and Y of the source point are used, so the new area lands at the same
                    // plan position on the target's level. The tag is placed at that same point
                    // with its leader turned off.
                    Autodesk.Revit.DB.Area aacArea = doc.Create.NewArea(aacPlan, new UV(lp.Point.X, lp.Point.Y));
                    AreaTag tag = doc.Create.NewAreaTag(aacPlan, aacArea, new UV(lp.Point.X, lp.Point.Y));
                    tag.HasLeader = false;
                    // Add throws on a repeated key. Each source element comes from a single
                    // collector pass, so every key here is distinct.
                    values.Add(area, aacArea);
                }
                param = values;
            }
            return Status.Run();
        }
        #endregion
    }
}
