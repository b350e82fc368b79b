/*
 * Imports the area plans of a marked area scheme into the project's AAC data as one undoable step,
 * and only proceeds when a license value received over the messenger equals 1. It may first delete
 * an existing AAC project. It then reads the scheme's XML into a parameter set and writes project
 * parameters. Next it copies each marked plan, lowest first, into a new area scheme, together with
 * its areas and view parameters, and records typical floors. Finally it builds sheets and saves
 * DataArea. Every step runs as a link in one Operator chain. The lambdas share locals such as
 * data, planCopies, typicalFloors, areas, the error lists and the single Transaction tr, which is
 * committed and restarted mid-chain many times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Zenvavan.Operation;
using Zenvavan.TalvaVel.Tools.Area.Cmd;
using Zenvavan.TalvaVel.Tools.Area.Model;
using Zenvavan.TalvaVel.Tools.Area.ViewModel;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Zenvavan.Service;
using System.Windows;
using Zenvavan.TalvaVel.Tools.Localization;
using Zenvavan.TalvaVel.Tools.Model;
using Zenvavan.TalvaVel.Tools.Cmd;
using Zenvavan.TalvaVel.Tools.Import.Cmd;
using Zenvavan.TalvaVel.Tools.Model.Parameter;
using Zenvavan.TalvaVel.Tools.Setting.Model;
using Parameter = Zenvavan.TalvaVel.Tools.Model.Parameter.Parameter;

namespace Zenvavan.TalvaVel.Tools.Import
{
    /// <summary>
    /// Command that performs the whole import in Execute and places all document changes under one
    /// TransactionGroup.
    /// </summary>
    public class AppImportConcurrent : ICommand
    {
        /// <summary>
        /// Runs the import once per call; the early returns inside the lambda leave without saving
        /// anything and skip the final messenger notification.
        /// </summary>
        public void Execute()
        {
            // The Operator is disposed when Execute ends, so every RunOperation chain, including
            // the nested parentCmd, typsCmd and sheetCmd calls, must finish inside this block.
            using (var pool = new Operator())
            {
                CachedDocs.RunExt(docs =>
                {
                    // The license value is pulled by sending a callback: any recipient registered
                    // for Action<int> invokes it with its value. If nothing is registered, lic
                    // stays 0 and the import silently stops.
                    int lic = 0;
                    Messenger.Default.Send(new Action<int>(value => lic = value));

                    // Only the exact value 1 lets the import run; 0, 2 or any other value returns
                    // before a transaction group is opened.
                    if (lic != 1)
                        return;

                    // The group collects every inner transaction, so the rollbacks below discard
                    // the whole import and Assimilate at the end merges it into a single undo
                    // entry.
                    using (var trg = new TransactionGroup(docs.Doc, MyAppResource._trLoadParameters))
                    {
                        trg.Start();

                        // проверка, что AAC парметры еще не назначены. если назначены, то спросить, хотят ли они переназначить, а потом, все данные удалить.

                        DataArea data;
                        // Reads the stored AAC state for this document. Its ProjectType tells
                        // whether an AAC project already exists, and the same object is filled in
                        // and saved by SetDataArea near the end.
                        pool.RunOperation(new GetDataArea(docs.Doc, DataArea.Guid), out data);

                        // Any type other than Undefined means AAC data is already assigned, so the
                        // user must agree to delete it before the import can continue.
                        if (data.ProjectType != ProjectType.Undefined)
                        {
                            if (System.Windows.MessageBox.Show("AAC project is already assigned to the project. Do you want to delete the AAC project and all the data of this project to continue?", MyAppResource.attention, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                            {
                                using (var tr = new Transaction(docs.Doc, MyAppResource._trLoadParameters))
                                {
                                    tr.Start();

                                    IEnumerable<ViewPlan> allPlans;
                                    // Area plans are collected first because DeleteAACProject
                                    // needs them together with data. The deletion is committed in
                                    // its own transaction so that the later steps work on a
                                    // cleared project.
                                    pool.RunOperation(new GetAreaPlans(docs.Doc), out allPlans).RunOperation(new DeleteAACProject(docs.Doc, data, allPlans));

                                    tr.Commit();
                                }
                            }
                            else
                            {
                                // Declining leaves the project untouched: nothing inside the group
                                // has been committed yet, so the rollback undoes nothing and the
                                // method returns.
                                trg.RollBack();
                                return;
                            }
                        }

                        AreaScheme areaScheme;
                        // The source is the area scheme that carries the import data; null means
                        // there is nothing to import.
                        pool.RunOperation(new GetAreaShemeData(docs.Doc), out areaScheme);

                        if (areaScheme == null)
                        {
                            System.Windows.MessageBox.Show("The operation is canceled. No data found. Select the following:\n\n- Import all plans of the selected area scheme, Auto Area Calculation panel > Area Calculation > Context menu: Import Area Scheme\n\n- Import selected plans to your building, Auto Area Calculation panel > Building... > Context menu: Import Floor Plan", MyAppResource.attention);
                            trg.RollBack();
                            return;
                        }

                        IEnumerable<ViewPlan> allAreaPlans;
                        pool.RunOperation(new GetAreaPlans(docs.Doc), out allAreaPlans);

                        // The filter is lazy, so it runs again on each enumeration (Count,
                        // OrderBy, GetViewTipFloors). A plan qualifies when one of its entities
                        // has a valid schema that declares the TCAD_REV_AArea field.
                        var viewsPlan = allAreaPlans.Where(e =>
                        {
                            foreach (Guid guidSchema in e.GetEntitySchemaGuids())
                            {
                                Schema schema = Schema.Lookup(guidSchema);
                                if (schema.IsValidObject == true && e.GetEntity(schema).IsValidObject == true && schema.GetField("TCAD_REV_AArea")?.IsValidObject == true)
                                    return true;
                            }
                            return false;
                        });
                        // With no marked plans the import stops here and shows the same guidance
                        // as for a missing area scheme.
                        if (viewsPlan.Count() == 0)
                        {
                            System.Windows.MessageBox.Show("The operation is canceled. No area plans found. Select the following:\n\n- Import all plans of the selected area scheme, Auto Area Calculation panel > Area Calculation > Context menu: Import Area Scheme\n\n- Import selected plans to your building, Auto Area Calculation panel > Building... > Context menu: Import Floor Plan", MyAppResource.attention);
                            return;
                        }

                        string xml;
                        // The scheme's entity XML is parsed into the project parameter set. That
                        // set's ProjectType is copied into data before any parameter is written,
                        // because SetParameterIntoProject below depends on it.
                        pool.RunOperation(new GetEntityDataFromElement(docs.Doc, areaScheme), out xml).RunOperation(new GetProjectParamSet(docs.Doc, xml), out ProjectBaseParamSet project).
                            RunOperation(projectTypeCmd =>
                            {
                                data.ProjectType = project.ProjectType;
                            });

                        #region Заргрузка Project

                        using (var tr = new Transaction(docs.Doc, MyAppResource._trLoadParameters))
                        {
                            // The failure preprocessor and clear-after-rollback are attached to
                            // the options object. The same object is applied again before every
                            // restart of tr, because each Start relies on the options set
                            // beforehand.
                            FailureHandlingOptions failureHandlingOptions = tr.GetFailureHandlingOptions();
                            FailureHandler failureHandler = new FailureHandler();
                            failureHandlingOptions.SetFailuresPreprocessor(failureHandler);
                            failureHandlingOptions.SetClearAfterRollback(true);
                            tr.SetFailureHandlingOptions(failureHandlingOptions);
                            tr.Start();

                            // Creates or binds the project parameters that belong to the chosen
                            // project type; this must come before the values are set further down.
                            BaseParamSet.SetParameterIntoProject(docs.Doc, data.ProjectType);

                            AreaScheme areaSchemeNew;
                            // Obtains the area scheme that receives all copied plans. It is
                            // committed right away so the copies made in the next transaction can
                            // reference it.
                            pool.RunOperation(new GetAreaScheme(docs.Doc), out areaSchemeNew);

                            tr.Commit();

                            failureHandlingOptions.SetFailuresPreprocessor(failureHandler);
                            failureHandlingOptions.SetClearAfterRollback(true);
                            tr.SetFailureHandlingOptions(failureHandlingOptions);
                            tr.Start();

                            // Collects the distinct names of parameters whose values could not be
                            // written to Project Information; they are reported once at the end.
                            List<string> listProjectError = new List<string>();

                            foreach (Parameter param in project.Parameters)
                            {
                                if (param.Set(docs.Doc.ProjectInformation) == false)
                                {
                                    if (listProjectError.Contains(param.Name) == false)
                                        listProjectError.Add(param.Name);
                                }
                            }

                            List<string> namesAllAreaPlans = allAreaPlans.Select(e => e.Name).ToList();

                            // Maps each source element to its copied Area, merged across all
                            // plans. Dictionary.Add throws if the same source element comes back
                            // from two plans.
                            Dictionary<Element, Autodesk.Revit.DB.Area> areas = new Dictionary<Element, Autodesk.Revit.DB.Area>();

                            // Maps each source plan to its copy; typical-floor ids and sheet
                            // viewports are translated through it later.
                            Dictionary<ViewPlan, ViewPlan> planCopies = new Dictionary<ViewPlan, ViewPlan>();

                            List<TypicalFloor> typicalFloors = new List<TypicalFloor>();

                            // Plans are processed from the lowest view origin upwards. The same
                            // lazy ordering is handed to GetViewTipFloors, so typical floors are
                            // judged in that order.
                            var sortedPlans = viewsPlan.OrderBy(e => e.Origin.Z);

                            List<string> listPlanError = new List<string>();

                            foreach (ViewPlan plan in sortedPlans)
                            {
                                DataView dataView;
                                pool.RunOperation(new GetDataView(plan), out dataView);

                                // Clears the cached parameter values stored on the source plan
                                // before it is copied, and writes the emptied DataView back.
                                dataView.Parameters = new Dictionary<Guid, string>();
                                pool.RunOperation(new SetDataView(plan, dataView));

                                #region new plane

                                // работа с соответсвиями (присваивание имени d)

                                string planXml;
                                // The chain for one plan: read its XML, copy it into the new
                                // scheme, register the scheme in the group, detect a typical
                                // floor, record the copy, apply view parameters, commit, then copy
                                // the areas.
                                pool.RunOperation(new GetEntityDataFromElement(docs.Doc, plan), out planXml).                            // получаем матчи для родительского плана
                                    RunOperation(new CreateCopyAreaPlan(docs.Doc, plan, areaSchemeNew, namesAllAreaPlans), out ViewPlan aacPlan).     // работа с формированием копирта типового этажа
                                     RunOperation(baseGroupCmd =>     //сбор данных об использованных схемах и назначение к определенной группе.
                                     {
                                         // Always takes the first group of the first area category
                                         // in the view model, so every plan updates the same group
                                         // object; an empty collection here would throw.
                                         BaseGroup bGroup = SimpleIoc.Default.
                                             GetInstance<Vm_area>().
                                             AreaCategories[0].
                                             AreaGroups[0];
                                         bGroup.AreaSchemeId = areaSchemeNew.Id.IntegerValue;
                                         bGroup.SchemeName = areaSchemeNew.Name;

                                         // Each copied plan id is registered only once. The scheme
                                         // order and the view template are set only on first
                                         // registration, so repeated ids do not reapply them.
                                         if (data.UserAreaIds.Contains(aacPlan.Id.IntegerValue) == false)
                                         {
                                             data.UserAreaIds.Add(aacPlan.Id.IntegerValue);

                                             bGroup.AreaSchemeId = areaSchemeNew.Id.IntegerValue;
                                             bGroup.Name = bGroup.SchemeName = areaSchemeNew.Name;
                                             // Keys scheme ids to the group's Order, overwriting
                                             // an existing entry instead of adding a duplicate
                                             // key.
                                             if (data.AreaSchemeIds.ContainsKey(areaSchemeNew.Id.IntegerValue) == true)
                                                 data.AreaSchemeIds[areaSchemeNew.Id.IntegerValue] = bGroup.Order;
                                             else
                                                 data.AreaSchemeIds.Add(areaSchemeNew.Id.IntegerValue, bGroup.Order);

                                             SetTemplateIdsToFloor(docs.Doc, data, aacPlan);
                                         }
                                     }).
                                        RunOperation(new GetViewTipFloors(docs.Doc, planXml, project, plan, sortedPlans), out TypicalFloor typicalFloor).
                                        RunOperation(typsCmd =>   // работа с имени этажей, высот и списка полниных этажей
                                        {
                                            // GetViewTipFloors yields null for a plan that is not
                                            // the parent of a typical-floor set; such plans are
                                            // left out of the list.
                                            if (typicalFloor != null)
                                                typicalFloors.Add(typicalFloor);

                                        }).
                                        RunOperation(planCopiesCmd =>
                                        {
                                            namesAllAreaPlans.Add(aacPlan.Name);

                                            planCopies.Add(plan, aacPlan);
                                        }).

                                         RunOperation(new GetViewParamSet(docs.Doc, planXml, project)).
                                        RunOperation(viewParamsCmd =>                                                        //добавление системных параметров и отметка о первом запуске этажа
                                        {
                                            // Writes the view-level parameters onto the copy. A
                                            // failing parameter is recorded by name once, even if
                                            // it fails on several plans.
                                            foreach (Parameter param in project.SetViewParams.Parameters)
                                            {
                                                if (param.Set(aacPlan) == false)
                                                {
                                                    if (listPlanError.Contains(param.Name) == false)
                                                        listPlanError.Add(param.Name);
                                                }
                                            }

                                            // Commits the copy and its parameters before the areas
                                            // are copied, then restarts tr with the same failure
                                            // options so CreateCopyAreas runs in a fresh
                                            // transaction.
                                            tr.Commit();

                                            failureHandlingOptions.SetFailuresPreprocessor(failureHandler);
                                            failureHandlingOptions.SetClearAfterRollback(true);
                                            tr.SetFailureHandlingOptions(failureHandlingOptions);
                                            tr.Start();
                                        }).
                                        RunOperation(new CreateCopyAreas(docs.Doc, plan, aacPlan), out Dictionary<Element, Autodesk.Revit.DB.Area> areasNew);
                                // A null result means the plan had no areas to copy; otherwise
                                // every pair is merged into the overall map.
                                if (areasNew != null)
                                    foreach (KeyValuePair<Element, Autodesk.Revit.DB.Area> dicElements in areasNew)
                                    {
                                        areas.Add(dicElements.Key, dicElements.Value);
                                    }

                                #endregion new plane
                            }

                            // Commits all plan and area copies before the typical-floor and sheet
                            // steps begin, then restarts the transaction with the same options.
                            tr.Commit();

                            failureHandlingOptions.SetFailuresPreprocessor(failureHandler);
                            failureHandlingOptions.SetClearAfterRollback(true);
                            tr.SetFailureHandlingOptions(failureHandlingOptions);
                            tr.Start();

                            Dictionary<string, Autodesk.Revit.DB.Area> newAreas;
                            Dictionary<Element, IEnumerable<Parameter>> newDataAreas;

                            pool.
                                RunOperation(parentCmd =>
                                {
                                    // Replaces any previous typical-floor list. Only sets rebuilt
                                    // from this import's copies are stored.
                                    data.TypicalFloors = new List<TypicalFloor>();

                                    foreach (var typicalFloor in typicalFloors)
                                    {
                                        // Translates the parent's source id into its copied plan
                                        // through planCopies.
                                        var parent = planCopies.
                                            FirstOrDefault(e => e.Key.Id.IntegerValue == typicalFloor.ParentId).Value;

                                        var aacTypicals = new List<ViewPlan>();

                                        foreach (var id in typicalFloor.TypicalIds)
                                        {
                                            // Only a typical id that has a copy is added.
                                            ViewPlan copy = planCopies.FirstOrDefault(e => e.Key.Id.IntegerValue == id).Value;
                                            if (copy != null)
                                                aacTypicals.Add(copy);
                                        }
                                        // A typical floor is stored only when at least one member
                                        // was copied. Both its parent and member ids are stored as
                                        // copy ids, not source ids.
                                        if (aacTypicals.Count > 0)
                                        {
                                            data.TypicalFloors.Add(new TypicalFloor()
                                            {
                                                ParentId = parent.Id.IntegerValue,
                                                TypicalIds = aacTypicals.Select(e => e.Id.IntegerValue).ToList(),
                                            });

                                            // Caches the typical floor's elevations and plan names
                                            // on the parent copy and renames it. This runs as a
                                            // nested operation so it can reuse the parent
                                            // DataView.
                                            parentCmd.RunOperation(typsCmd =>
                                            {
                                                //назначение Cash_ListTypicalLevels. Фиксация высот полных этажей.
                                                List<ViewPlan> aacFloors = new List<ViewPlan>();
                                                aacFloors.AddRange(aacTypicals);
                                                aacFloors.Add(parent);

                                                // The members and the parent are sorted by view
                                                // origin height, so names and elevations list from
                                                // the bottom up. The list always holds the parent,
                                                // so the trailing-comma trim never sees an empty
                                                // string.
                                                List<ViewPlan> sortedFloors = aacFloors.OrderBy(e => e.Origin.Z).ToList();

                                                string names = string.Empty;
                                                foreach (ViewPlan e in sortedFloors)
                                                    names += e.Name + ",";
                                                names = names.Substring(0, names.Length - 1);

                                                string namesLevel = string.Empty;
                                                foreach (Level e in sortedFloors.Select(e => e.GenLevel))
                                                {
                                                    // The level elevation is divided by 1000 before
                                                    // Util.FootToMm, so the cached value is one
                                                    // thousandth of that conversion.
                                                    double elevation = Util.FootToMm(e.Elevation / 1000);
                                                    // Values within ±0.000001 become "0.00"; otherwise
                                                    // the number is formatted with two decimals and
                                                    // commas become dots, for example 3.5 becomes
                                                    // "3.50".
                                                    string elevationText = (elevation > -0.000001 && elevation < 0.000001) ? "0.00" : elevation.ToString("N2").Replace(',', '.');

                                                    // Drops one trailing zero, so "3.50" becomes "3.5"
                                                    // and "0.00" becomes "0.0", while "3.25" is
                                                    // unchanged.
                                                    elevationText = elevationText.Last() == '0' ? elevationText.Substring(0, elevationText.Length - 1) : elevationText;

                                                    namesLevel += elevationText + ",";
                                                }
                                                namesLevel = namesLevel.Substring(0, namesLevel.Length - 1);

                                                DataView dataView;
                                                typsCmd.RunOperation(new GetDataView(parent), out dataView);
                                                // Only keys the DataView already holds are replaced;
                                                // a cache key that is absent stays absent, so
                                                // nothing new is added.
                                                if (dataView.Parameters.ContainsKey(ListOfParameters.Get.CacheFloorElevation.Guid) == true)
                                                {
                                                    dataView.Parameters.Remove(ListOfParameters.Get.CacheFloorElevation.Guid);
                                                    dataView.Parameters.Add(ListOfParameters.Get.CacheFloorElevation.Guid, namesLevel);
                                                }
                                                if (dataView.Parameters.ContainsKey(ListOfParameters.Get.CacheListTypicalLevels.Guid) == true)
                                                {
                                                    dataView.Parameters.Remove(ListOfParameters.Get.CacheListTypicalLevels.Guid);
                                                    dataView.Parameters.Add(ListOfParameters.Get.CacheListTypicalLevels.Guid, names);
                                                }
                                                // The parent's description is renamed only when the
                                                // floor-name cache key exists. That rename runs in
                                                // its own committed transaction, so an exception
                                                // rolls back just the rename before tr is started
                                                // again.
                                                if (dataView.Parameters.ContainsKey(ListOfParameters.Get.CacheNameFloor.Guid) == true)
                                                {
                                                    dataView.Parameters.Remove(ListOfParameters.Get.CacheNameFloor.Guid);
                                                    dataView.Parameters.Add(ListOfParameters.Get.CacheNameFloor.Guid, names);

                                                    tr.Commit();
                                                    try
                                                    {
                                                        failureHandlingOptions.SetFailuresPreprocessor(failureHandler);
                                                        failureHandlingOptions.SetClearAfterRollback(true);
                                                        tr.SetFailureHandlingOptions(failureHandlingOptions);
                                                        tr.Start();
                                                        parent.get_Parameter(BuiltInParameter.VIEW_DESCRIPTION).Set(names);  // Изменение имени этажа. 
                                                        tr.Commit();
                                                    }

                                                    catch
                                                    {
                                                        tr.RollBack();
                                                    }

                                                    failureHandlingOptions.SetFailuresPreprocessor(failureHandler);
                                                    failureHandlingOptions.SetClearAfterRollback(true);
                                                    tr.SetFailureHandlingOptions(failureHandlingOptions);
                                                    tr.Start();
                                                }
                                                // Writes the updated cache values back to the parent
                                                // copy.
                                                typsCmd.RunOperation(new SetDataView(parent, dataView));
                                            });
                                        }
                                    }
                                }).
                                RunOperation(new GetXmlDicAndAreas(docs.Doc, pool, areas), out newAreas).
                                RunOperation(new GetAreaParamSet(docs.Doc, newAreas, project), out newDataAreas).
                                RunOperation(sheetCmd =>
                                {
                                    // The sheets are materialised into a list so new sheets
                                    // created inside the loop do not change the sequence being
                                    // enumerated.
                                    IEnumerable<ViewSheet> sheetAll = new FilteredElementCollector(docs.Doc).
                                        OfClass(typeof(ViewSheet)).Cast<ViewSheet>().ToList();


                                    // Ids of the source plans that were copied, used to test each
                                    // sheet's viewports.
                                    var concurrentPlanIds = planCopies.Keys.Select(e => e.Id);

                                    foreach (var sheet in sheetAll)
                                    {
                                        ICollection<ElementId> ids = sheet.GetAllViewports();
                                        // A sheet qualifies only when every one of its viewports
                                        // shows a copied source plan; sheets with no viewports or
                                        // with any other view are skipped.
                                        if (ids.Count > 0)
                                        {
                                            var ports = ids.Select(e => docs.Doc.GetElement(e) as Viewport);
                                            if (ports.Count() > 0)
                                                if (ports.Where(e => concurrentPlanIds.Contains(e.ViewId)).Count() == ports.Count())
                                                {
                                                    var concurrentPorts = ports.Where(e => concurrentPlanIds.Contains(e.ViewId));

                                                    var viewIds = concurrentPorts.Select(e => e.ViewId);

                                                    // Swaps the source plans shown on the sheet for
                                                    // their copies, so the new sheet places the imported
                                                    // plans.
                                                    IEnumerable<ViewPlan> aacPlans =
                                                        planCopies.
                                                        Where(e => viewIds.Contains(e.Key.Id)).
                                                        Select(e => e.Value);

                                                    IEnumerable<Item> availablePlans;
                                                    // Every plan GetAvalableAacPlans returns is marked
                                                    // selected. A sheet named "AAC_" plus the original
                                                    // sheet name is then created from them, and the
                                                    // created sheet itself is not kept.
                                                    sheetCmd.RunOperation(new GetAvalableAacPlans(docs.Doc, aacPlans, data), out availablePlans).RunOperation(selectCmd =>
                                                     {
                                                         foreach (var item in availablePlans)
                                                         {
                                                             item.IsSelect = true;
                                                         }
                                                     }).RunOperation(new CreateViewSheet(docs.Doc, data, pool, availablePlans, "AAC_" + sheet.Name), out ViewSheet _);

                                                }
                                        }
                                    }
                                }).
                                  RunOperation(new SetDataArea(docs.Doc, data)).
                                  RunOperation(messageCmd =>
                                  {
                                      // Notifies cost listeners for this document once the AAC
                                      // data has been saved.
                                      Messenger.Default.Send(docs, UpdateType.Cost);

                                      // Joins the failed names with ", " and trims the last
                                      // separator, so ["Area","Zone"] is shown as "Area, Zone".
                                      if (listProjectError.Count > 0)
                                      {
                                          string textMess = string.Empty;
                                          listProjectError.ForEach(e => textMess += e + ", ");
                                          MessageBox.Show(string.Format("Project Information informs: " +
                                              MyAppResource.parameterValueNotPossible, textMess.Substring(0, textMess.Length - 2)), MyAppResource.attention);
                                      }

                                      // Area-plan parameter failures are reported in a separate
                                      // message with the same formatting.
                                      if (listPlanError.Count > 0)
                                      {
                                          string textMess2 = string.Empty;
                                          listPlanError.ForEach(e => textMess2 += e + ", ");
                                          MessageBox.Show(string.Format("Area Plan informs: " +
                                              MyAppResource.parameterValueNotPossible, textMess2.Substring(0, textMess2.Length - 2)), MyAppResource.attention);
                                      }
                                  });

                            #endregion Заргрузка Project

                            // Commits the last open transaction, which covers the sheets,
                            // SetDataArea and everything after the final restart.
                            tr.Commit();
                        }

                        // Merges all committed transactions into one undo entry; this line is
                        // reached only when none of the early exits fired.
                        trg.Assimilate();
                    }

                    // Sent only after a completed import, because the early returns leave the
                    // lambda before this line.
                    Messenger.Default.Send(docs.Doc, typeof(Autodesk.Revit.UI.IExternalApplication));
                });
            }
        }

        /// <summary>
        /// Assigns a view template to a copied floor. A per-scheme entry in TemplateIdsFloorPlan
        /// takes precedence over the single TemplateIdFloorPlan. If the per-scheme id does not
        /// resolve to a View, no template is set and the fallback is not tried.
        /// </summary>
        private void SetTemplateIdsToFloor(Document doc, DataArea data, ViewPlan floor)
        {
            if (data.TemplateIdsFloorPlan != null && data.TemplateIdsFloorPlan.ContainsKey(floor.AreaScheme.Id.IntegerValue))
            {
                View tempView;
                if ((tempView = doc.GetElement(new ElementId(data.TemplateIdsFloorPlan[floor.AreaScheme.Id.IntegerValue])) as View) != null)
                    floor.ViewTemplateId = tempView.Id;
            }
            else
            {
                ElementId templateId = new ElementId(data.TemplateIdFloorPlan);
                if (doc.GetElement(templateId) != null)
                    floor.ViewTemplateId = templateId;
            }
        }
    }
}
