/*
 * Runs the import operations against an in-memory Document and checks what they return or leave
 * behind. Each test builds elements with the Fixture helpers and runs operations through an
 * Operator. RunOperation hands each result back through an out parameter, and its return value
 * carries the next call, so several runs chain on one line. The tests check results by reference,
 * by text and by what a collector finds in the document afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using Zenvavan.Operation;
using Zenvavan.TalvaVel.Tools.Import;
using Zenvavan.TalvaVel.Tools.Import.Cmd;
using Zenvavan.TalvaVel.Tools.Model;
using Zenvavan.TalvaVel.Tools.Model.Parameter;
using Zenvavan.TalvaVel.Tools.Setting.Model;
using static Zenvavan.Tests.Fixture;
using Parameter = Zenvavan.TalvaVel.Tools.Model.Parameter.Parameter;

namespace Zenvavan.Tests
{
    public class ImportCmdTests
    {
        /// <summary>
        /// xunit makes a new class instance for each test, so each test gets an empty document and
        /// its collectors never see another test's elements.
        /// </summary>
        private readonly Document doc = new Document();
        private readonly Operator pool = new Operator();

        [Fact]
        public void FailureHandlerDeletesWarningsAndRollsBackOnAnError()
        {
            var warning = new FailureMessageAccessor(new FailureDefinitionId(Guid.NewGuid()), FailureSeverity.Warning, "Area is not enclosed");
            var error = new FailureMessageAccessor(new FailureDefinitionId(Guid.NewGuid()), FailureSeverity.Error, "Lines overlap");
            var handler = new FailureHandler();

            // With only warnings in the commit, the handler deletes each warning from the accessor
            // and lets the commit continue, so no messages are left afterwards.
            var warnings = new FailuresAccessor(new[] { warning });
            Assert.Equal(FailureProcessingResult.Continue, handler.PreprocessFailures(warnings));
            Assert.Empty(warnings.GetFailureMessages());

            // Once an error is among the failures, the handler asks for a rollback. It keeps the
            // error's text and the severity's name, "Error", for the caller to report.
            Assert.Equal(FailureProcessingResult.ProceedWithRollBack, handler.PreprocessFailures(new FailuresAccessor(new[] { warning, error })));
            Assert.Equal("Lines overlap", handler.ErrorMessage);
            Assert.Equal("Error", handler.ErrorSeverity);
        }

        [Fact]
        public void GetAreaSchemeConcurrentFindsGrossBuilding()
        {
            // The first run happens before any scheme exists and must give null. The second run
            // follows the adding of Gross Building and must return that same object, not a copy.
            pool.RunOperation(new GetAreaSchemeConcurrent(doc), out AreaScheme none);
            AreaScheme gross = Scheme(doc, "Gross Building");
            pool.RunOperation(new GetAreaSchemeConcurrent(doc), out AreaScheme found);

            Assert.Null(none);
            Assert.Same(gross, found);
        }

        [Fact]
        public void GetAreaShemeDataFindsTheSchemeCarryingTheOtherProductsData()
        {
            AreaScheme own = Scheme(doc, "AAC");
            Zenvavan.Service.DataStorage.SetData(own, DataArea.Guid, new DataArea());
            // A scheme that carries only this add-in's own DataArea entity does not count. The
            // search gives null, and reading the other product's data from that scheme gives null
            // text.
            pool.RunOperation(new GetAreaShemeData(doc), out AreaScheme none).RunOperation(new GetEntityDataFromElement(doc, own), out string noText);

            AreaScheme gross = Scheme(doc, "Gross Building");
            SetOtherData(gross, "<TelAviv />");
            // Once the other product's entity is on a scheme, the search returns that scheme, and
            // reading its entity gives the XML back unchanged.
            pool.RunOperation(new GetAreaShemeData(doc), out AreaScheme found).RunOperation(new GetEntityDataFromElement(doc, found), out string text);

            Assert.Null(none);
            Assert.Null(noText);
            Assert.Same(gross, found);
            Assert.Equal("<TelAviv />", text);
        }

        [Fact]
        public void GetProjectParamSetChoosesTheSetByTheXmlRoot()
        {
            // Finds one parameter in a set by Guid. Single throws if the set lacks that parameter
            // or holds it twice, and either case fails the test.
            string Value(ProjectBaseParamSet set, Parameter definition) => set.Parameters.Single(e => e.Guid == definition.Guid).Value;
            ListOfParameters list = ListOfParameters.Get;

            // The XML root picks the set. ProjectTelAviv gives the Tel Aviv set (Industral),
            // JerusalemProject gives the Jerusalem set (Residential), Common gives the general set
            // (Project), and any other root, such as Haifa, gives null.
            pool.RunOperation(new GetProjectParamSet(doc, "<ProjectTelAviv><ProjName>Tower</ProjName><Date>2021-03-05</Date></ProjectTelAviv>"), out ProjectBaseParamSet telAviv)
                .RunOperation(new GetProjectParamSet(doc, "<JerusalemProject><ProjName>Hill</ProjName><Elevation>754</Elevation><BuildingHeight>30</BuildingHeight><LotArea>1200</LotArea><CoordinateX>219</CoordinateX><CoordinateY>631</CoordinateY><Date>someday</Date></JerusalemProject>"), out ProjectBaseParamSet jerusalem)
                .RunOperation(new GetProjectParamSet(doc, "<Common><ProjName>Plain</ProjName></Common>"), out ProjectBaseParamSet common)
                .RunOperation(new GetProjectParamSet(doc, "<Haifa><ProjName>Port</ProjName></Haifa>"), out ProjectBaseParamSet unknown);

            Assert.IsType<ProjectTel_AvivParamSet>(telAviv);
            Assert.Equal(ProjectType.Industral, telAviv.ProjectType);
            Assert.Equal("Tower", Value(telAviv, list.ProjectName));
            // The date is parsed and written back as a short date in the current culture, so
            // 2021-03-05 becomes 3/5/2021 under en-US.
            Assert.Equal(new DateTime(2021, 3, 5).ToShortDateString(), Value(telAviv, list.DateStart));

            Assert.IsType<ProjectJerusalemParamSet>(jerusalem);
            Assert.Equal(ProjectType.Residential, jerusalem.ProjectType);
            // Each Jerusalem element feeds one parameter. ProjName goes to ProjectName, Elevation
            // to OldAltitude0Level, BuildingHeight to HeightBuilding, LotArea to SiteArea,
            // CoordinateX and CoordinateY to OldX and OldY, and Date to DateStart. A date that
            // does not parse, such as "someday", is kept as text.
            Assert.Equal(new[] { "Hill", "754", "30", "1200", "219", "631", "someday" },
                new[] { list.ProjectName, list.OldAltitude0Level, list.HeightBuilding, list.SiteArea, list.OldX, list.OldY, list.DateStart }.Select(e => Value(jerusalem, e)));

            Assert.IsType<ProjectGeneralParamSet>(common);
            Assert.Equal(ProjectType.Project, common.ProjectType);
            Assert.Equal("Plain", Value(common, list.ProjectName));
            // The general XML has no Date, so DateStart ends up as an empty string rather than
            // null.
            Assert.Equal(string.Empty, Value(common, list.DateStart));

            Assert.Null(unknown);
        }

        [Fact]
        public void GetViewParamSetFillsTheViewSetOfTheProjectType()
        {
            string Value(ProjectBaseParamSet set, Parameter definition) => set.SetViewParams.Parameters.Single(e => e.Guid == definition.Guid).Value;
            ListOfParameters list = ListOfParameters.Get;
            var residential = new ProjectJerusalemParamSet();
            // This value is left over from an earlier plan. The Floor XML below has no
            // CoordinateX, and the assert expects OldX to be empty afterwards, so values missing
            // from the XML must not carry over from one plan to the next.
            residential.SetViewParams.Parameters.Single(e => e.Guid == list.OldX.Guid).Value = "from the last plan";
            var industral = new ProjectTel_AvivParamSet();

            pool.RunOperation(new GetViewParamSet(doc, "<Floor><FloorName>F1</FloorName><FloorNum>2</FloorNum><Height>3.2</Height><HeightAbs>757.2</HeightAbs><CoordinateY>631</CoordinateY></Floor>", residential))
                .RunOperation(new GetViewParamSet(doc, "<Floor><FloorName>B1</FloorName><Elevation>-3</Elevation><IsUnderground>false</IsUnderground><BuildingName>East</BuildingName></Floor>", industral));

            // For a residential project, FloorName goes to CacheNameFloor, FloorNum to
            // CacheNumberBuilding, Height to CacheFloorElevation, HeightAbs to CacheAltitude0Level
            // and CoordinateY to OldY.
            Assert.Equal(new[] { "F1", "2", "3.2", "757.2", "", "631" },
                new[] { list.CacheNameFloor, list.CacheNumberBuilding, list.CacheFloorElevation, list.CacheAltitude0Level, list.OldX, list.OldY }.Select(e => Value(residential, e)));
            // For an industral project, Elevation goes to CacheFloorElevation and BuildingName to
            // CacheNameBuilding. IsUnderground "false" is stored as "0".
            Assert.Equal(new[] { "B1", "-3", "0", "East" },
                new[] { list.CacheNameFloor, list.CacheFloorElevation, list.CacheIsUnderground, list.CacheNameBuilding }.Select(e => Value(industral, e)));
        }

        [Fact]
        public void GetViewTipFloorsLinksTheTypicalPlansByUid()
        {
            AreaScheme gross = Scheme(doc, "Gross Building");
            ViewPlan parent = Plan(doc, gross, "F2");
            ViewPlan typical = Plan(doc, gross, "F3");
            var plans = new[] { parent, typical };
            // The typical plan's UniqueId is written upper-case, so it only matches the element's
            // id if the comparison ignores case.
            string xml = "<Floor><ParentToPlansUidColl><string>" + typical.UniqueId.ToUpper() + "</string></ParentToPlansUidColl></Floor>";

            // The second run swaps the id for one that no plan has. With no typical plan found,
            // the operation gives null rather than an empty TypicalFloor.
            pool.RunOperation(new GetViewTipFloors(doc, xml, null, parent, plans), out TypicalFloor tip)
                .RunOperation(new GetViewTipFloors(doc, xml.Replace(typical.UniqueId.ToUpper(), "gone"), null, parent, plans), out TypicalFloor none);

            // ParentId is the parent plan's integer id, and TypicalIds holds only the plan that
            // was named in the XML.
            Assert.Equal(parent.Id.IntegerValue, tip.ParentId);
            Assert.Equal(new[] { typical.Id.IntegerValue }, tip.TypicalIds);
            Assert.Null(none);
        }

        [Fact]
        public void GetAreaSchemeMakesTheAacSchemeOnce()
        {
            Scheme(doc, "Gross Building");

            // The document holds only Gross Building. The first run adds a scheme named AAC, and
            // the second run returns that same scheme instead of making another, so the document
            // ends with two schemes.
            pool.RunOperation(new GetAreaScheme(doc), out AreaScheme made).RunOperation(new GetAreaScheme(doc), out AreaScheme again);

            Assert.Equal("AAC", made.Name);
            Assert.Same(made, again);
            Assert.Equal(2, new FilteredElementCollector(doc).OfClass(typeof(AreaScheme)).Count());
        }

        [Fact]
        public void CreateCopyAreaPlanGivesAFreeName()
        {
            AreaScheme aac = Scheme(doc, "AAC");
            ViewPlan plan = Plan(doc, Scheme(doc, "Gross Building"), "L1");

            // The names passed in are the ones already taken. With L1 taken the copy becomes
            // L1_copy_1, and with L1_copy_1 also taken the counter moves on to L1_copy_2.
            pool.RunOperation(new CreateCopyAreaPlan(doc, plan, aac, new[] { "L1" }), out ViewPlan first)
                .RunOperation(new CreateCopyAreaPlan(doc, plan, aac, new[] { "L1", "L1_copy_1" }), out ViewPlan second);

            Assert.Equal("L1_copy_1", first.Name);
            Assert.Equal("L1_copy_2", second.Name);
            // The copy belongs to the AAC scheme passed in and keeps the source plan's level.
            Assert.Same(aac, second.AreaScheme);
            Assert.Same(plan.GenLevel, second.GenLevel);
        }

        [Fact]
        public void CreateCopyAreasCopiesLinesAreasAndTags()
        {
            AreaScheme gross = Scheme(doc, "Gross Building");
            ViewPlan plan = Plan(doc, gross, "L1");
            ViewPlan aacPlan = Plan(doc, gross, "L1 AAC");
            ViewPlan empty = Plan(doc, gross, "L2");
            // The plan gets a sketch plane first, so that the four boundary lines below have a
            // plane to be drawn on.
            plan.SketchPlane = SketchPlane.Create(doc, plan.GenLevel.Id);
            for (int i = 0; i < 4; i++)
                doc.Create.NewAreaBoundaryLine(plan.SketchPlane, Line.CreateBound(XYZ.Zero, new XYZ(i, 1, 0)), plan);
            Area first = doc.Create.NewArea(plan, new UV(1, 2));
            Area second = doc.Create.NewArea(plan, new UV(5, 6));

            // The second run copies from a plan that has no areas, and the operation then gives
            // null rather than an empty dictionary.
            pool.RunOperation(new CreateCopyAreas(doc, plan, aacPlan), out Dictionary<Element, Area> copies)
                .RunOperation(new CreateCopyAreas(doc, empty, aacPlan), out Dictionary<Element, Area> none);

            // Collects every element owned by the target plan. There should be four lines, two
            // areas and two tags, and each tag is made without a leader.
            var owned = new FilteredElementCollector(doc, aacPlan.Id).ToElements();
            Assert.Equal(4, owned.OfType<CurveElement>().Count());
            Assert.Equal(2, owned.OfType<Area>().Count());
            Assert.All(owned.OfType<AreaTag>(), e => Assert.False(e.HasLeader));
            Assert.Equal(2, owned.OfType<AreaTag>().Count());
            // The keys are the source areas in the order they were made. Each copy keeps its
            // source's Y coordinate and is owned by the target plan.
            Assert.Equal(new Element[] { first, second }, copies.Keys);
            Assert.All(copies, e => Assert.Equal(((LocationPoint)e.Key.Location).Point.Y, ((LocationPoint)e.Value.Location).Point.Y));
            Assert.All(copies.Values, e => Assert.Equal(aacPlan.Id, e.OwnerViewId));
            Assert.Null(none);
        }

        [Theory]
        [InlineData(ProjectType.Residential)]
        [InlineData(ProjectType.Industral)]
        public void AreaXmlIsWrittenToTheAreaParameters(ProjectType type)
        {
            ViewPlan plan = Plan(doc, Scheme(doc, "Gross Building"), "L1");
            ViewPlan aacPlan = Plan(doc, Scheme(doc, "AAC"), "L1");
            // The area parameters read below only exist once their definitions are bound to the
            // Areas category, and this call is relied on to bind them for the given project type.
            BaseParamSet.SetParameterIntoProject(doc, type);
            ProjectBaseParamSet project = type == ProjectType.Residential ? (ProjectBaseParamSet)new ProjectJerusalemParamSet() : new ProjectTel_AvivParamSet();
            var areas = new Dictionary<Element, Area>();
            // Four source areas, each paired with a new target area. The first source carries a
            // full Area XML, the second only a usage type and a number, and the last two carry no
            // data from the other product.
            foreach (string xml in new[]
            {
                "<Area><UsageType><Code>2</Code><Name>Other</Name></UsageType><UsageTypePrev><Code>77</Code><Name>Lab</Name></UsageTypePrev><Height>3.00</Height><Height1>4.5</Height1><Heter>legal</Heter><Apartment>5</Apartment><AreaNumber>12</AreaNumber></Area>",
                "<Area><UsageType><Code>77</Code><Name>Lab</Name></UsageType><AreaNumber>12a</AreaNumber></Area>",
                null,
                null,
            })
            {
                Area source = doc.Create.NewArea(plan, new UV(0, 0));
                if (xml != null)
                    SetOtherData(source, xml);
                areas.Add(source, doc.Create.NewArea(aacPlan, new UV(0, 0)));
            }
            Area first = areas.Values.First(), second = areas.Values.ElementAt(1);
            ListOfParameters list = ListOfParameters.Get;
            // Gives null when the area lacks the parameter, so a missing binding fails the assert
            // instead of throwing.
            string Text(Area area, Parameter definition) => area.get_Parameter(definition.Guid)?.AsString();

            // The first operation turns the source-to-target pairs into a map keyed by text, and
            // the second reads that map to write parameters. Only the two areas whose sources
            // carry XML appear in the written result, in order.
            pool.RunOperation(new GetXmlDicAndAreas(doc, pool, areas), out Dictionary<string, Area> byXml)
                .RunOperation(new GetAreaParamSet(doc, byXml, project), out Dictionary<Element, IEnumerable<Parameter>> written);

            Assert.Equal(new[] { first, second }, written.Keys);
            // For code 2 the category name comes from the project type, Balcony for Residential
            // and Office for Industral, and the XML's own name, Other, is not used. The previous
            // usage type is copied as given.
            Assert.Equal("2", Text(first, list.RoomCodeRenewed));
            Assert.Equal(type == ProjectType.Residential ? "Balcony" : "Office", Text(first, list.RoomCategoryRenewed));
            Assert.Equal("77", Text(first, list.RoomCodeBefore));
            Assert.Equal("Lab", Text(first, list.RoomCategoryBefore));
            // For code 77 the XML name Lab is kept in both project types.
            Assert.Equal("77", Text(second, list.RoomCodeRenewed));
            Assert.Equal("Lab", Text(second, list.RoomCategoryRenewed));
            if (type == ProjectType.Residential)
            {
                // For Residential, Height goes to OldFloorElevation exactly as written ("3.00"
                // keeps its zeros), Heter goes to State and Apartment goes to ApartmentNumber.
                Assert.Equal(new[] { "3.00", "legal", "5" }, new[] { list.OldFloorElevation, list.State, list.ApartmentNumber }.Select(e => Text(first, e)));
            }
            else
            {
                // For Industral, Height1 (4.5) goes to OldFloorElevation instead of Height.
                // AreaNumber 12 is stored both as the integer IdNumber and as the room number
                // text.
                Assert.Equal("4.5", Text(first, list.OldFloorElevation));
                Assert.Equal(12, first.get_Parameter(list.IdNumber.Guid).AsInteger());
                Assert.Equal("12", first.get_Parameter(BuiltInParameter.ROOM_NUMBER).AsString());
                // The number "12a" does not give an IdNumber, but the room number keeps it.
                // AsInteger gives 0 both for a value of 0 and for a parameter never set, so this
                // assert cannot tell those two apart.
                Assert.Equal(0, second.get_Parameter(list.IdNumber.Guid).AsInteger());
                Assert.Equal("12a", second.get_Parameter(BuiltInParameter.ROOM_NUMBER).AsString());
            }
        }
    }
}
