/*
 * Helpers that set up what a test document needs: area schemes with given names, area plans that
 * each sit on a new level of their own, and an entity of the other product's schema that holds one
 * XML string on an element.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Xunit;

// The stand-in's schema registry and the shared parameter file are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zenvavan.Tests
{
    /// <summary>
    /// What a document that the other product worked on already holds.
    /// </summary>
    internal static class Fixture
    {
        private static readonly Guid otherSchema = new Guid("5c7e6677-6ca5-43df-8580-af8f2e0eb8bd");

        public static void SetOtherData(Element element, string xml)
        {
            // The schema is registered once for the whole process, so later calls find it by its
            // GUID and reuse it instead of building it again.
            Schema schema = Schema.Lookup(otherSchema);
            if (schema == null)
            {
                SchemaBuilder builder = new SchemaBuilder(otherSchema);
                builder.SetSchemaName("OtherProduct");
                builder.AddSimpleField("TCAD_REV_AArea", typeof(string));
                schema = builder.Finish();
            }
            Entity entity = new Entity(schema);
            // SetEntity replaces any entity of the same schema already on the element, so calling
            // this twice on one element leaves only the latest XML.
            entity.Set("TCAD_REV_AArea", xml);
            element.SetEntity(entity);
        }

        public static AreaScheme Scheme(Document doc, string name)
        {
            return new AreaScheme(doc) { Name = name };
        }

        /// <summary>
        /// The level gets the given name and elevation, and CreateAreaPlan names the plan after
        /// that level, so the returned plan's Name equals levelName.
        /// </summary>
        public static ViewPlan Plan(Document doc, AreaScheme scheme, string levelName, double elevation = 0)
        {
            Level level = Level.Create(doc, elevation);
            level.Name = levelName;
            return ViewPlan.CreateAreaPlan(doc, scheme.Id, level.Id);
        }
    }
}
