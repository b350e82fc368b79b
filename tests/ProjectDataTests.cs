/*
 * Exercises the area tools against a document per test: running the import command, binding shared
 * parameters by project type, storing and deleting area data, round-tripping a plan's parameter
 * view, and building a sheet from chosen plans. Most tests create their own plans and areas, then
 * push work through the Operator by chaining RunOperation calls. The overload with an out argument
 * hands the result of one step to the next. Assertions check both the returned objects and the
 * document's elements afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GalaSoft.MvvmLight.Ioc;
using Xunit;
using Zenvavan.Operation;
using Zenvavan.Service;
using Zenvavan.TalvaVel.Tools.Area.Cmd;
using Zenvavan.TalvaVel.Tools.Area.Model;
using Zenvavan.TalvaVel.Tools.Area.ViewModel;
using Zenvavan.TalvaVel.Tools.Cmd;
using Zenvavan.TalvaVel.Tools.Import;
using Zenvavan.TalvaVel.Tools.Import.Cmd;
using Zenvavan.TalvaVel.Tools.Model;
using Zenvavan.TalvaVel.Tools.Model.Parameter;
using Zenvavan.TalvaVel.Tools.Setting.Model;
using Autodesk.Revit.UI;
using static Zenvavan.Tests.Fixture;
using Parameter = Zenvavan.TalvaVel.Tools.Model.Parameter.Parameter;

namespace Zenvavan.Tests
{
    public class ProjectDataTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each Fact, so every test starts with its own
        /// document and operator.
        /// </summary>
        private readonly Document doc = new Document();
        private readonly Operator pool = new Operator();
        private readonly ListOfParameters list = ListOfParameters.Get;

        [Fact]
        public void TheCommandHandsTheDocumentAndTheAreaModelToTheImport()
        {
            var commandData = new ExternalCommandData { Application = new UIApplication { ActiveUIDocument = new UIDocument(doc) } };
            string message = null;

            // The command gets an empty element set. The test checks only its side effects: the
            // cached active document and the area view model held by the default SimpleIoc
            // container.
            new ImportConcurrentCommand().Execute(commandData, ref message, new ElementSet());

            Assert.Same(doc, CachedDocs.Active.Doc);
            Assert.NotNull(SimpleIoc.Default.GetInstance<Vm_area>().AreaCategories[0].AreaGroups[0]);
        }

        [Fact]
        public void SetParameterIntoProjectBindsTheTypesParametersToTheirCategories()
        {
            ViewPlan plan = Plan(doc, Scheme(doc, "AAC"), "L1");
            Area area = doc.Create.NewArea(plan, new UV(0, 0));
            // Both local functions sort names, so the comparisons below ignore the order in which
            // parameters were bound.
            IEnumerable<string> Shared(Element e) => e.Parameters.Where(p => p.IsShared).Select(p => p.Definition.Name).OrderBy(n => n);
            IEnumerable<string> Names(params Parameter[] definitions) => definitions.Select(e => e.Name).OrderBy(n => n);

            BaseParamSet.SetParameterIntoProject(doc, ProjectType.Residential);

            // For Residential, seven definitions land on project information, seven on the plan
            // and eight on the area. OldX and OldY are bound to both project information and the
            // plan.
            Assert.Equal(Names(list.ProjectName, list.SiteArea, list.OldAltitude0Level, list.HeightBuilding, list.OldX, list.OldY, list.DateStart), Shared(doc.ProjectInformation));
            Assert.Equal(Names(list.CacheNameFloor, list.CacheNumberBuilding, list.CacheFloorElevation, list.CacheAltitude0Level, list.OldX, list.OldY, list.CacheListTypicalLevels), Shared(plan));
            Assert.Equal(Names(list.RoomCodeRenewed, list.RoomCategoryRenewed, list.RoomCodeBefore, list.RoomCategoryBefore, list.OldFloorElevation, list.State, list.ApartmentNumber, list.IdNumber), Shared(area));

            // Set reports whether the value was written. Writing OldX on project information
            // leaves the plan's OldX empty, where a null read counts as empty.
            Assert.True(new Parameter { Guid = list.OldX.Guid, Value = "219" }.Set(doc.ProjectInformation));
            Assert.Equal("219", doc.ProjectInformation.get_Parameter(list.OldX.Guid).AsString());
            Assert.Equal(string.Empty, plan.get_Parameter(list.OldX.Guid).AsString() ?? string.Empty);
            // State is bound only to areas, so setting it on a plan is expected to return false.
            // IdNumber on an area is also expected to return false.
            Assert.False(new Parameter { Guid = list.State.Guid, Value = "legal" }.Set(plan));
            Assert.False(new Parameter { Guid = list.IdNumber.Guid, Value = "7" }.Set(area));
        }

        [Fact]
        public void StoredDataAreaComesBackWholeUntilTheAacProjectIsDeleted()
        {
            ViewPlan aacPlan = Plan(doc, Scheme(doc, "AAC"), "L1");
            ViewPlan grossPlan = Plan(doc, Scheme(doc, "Gross Building"), "L1");
            Area aacArea = doc.Create.NewArea(aacPlan, new UV(0, 0));
            // One user area id, one scheme id mapped to 3, and one typical floor with parent 8 and
            // typical ids 9 and 10.
            var data = new DataArea
            {
                ProjectType = ProjectType.Residential,
                UserAreaIds = { aacPlan.Id.IntegerValue },
                AreaSchemeIds = { [aacPlan.AreaScheme.Id.IntegerValue] = 3 },
                TypicalFloors = { new TypicalFloor { ParentId = 8, TypicalIds = { 9, 10 } } },
            };

            // The order matters: the data is written and read back as stored, the area plans are
            // listed, and both feed DeleteAACProject. A final read shows what remains after
            // deletion.
            pool.RunOperation(new SetDataArea(doc, data)).RunOperation(new GetDataArea(doc, DataArea.Guid), out DataArea stored)
                .RunOperation(new GetAreaPlans(doc), out IEnumerable<ViewPlan> plans)
                .RunOperation(new DeleteAACProject(doc, stored, plans)).RunOperation(new GetDataArea(doc, DataArea.Guid), out DataArea deleted);

            // Stored is a separate object read back from the document, yet every field survives
            // the round trip.
            Assert.NotSame(data, stored);
            Assert.Equal(ProjectType.Residential, stored.ProjectType);
            Assert.Equal(data.UserAreaIds, stored.UserAreaIds);
            Assert.Equal(data.AreaSchemeIds, stored.AreaSchemeIds);
            Assert.Equal(8, stored.TypicalFloors.Single().ParentId);
            Assert.Equal(new[] { 9, 10 }, stored.TypicalFloors.Single().TypicalIds);
            // GetAreaPlans returns both plans in creation order, the AAC plan first.
            Assert.Equal(new[] { aacPlan, grossPlan }, plans);
            // Deletion removes the AAC plan and its area, keeps the Gross Building plan, and
            // resets the stored project type to Undefined.
            Assert.Null(doc.GetElement(aacPlan.Id));
            Assert.Null(doc.GetElement(aacArea.Id));
            Assert.Same(grossPlan, doc.GetElement(grossPlan.Id));
            Assert.Equal(ProjectType.Undefined, deleted.ProjectType);
        }

        [Fact]
        public void DataViewStartsFromThePlansParametersAndIsWrittenBackIntoThem()
        {
            ViewPlan plan = Plan(doc, Scheme(doc, "AAC"), "L1");
            BaseParamSet.SetParameterIntoProject(doc, ProjectType.Industral);
            new Parameter { Guid = list.CacheNameFloor.Guid, Value = "F1" }.Set(plan);

            pool.RunOperation(new GetDataView(plan), out DataView current);
            // This edit lives only in the in-memory view until SetDataView writes it back to the
            // plan.
            current.Parameters[list.CacheNameFloor.Guid] = "F1,F2";
            pool.RunOperation(new SetDataView(plan, current)).RunOperation(new GetDataView(plan), out DataView stored);

            // After the Industral binding, the view's keys are exactly these five definitions.
            Assert.Equal(new[] { list.CacheNameFloor, list.CacheFloorElevation, list.CacheIsUnderground, list.CacheNameBuilding, list.CacheListTypicalLevels }.Select(e => e.Guid).OrderBy(e => e),
                current.Parameters.Keys.OrderBy(e => e));
            Assert.Equal("F1,F2", plan.get_Parameter(list.CacheNameFloor.Guid).AsString());
            Assert.Equal(current.Parameters, stored.Parameters);
        }

        [Fact]
        public void SheetsOfferOnlyListedPlansOnNoSheetAndShowTheSelectedOnes()
        {
            AreaScheme aac = Scheme(doc, "AAC");
            // Listed is in UserAreaIds and on no sheet. Unlisted is missing from UserAreaIds.
            // Shown is listed but gets placed on a sheet below.
            ViewPlan listed = Plan(doc, aac, "L1"), unlisted = Plan(doc, aac, "L2"), shown = Plan(doc, aac, "L3");
            ViewSheet sheet = ViewSheet.Create(doc, ElementId.InvalidElementId);
            Viewport.Create(doc, sheet.Id, shown.Id, XYZ.Zero);
            var data = new DataArea { UserAreaIds = { listed.Id.IntegerValue, shown.Id.IntegerValue } };

            // Only plans that are listed and not yet on a sheet come back as items. Every returned
            // item is then selected.
            pool.RunOperation(new GetAvalableAacPlans(doc, new[] { listed, unlisted, shown }, data), out IEnumerable<Item> items);
            foreach (Item item in items)
                item.IsSelect = true;
            pool.RunOperation(new CreateViewSheet(doc, data, pool, items, "AAC_S1"), out ViewSheet created);

            Assert.Equal(new[] { listed.Id.IntegerValue }, items.Select(e => e.Id));
            Assert.Equal("AAC_S1", created.Name);
            // The new sheet carries exactly one viewport, showing the listed plan.
            Assert.Equal(new[] { listed.Id }, created.GetAllViewports().Select(e => ((Viewport)doc.GetElement(e)).ViewId));
        }
    }
}
