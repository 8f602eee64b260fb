/*
 * Drives the UnsupportedApplication facade by changing host state underneath it and checking what
 * the facade reports, raises or writes. The changed state covers the modeler and runtime
 * environments, the undo rolling flag, status items, script groups and user settings. Tests that
 * change process-wide values restore them in finally blocks, or remove their handlers, so later
 * tests start from the defaults. KC and KM alias the core and modeler namespaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Unsupported;
using Xunit;
using KC = OblaLio.Core;
using KM = OblaLio.Modeler;

namespace Manufacturing.Tests.Api002
{
    // 002's UnsupportedApplicationStatic through the public UnsupportedApplication facade
    public class UnsupportedApplicationTests
    {
        /// <summary>
        /// Gives a group a settable name. The same object is put on the parameter node and in the
        /// manager's group list, and the manager records run names in Ran.
        /// </summary>
        class ScriptGroup : OblaLio.Scripting.IScriptGroup { public string Name { get; set; } }

        [Fact]
        public void ModelerHostAndRollingStateFollowTheHost()
        {
            // These defaults hold only while the host environments are at their normal values,
            // which the finally block restores.
            Assert.Equal(ModelerType.Parasolid, UnsupportedApplication.Modeler);
            Assert.Equal(HostApplication.OblaLio, UnsupportedApplication.HostApplication);
            try
            {
                KM.ModelerEnvironment.Current = KM.ModelerImplementation.Acis;
                Assert.Equal(ModelerType.Acis, UnsupportedApplication.Modeler);
                // An implementation value with no ModelerType mapping makes the getter throw
                // rather than return a default.
                KM.ModelerEnvironment.Current = (KM.ModelerImplementation)7;
                Assert.Contains("Unexpected modeler", Assert.Throws<InvalidOperationException>(() => UnsupportedApplication.Modeler).Message);
                KC.RuntimeHelper.Current = KC.RuntimeEnvironment.Discovery;
                Assert.Equal(HostApplication.Discovery, UnsupportedApplication.HostApplication);
                // QueryingAssembly maps back to the OblaLio host, like Normal.
                KC.RuntimeHelper.Current = KC.RuntimeEnvironment.QueryingAssembly;
                Assert.Equal(HostApplication.OblaLio, UnsupportedApplication.HostApplication);
                // IsRolling reads the undo manager's rolling flag directly.
                OblaLio.DocumentModel.UndoManagerBase.Instance.IsRolling = true;
                Assert.True(UnsupportedApplication.IsRolling);
            }
            finally
            {
                KM.ModelerEnvironment.Current = KM.ModelerImplementation.Parasolid;
                KC.RuntimeHelper.Current = KC.RuntimeEnvironment.Normal;
                OblaLio.DocumentModel.UndoManagerBase.Instance.IsRolling = false;
            }
            Assert.False(UnsupportedApplication.IsRolling);
        }

        [Fact]
        public void SessionChangedTellsEachSucceededCommandUntilUnsubscribed()
        {
            var heard = new List<ExtendedSessionChangedEventArgs>();
            // The static event passes the Application type as sender, not an instance.
            EventHandler<ExtendedSessionChangedEventArgs> handler = (s, e) => { Assert.Equal(typeof(Application), s); heard.Add(e); };
            UnsupportedApplication.SessionChanged += handler;
            try
            {
                // A task that completes raises one event carrying the command name and a new undo
                // step.
                WriteBlock.ExecuteTask("Déplacer", () => { });
                Assert.Equal("Déplacer", heard.Single().Name);
                Assert.True(heard.Single().UndoStepAdded);
                WriteBlock.ExecuteTask("Interrompue", () => UnsupportedApplication.TerminateCommand());
                Assert.Single(heard); // an interrupted command is not a change
            }
            finally { UnsupportedApplication.SessionChanged -= handler; }
            // With the handler removed, a further command adds nothing.
            WriteBlock.ExecuteTask("Après", () => { });
            Assert.Single(heard);
        }

        [Fact]
        public void NewDocumentsAreCreatedOnlyOutsideAWriteBlock()
        {
            int before = OblaLio.UserInterface.InteractionWindow.Windows.Count;
            // Outside a write block, the call opens one more window, whose document has no bodies.
            UnsupportedApplication.CreateNewDocument();
            Assert.Equal(before + 1, OblaLio.UserInterface.InteractionWindow.Windows.Count);
            Assert.Empty(Window.ActiveWindow.Document.MainPart.Bodies);
            InvalidOperationException refused = null;
            // The exception is captured inside the write block so its message can be checked after
            // the block ends.
            WriteBlock.ExecuteTask("Bloc", () => refused = Assert.Throws<InvalidOperationException>(() => UnsupportedApplication.CreateNewDocument()));
            Assert.Equal("Method should be called outside a WriteBlock", refused.Message);
        }

        [Fact]
        public void StatusItemsReportTheHostMessagesUntilCleared()
        {
            var status = OblaLio.ApplicationManager.Application.StatusInformation;
            status.Add(new KC.StatusInformationItem("Attention", KC.StatusInformationType.Warning));
            status.Add(new KC.StatusInformationItem("Erreur", KC.StatusInformationType.Error));
            // Host status types map one-for-one to StatusMessageType, in insertion order.
            Assert.Equal(new[] { StatusMessageType.Warning, StatusMessageType.Error }, UnsupportedApplication.StatusItems.Select(i => i.Type).ToArray());
            Assert.Equal("Erreur", UnsupportedApplication.StatusItems.Last().Message);
            // Clearing through the facade also empties the host list that StatusItems reads.
            UnsupportedApplication.ClearStatus();
            Assert.Empty(UnsupportedApplication.StatusItems);
        }

        [Fact]
        public void ScriptParametersTakeTheirNewValuesAndRunTheirScripts()
        {
            Document doc = Document.Create();
            var node = new OblaLio.DocumentModel.ScriptParameterNode { Name = "Longueur" };
            node.Groups.Add(new ScriptGroup { Name = "Script A" });
            ((OblaLio.DocumentModel.PartNode)Part.Unwrap("p", doc.MainPart)).Add(new OblaLio.DocumentModel.StoredSelectionTableNode()).Add(node);
            var parameter = (IGroup)DocObject.Wrap(node);
            var manager = (OblaLio.UserInterface.ScriptGroupManager)OblaLio.UserInterface.Session.Current.ScriptingContext.ScriptGroupManager;
            manager.Groups.Add(node.Groups[0]);
            Group plain = Group.Create(doc.MainPart, "Simple", new IDocObject[0]);

            Assert.True(UnsupportedApplication.IsScriptGroupParameter(parameter));
            Assert.False(UnsupportedApplication.IsScriptGroupParameter(plain));
            // The value is stored as the node's PendingValue, and the group's script runs, leaving
            // "Script A" last in Ran.
            Assert.True(UnsupportedApplication.UpdateScriptParameters(new Dictionary<IGroup, double> { { parameter, 0.25 } }));
            Assert.Equal(0.25, node.PendingValue);
            Assert.Equal("Script A", manager.Ran.Last());
            // A plain group is not a script parameter, so the update reports false instead of
            // throwing.
            Assert.False(UnsupportedApplication.UpdateScriptParameters(new Dictionary<IGroup, double> { { plain, 1 } }));
            Assert.Throws<ArgumentNullException>(() => UnsupportedApplication.UpdateScriptParameters(null));
        }

        [Fact]
        public void ImportSettersWriteTheSettingsTheImportOptionsRead()
        {
            UnsupportedApplication.SetHealBodiesOption(true);
            UnsupportedApplication.SetImportFreeCurvesOption(true);
            UnsupportedApplication.SetImportHiddenComponentsAndGeometryOption(true);
            UnsupportedApplication.SetCatiaMapGeometricSetsToGroupsOption(true);
            // ImportOptions.Create reads the user settings the setters just wrote.
            ImportOptions options = ImportOptions.Create();
            Assert.True(options.HealBodies && options.ImportCurves && options.ImportHiddenComponentsAndGeometry && options.Catia.MapGeometricSetsToGroups);
            // A true heal option is stored as body healing level 1.
            Assert.Equal(1, UserSettings.Default.FileSettings.ImportProcessing.BodyHealingLevel);
            UnsupportedApplication.SetHealBodiesOption(false);
            Assert.False(ImportOptions.Create().HealBodies);

            // The translator keeps a per-file-type import mode, so Step alone is set to
            // Lightweight here.
            UnsupportedApplication.SetTranslatorOptions(FileType.Step, ImportType.Lightweight);
            Assert.Equal(OblaLio.Translator.TranslatorOptions.ImportType.Lightweight, OblaLio.Translator.TranslatorOptions.Instance.ImportTypes[KC.FileTypes.Step]);
        }
    }
}
