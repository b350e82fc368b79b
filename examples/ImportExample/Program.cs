using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Zenvavan.TalvaVel.Tools.Import;

namespace ImportExample
{
    /// <summary>
    /// Does Revit's part: a stand-in document and command data, the command called, its result printed.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            var commandData = new ExternalCommandData
            {
                Application = new UIApplication { ActiveUIDocument = new UIDocument(new Document()) },
            };
            string message = string.Empty;

            Result result = new ImportConcurrentCommand().Execute(commandData, ref message, new ElementSet());

            Console.WriteLine("Result: " + result + (message.Length > 0 ? " (" + message + ")" : string.Empty));
        }
    }
}
