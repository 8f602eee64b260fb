/*
 * Acts as the add-in entry point that registers the manufacturing ribbon commands and extension
 * points with the host application. Connect records the add-in for automatic loading in the
 * journal, and GetCustomUI chooses which ribbon resource to hand back from a user setting.
 * Initialize runs each command capsule's own setup and then registers the options page, two
 * selection handlers, two property displays and two sheet-metal form handlers. The nested
 * selection handlers build "select similar" groups from the siblings of a selected bend or form.
 * The remaining classes supply the options page, a circle-area property and file open and save
 * handlers.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Linq;
using System.Drawing.Printing;
using System.IO;
using System.Collections.Generic;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Unsupported;
using Point = OblaLio.Api.V251.Geometry.Point;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Modeler;
using static OblaLio.Api.V251.Modeler.SheetMetal;

namespace OblaLio.Api.V251.Examples
{
    /// <summary>
    /// The one `capsules` array drives all command registration. A new ribbon command therefore
    /// needs both a capsule entry below and a matching id in the ribbon resource text.
    /// </summary>
    public class Manufacturing_v25r1 : AddIn, IExtensibility, ICommandExtensibility, IRibbonExtensibility
    {
        /// <summary>
        /// The id passed here is the same "Manufacturing_v25r1.RibbonTab" id given to the first
        /// capsule, so renaming the tab means changing both places. The method has no failure path
        /// and reports success unconditionally.
        /// </summary>
        public bool Connect()
        {

            // Records AutoLoad of the Manufacturing_v25r1 Add-In (saved to journal when driven)
            JournalMethods.RecordAutoLoadAddIn("Manufacturing_v25r1.RibbonTab", Resources.AddInManifestInfo);



            return true;
        }

        public void Disconnect()
        {

        }

        /// <summary>
        /// The capsules are initialized first, in array order, so tab and label text capsules are
        /// set up before the command capsules listed after them. Handlers are registered
        /// afterwards.
        /// </summary>
        public void Initialize()
        {
            // This walks every entry in the array. A capsule that throws during Initialize stops
            // the loop, and every later capsule and every registration below it are skipped.
            foreach (var c in capsules) c.Initialize();

            // The handler is static, so the subscription holds no reference to this add-in
            // instance.
            Application.ContextMenuOpening += Application_ContextMenuOpening;

            // The page is given a fresh instance here. Its command is created lazily the first
            // time the host reads the Command property.
            Application.AddOptionsPage(new Manufacturing_v25r1OptionsPage());

            // Each selection handler is keyed by the generic type argument, so it is offered only
            // when an object of that interface is selected.
            Application.AddSelectionHandler<ICylindricalBend>(new BendSelectionHandler());
            Application.AddSelectionHandler<ISheetMetalForm>(new FormSelectionHandler());
            // Both property displays are instances of classes defined later in this file.
            // AreaProperty returns a value only for circular design curves.
            Application.AddPropertyDisplay(new DiameterProperty());
            Application.AddPropertyDisplay(new AreaProperty());
            // Two separate sheet-metal form handler instances are added one after the other.
            Application.AddSheetMetalFormHandler(new TemplateFormHandler());
            Application.AddSheetMetalFormHandler(new StarFormHandler());

        }


        static void Application_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            ContextMenu contextMenu = e.ContextMenu;
        }

        /// <summary>
        /// The result is the ribbon markup text taken from resources. A false setting selects the
        /// normal ribbon and a true setting selects the beta ribbon.
        /// </summary>
        public String GetCustomUI()
        {
            // The initial empty value is returned only when neither comparison below matches the
            // setting.
            String customization = "";

            // Equals is used instead of a plain bool test. With a bool setting exactly one of the
            // two branches runs, and the second check doesn't depend on the first.
            if (OblaLio.Api.V251.Examples.Properties.Settings.Default.checkBoxBetaTEXT.Equals(false))
            {
                customization = Resources.Ribbon;
            }

            if (OblaLio.Api.V251.Examples.Properties.Settings.Default.checkBoxBetaTEXT.Equals(true))
            {
                customization = Resources.RibbonBeta;
            }

            return customization;

        }

        #region Visualization Capsules

        /// <summary>
        /// Every element is a CommandCapsule or a subclass of it. The plain CommandCapsule entries
        /// pair a command id with display text from resources for tabs, groups, labels and edit
        /// boxes. The subclasses near the end carry their own command behaviour. The ids follow the
        /// "Manufacturing_v25r1." prefix scheme described by the naming-convention comments, and
        /// the field is readonly, so the set is fixed when the add-in object is constructed.
        /// </summary>
        readonly CommandCapsule[] capsules = new[]
        {

            //Naming convention
            //BUTTON = BUTTON._____
            //EDIT BOX = _____Text
            //TAB = _____Tab
            //LABEL = _____Label
            //UPDOWN = _____NB
            //CHECKBOX = _____Check
            //GROUP BUTTON = _____Group
            //TEXT = _____Text

            #region Tab_Names

            new CommandCapsule( "Manufacturing_v25r1.RibbonTab", Resources.RibbonTabText),

            new CommandCapsule( "Manufacturing_v25r1.UnfoldTab", Resources.UnfoldTabText),

            new CommandCapsule( "Manufacturing_v25r1.MetalWorksTab", Resources.MetalWorksTabText),

            new CommandCapsule( "Manufacturing_v25r1.PlatineTab", Resources.PlatineTabText),

            new CommandCapsule( "Manufacturing_v25r1.SheetMetalTab", Resources.SheetMetalTabText),

            new CommandCapsule( "Manufacturing_v25r1.HexagoneTab", Resources.HexagoneText),

            new CommandCapsule( "Manufacturing_v25r1.MachiningTab", Resources.MachiningTabText),

            new CommandCapsule( "Manufacturing_v25r1.PrintingTab", Resources.PrintingTabText),

            new CommandCapsule( "Manufacturing_v25r1.SaveTab", Resources.SaveTabText),

            #endregion

            #region Tremie1_Label

            new CommandCapsule( "Manufacturing_v25r1.DimensionsText", Resources.DimensionsText),

            new CommandCapsule( "Manufacturing_v25r1.LongueurText", Resources.LongueurText),

            new CommandCapsule( "Manufacturing_v25r1.LargeurText", Resources.LargeurText),

            new CommandCapsule( "Manufacturing_v25r1.HauteurText", Resources.HauteurText),

            new CommandCapsule( "Manufacturing_v25r1.DiametreText", Resources.DiametreText),

            new CommandCapsule( "Manufacturing_v25r1.PercageText", Resources.PercageText),

            new CommandCapsule( "Manufacturing_v25r1.PositionText", Resources.PositionText),

            new CommandCapsule( "Manufacturing_v25r1.RayonText", Resources.RayonText),

            new CommandCapsule( "Manufacturing_v25r1.ChanfreinText", Resources.ChanfreinText),

            #endregion

            #region TremieItem
            //TremieLong
            new CommandCapsule( "Manufacturing_v25r1.Tremie1LongText", Resources.Tremie1LongText),

            //TremieLarg
            new CommandCapsule( "Manufacturing_v25r1.Tremie1LargText", Resources.Tremie1LargText),

            //TremieDiametre
            new CommandCapsule( "Manufacturing_v25r1.Tremie1DiametreText", Resources.Tremie1DiametreText),

            //TremieHauteur
            new CommandCapsule( "Manufacturing_v25r1.Tremie1HauteurText", Resources.Tremie1HauteurText),

            //Base
            new CommandCapsule( "Manufacturing_v25r1.BaseText", Resources.BaseText),

            //Rond
            new CommandCapsule( "Manufacturing_v25r1.RondText", Resources.RondText),

            //Epaisseur
            new CommandCapsule( "Manufacturing_v25r1.EpaisseurText", Resources.EpaisseurText),

            //TenonTab
            new CommandCapsule("Manufacturing_v25r1.TenonTab", Resources.TenonTabText),

            //LabelTremieType
            new CommandCapsule( "Manufacturing_v25r1.TypeTremieLabel", Resources.TypeTremieLabelText),

            //InterneRB
            new CommandCapsule( "Manufacturing_v25r1.TypeTremieInt", Resources.TypeTremieInt),

            //ExterneRB
            new CommandCapsule( "Manufacturing_v25r1.TypeTremieExt", Resources.TypeTremieExt),

            //HautTremie
            new CommandCapsule( "Manufacturing_v25r1.HeightMaxi", Resources.HeightMaxi),

            //Tremie1Rectangle
            new CommandCapsule("Manufacturing_v25r1.TremieRectangleGroupText", Resources.TremieRectangleGroupText),
            new CommandCapsule("Manufacturing_v25r1.TremieRectangleGroupDepartText", Resources.TremieRectangleGroupDepartText),
            new CommandCapsule("Manufacturing_v25r1.TremieRectangleGroupFinText", Resources.TremieRectangleGroupFinText),
            new CommandCapsule("Manufacturing_v25r1.TremieRectangleGroupDiametreText", Resources.TremieRectangleGroupDiametreText),
            new CommandCapsule("Manufacturing_v25r1.TremieRectangleLongueurText", Resources.TremieRectangleLongueurText),
            new CommandCapsule("Manufacturing_v25r1.TremieRectangleLargeurText", Resources.TremieRectangleLargeurText),
            new CommandCapsule("Manufacturing_v25r1.TremieRectangleHauteurText", Resources.TremieRectangleHauteurText),
            new CommandCapsule("Manufacturing_v25r1.TremieRectangleEpaisseurText", Resources.TremieRectangleEpaisseurText),

            //TremieCone
            new CommandCapsule("Manufacturing_v25r1.ConeStartDiameterText", Resources.ConeStartDiameterText),
            new CommandCapsule("Manufacturing_v25r1.ConeEndDiameterText", Resources.ConeEndDiameterText),
            new CommandCapsule("Manufacturing_v25r1.ConeHauteurText", Resources.ConeHauteurText),

            //Tremie de base pour Cone
            new CommandCapsule("Manufacturing_v25r1.TremieRondCarreInclineGroupText", Resources.TremieRondCarreInclineGroupText),
            new CommandCapsule("Manufacturing_v25r1.TremieRondCarreInclineStartLongueurText", Resources.TremieRondCarreInclineStartLongueurText),
            new CommandCapsule("Manufacturing_v25r1.TremieRondCarreInclineStartLargeurText", Resources.TremieRondCarreInclineStartLargeurText),
            new CommandCapsule("Manufacturing_v25r1.TremieRondCarreInclineDiametreText", Resources.TremieRondCarreInclineDiametreText),
            new CommandCapsule("Manufacturing_v25r1.TremieRondCarreInclineHauteurText", Resources.TremieRondCarreInclineHauteurText),
            new CommandCapsule("Manufacturing_v25r1.TremieRondCarreInclineRayonText", Resources.TremieRondCarreInclineRayonText),
            new CommandCapsule("Manufacturing_v25r1.TremieRondCarreInclineAngleText", Resources.TremieRondCarreInclineAngleText),

            //TremieCarré, TremieRond incliné + décentré
            new CommandCapsule("Manufacturing_v25r1.TremieRondCarreInclineDecentreGroupText", Resources.TremieRondCarreInclineDecentreGroupText),
            new CommandCapsule("Manufacturing_v25r1.TremieRondCarreInclineDecentreStartLongueurText", Resources.TremieRondCarreInclineDecentreStartLongueurText),
            new CommandCapsule("Manufacturing_v25r1.TremieRondCarreInclineDecentreStartLargeurText", Resources.TremieRondCarreInclineDecentreStartLargeurText),
            new CommandCapsule("Manufacturing_v25r1.TremieRondCarreInclineDecentreDiametreText", Resources.TremieRondCarreInclineDecentreDiametreText),
            new CommandCapsule("Manufacturing_v25r1.TremieRondCarreInclineDecentreHauteurText", Resources.TremieRondCarreInclineDecentreHauteurText),
            new CommandCapsule("Manufacturing_v25r1.TremieRondCarreInclineDecentreRayonText", Resources.TremieRondCarreInclineDecentreRayonText),
            new CommandCapsule("Manufacturing_v25r1.TremieRondCarreInclineDecentreAngleText", Resources.TremieRondCarreInclineDecentreAngleText),
            
            //TremieDecentréAll
            new CommandCapsule("Manufacturing_v25r1.TremieDecentreAllGroupText", Resources.TremieDecentreAllGroupText),
            new CommandCapsule("Manufacturing_v25r1.TremieDecentreAllGroup1Text", Resources.TremieDecentreAllGroup1Text),
            new CommandCapsule("Manufacturing_v25r1.TremieDecentreAllGroupAngleText", Resources.TremieDecentreAllGroupAngleText),
            new CommandCapsule("Manufacturing_v25r1.TremieDecentreAllStartLongueurText", Resources.TremieDecentreAllStartLongueurText),
            new CommandCapsule("Manufacturing_v25r1.TremieDecentreAllStartLargeurText", Resources.TremieDecentreAllStartLargeurText),
            new CommandCapsule("Manufacturing_v25r1.TremieDecentreAllDiametreText", Resources.TremieDecentreAllDiametreText),
            new CommandCapsule("Manufacturing_v25r1.TremieDecentreAllHauteurText", Resources.TremieDecentreAllHauteurText),
            new CommandCapsule("Manufacturing_v25r1.TremieDecentreAllRayonText", Resources.TremieDecentreAllRayonText),
            new CommandCapsule("Manufacturing_v25r1.TremieDecentreAllAngleText", Resources.TremieDecentreAllAngleText),
            new CommandCapsule("Manufacturing_v25r1.TremieDecentreAllAngle1Text", Resources.TremieDecentreAllAngle1Text),
            new CommandCapsule("Manufacturing_v25r1.TremieDecentreAllCroquageText", Resources.TremieDecentreAllCroquageText),
            new CommandCapsule("Manufacturing_v25r1.TremieDecentreAllCenterXText", Resources.TremieDecentreAllCenterXText),
            new CommandCapsule("Manufacturing_v25r1.TremieDecentreAllCenterYText", Resources.TremieDecentreAllCenterYText),
            new CommandCapsule("Manufacturing_v25r1.CenterXText", Resources.CenterXText),
            new CommandCapsule("Manufacturing_v25r1.CenterYText", Resources.CenterYText),

            //TessellateLoft
            new CommandCapsule("Manufacturing_v25r1.TessellateLoftGroupText", Resources.TessellateLoftGroupText),
            new CommandCapsule("Manufacturing_v25r1.TessellateLoftNumberText", Resources.TessellateLoftNumberText),

            new CommandCapsule("Manufacturing_v25r1.CroquageNBText", Resources.CroquageNBText),
            new CommandCapsule("Manufacturing_v25r1.CroquageNBInverseText", Resources.CroquageNBInverseText),

            //Tessellate variables
            new CommandCapsule("Manufacturing_v25r1.TessellateNumberText", Resources.TessellateNumberText),
            new CommandCapsule("Manufacturing_v25r1.CroquageNBOptionsText", Resources.CroquageNBOptionsText),

            //Simplify
            new CommandCapsule("Manufacturing_v25r1.TessellateGroupText", Resources.TessellateGroupText),
            new CommandCapsule("Manufacturing_v25r1.TesselletateTab", Resources.TesselletateTab),
            new CommandCapsule("Manufacturing_v25r1.SimplifyTab", Resources.SimplifyTab),
            new CommandCapsule("Manufacturing_v25r1.AngleTab", Resources.AngleTab),
            new CommandCapsule("Manufacturing_v25r1.SliceTab", Resources.SliceTab),

            //Platine
            new CommandCapsule("Manufacturing_v25r1.PlatinePartLongueurText", Resources.PlatinePartLongueurText),

            //GRUGEAGE
            new CommandCapsule("Manufacturing_v25r1.GrugeageCirculaire", Resources.GrugeageCirculaireText),
            new CommandCapsule("Manufacturing_v25r1.GrugeageEdgeSelection", Resources.GrugeageEdgeSelectionText),
            new CommandCapsule("Manufacturing_v25r1.GrugeageEdgeCorner", Resources.GrugeageEdgeCornerText),

            new CommandCapsule("Manufacturing_v25r1.Diameter", Resources.DiameterText),
            new CommandCapsule("Manufacturing_v25r1.Selection", Resources.SelectionText),
            new CommandCapsule("Manufacturing_v25r1.Gap", Resources.GapText),
            new CommandCapsule("Manufacturing_v25r1.Distance", Resources.DistanceText),

            //Tenon
            new CommandCapsule("Manufacturing_v25r1.TenonGroupGap", Resources.TenonGroupGapText),
            new CommandCapsule("Manufacturing_v25r1.TenonJeuLargeur", Resources.TenonJeuLargeurText),
            new CommandCapsule("Manufacturing_v25r1.TenonJeuLongueur", Resources.TenonJeuLongueurText),
            new CommandCapsule("Manufacturing_v25r1.TenonJeuHauteur", Resources.TenonJeuHauteurText),
            new CommandCapsule("Manufacturing_v25r1.TenonLongueur", Resources.TenonLongueurText),
            new CommandCapsule("Manufacturing_v25r1.TenonQty", Resources.TenonQtyText),
            new CommandCapsule("Manufacturing_v25r1.HoleTenon", Resources.checkBoxOptionPercageMortaiseText),
            new CommandCapsule("Manufacturing_v25r1.HeightTenonTube", Resources.HeightTenonTubeText),

            new CommandCapsule("Manufacturing_v25r1.Length", Resources.LengthText),
            new CommandCapsule("Manufacturing_v25r1.Width", Resources.WidthText),
            new CommandCapsule("Manufacturing_v25r1.Height", Resources.HeightText),
            new CommandCapsule("Manufacturing_v25r1.Number", Resources.NumberText),

            new CommandCapsule("Manufacturing_v25r1.AddHole", Resources.AddHole),
            new CommandCapsule("Manufacturing_v25r1.AddRadius", Resources.AddRadius),
            new CommandCapsule("Manufacturing_v25r1.AddChamfer", Resources.AddChamfer),

            //DXF
            new CommandCapsule("Manufacturing_v25r1.DxfTab", Resources.DxfTab),

            #endregion

            #region Capsules

            new Tremie1Capsule(),
            new TremieValidateCapsule(),
            new TremieRectangleCapsule(),
            new TremieRectangleValidateCapsule(),
            new ConeCapsule(),
            new ConeValidateCapsule(),
            new TremieRondCarreInclineCapsule(),
            new TremieRondCarreInclineValidateCapsule(),
            new SliceCapsule(),
            new DetachCapsule(),
            new TessellateLoftCapsule(),
            new TessellateLoftValidateCapsule(),
            new StitchCapsule(),
            new UnfoldCapsule(),
            new activationCapsule(),
            new CloseAllCapsule(),
            new SaveAsDXFCapsule(),
            new CroquageCapsule(),
            new CroquageValidateCapsule(),
            new CroquageInverseCapsule(),
            new CroquageInverseValidateCapsule(),
            new TremieRondCarreInclineDecentreCapsule(),
            new TremieRondCarreInclineDecentreValidateCapsule(),
            new TessellateCapsule(),
            new TessellateValidateCapsule(),
            new SimplifyCapsule(),
            new AngleCapsule(),
            new AngleTriangulatedCapsule(),
            new StitchTriangulatedCapsule(),
            new FixCapsule(),
            new AngleSimplifiedCapsule(),
            new TremieDecentreAllCapsule(),
            new TremieDecentreAllValidateCapsule(),
            new StitchTriangulatedSelectedCapsule(),
            new AngleColorCapsule(),
            new IntersectCurveCapsule(),
            new AngleMoyenneCapsule(),
            new MultipleCapsule(),
            new PlatinePartCapsule(),
            new PlatinePartValidateCapsule(),
            new GrugeageEdgeCapsule(),
            new GrugeageEdgeValidateCapsule(),
            new CintrageWithBendInfoCapsule(),
            new CintrageCapsule(),
            new HexagoneCapsule(),
            new HexagoneFromCylinderCapsule(),
            new AlignToOriginCapsule(),
            new AddColorFacesByTypeCapsule(),
            new SuppressColorCapsule(),
            new TenonMultipleMatrixCapsule(),
            new TenonMultipleMatrixValidateCapsule(),

            //Tenon de bout
            new TenonTubeMultipleCapsule(),
            new TenonTubeMultipleValidateCapsule(),

            //Panel3D
            new FiletagePanel3DCapsule(),
            new TaraudagePanel3DCapsule(),

            new TestReverseCapsule(),

            new JunctionPiquageCapsule(),
            new JunctionPiquageDoneCapsule(),
            new PointsTableCapsule(),
            new DxfPointCapsule(),
            new GetClosestSepCapsule(),
            new ExportCapsule()

            #endregion

        };
        #endregion

        /// <summary>
        /// Offers one selection group made of every bend that shares the selected bend's parent and
        /// has an inner radius no larger than the selected bend's.
        /// </summary>
        private class BendSelectionHandler : SelectionHandler<ICylindricalBend>
        {
            /// <summary>
            /// For example, with sibling bends of inner radius 2, 5 and 8 mm and the 5 mm bend
            /// selected, the group holds the 2 mm and 5 mm bends. The selected bend is included
            /// whenever it is among its parent's children, because it compares equal to itself.
            /// </summary>
            public override ICollection<SelectionResult> CreateSelectionResults(ICylindricalBend selectedObject)
            {
                var result = new List<IDocObject>();
                // Only direct children of the selected bend's parent are scanned, so bends under
                // other parents never join the group.
                foreach (ICylindricalBend bend in selectedObject.Parent.GetChildren<ICylindricalBend>())
                {
                    // CompareLengths compares within the library's length tolerance, so a radius
                    // that differs from the selected one only by rounding counts as equal and is
                    // kept.
                    if (Accuracy.CompareLengths(bend.InnerRadius, selectedObject.InnerRadius) <= 0)
                        result.Add(bend);
                }

                // An empty array is returned instead of a group with no members.
                if (!result.Any())
                    return new SelectionResult[0];

                // The radius in the group title is formatted in the active window's length units,
                // so it reads in whatever units the user is working in.
                string radius = Window.ActiveWindow.Units.Length.Format(selectedObject.InnerRadius);
                string title = string.Format("Bends smaller than or equal to {0}", radius);
                // A single SelectionResult wraps all the matching bends under that title.
                var selectionResult = SelectionResult.Create(title, result);
                return new SelectionResult[] { selectionResult };
            }
        }


        /// <summary>
        /// Offers one selection group of all forms under the same parent whose runtime class
        /// matches the selected form's exactly.
        /// </summary>
        private class FormSelectionHandler : SelectionHandler<ISheetMetalForm>
        {
            public override ICollection<SelectionResult> CreateSelectionResults(ISheetMetalForm selectedObject)
            {
                var result = new List<IDocObject>();
                // As with bends, only the direct siblings of the selected form are considered.
                foreach (ISheetMetalForm form in selectedObject.Parent.GetChildren<ISheetMetalForm>())
                {
                    // Because this uses GetType equality rather than an is-check, a form of a
                    // derived or different concrete class is excluded even if it implements the
                    // same interface.
                    if (form.GetType() == selectedObject.GetType())
                        result.Add(form);
                }

                // Unlike the bend handler, this has no empty check, so one result is always
                // returned with a fixed title.
                var selectionResult = SelectionResult.Create("All forms of same type", result);
                return new SelectionResult[] { selectionResult };
            }
        }


    }

    /// <summary>
    /// Pairs a display name with file extensions through the FileOpenHandler base constructor.
    /// </summary>
    internal class ExportFileOpenHandler : FileOpenHandler
    {
        /// <summary>
        /// Both extensions listed here are given to the base class without a leading dot.
        /// </summary>
        public ExportFileOpenHandler()
            : base("Banana Files", new string[] { "ban", "banana" })
        {
        }

        public override void OpenFile(string path, Window targetWindow)
        {
        }
    }

    /// <summary>
    /// The save handler registers a single extension under the same display name as the open
    /// handler.
    /// </summary>
    internal class ExportFileSaveHandler : FileSaveHandler
    {
        public ExportFileSaveHandler()
            : base("Banana Files", "ban")
        {
        }

        public override void SaveFile(string path)
        {
        }
    }

    /// <summary>
    /// Connects the host's options dialog to the Manufacturing_v25r1OptionsPageControl, passing
    /// load and save requests through to that control.
    /// </summary>
    internal class Manufacturing_v25r1OptionsPage : OptionsPage
    {
        /// <summary>
        /// This field caches the command so that every read of the Command property returns the
        /// same instance.
        /// </summary>
        Command command;

        public override Command Command
        {
            get
            {
                // The command is built on the first read only. Later reads skip the creation, text
                // and image setup and reuse the cached instance.
                if (command == null)
                {
                    command = OblaLio.Api.V251.Command.Create("Manufacturing_v25r1.Manufacturing_v25r1OptionsPage");
                    command.Text = Resources.Manufacturing_v25r1OptionsText;
                    command.Hint = Resources.Manufacturing_v25r1OptionsHint;
                    command.HintImage = Resources.Tremie1Image;

                    // KeepAlive is called once, right after creation, so the cached command is
                    // kept by the API for the add-in's lifetime.
                    Api.KeepAlive(command, true);
                }
                return command;
            }
        }

        /// <summary>
        /// A new control is created on each call. OnLoad and OnSave receive the instance the host
        /// got from here.
        /// </summary>
        public override Control CreateControl()
        {
            return new Manufacturing_v25r1OptionsPageControl();
        }

        /// <summary>
        /// The cast assumes the host passes back the control made by CreateControl. Any other
        /// control type would raise an InvalidCastException.
        /// </summary>
        public override void OnLoad(Control pageControl)
        {
            // LoadOptions fills the control from the stored settings before the page is shown.
            Manufacturing_v25r1OptionsPageControl control = (Manufacturing_v25r1OptionsPageControl)pageControl;
            control.LoadOptions();
        }

        /// <summary>
        /// SaveOptions writes the control's values back when the host saves the options. Like
        /// OnLoad, it depends on the same cast.
        /// </summary>
        public override void OnSave(Control pageControl)
        {
            Manufacturing_v25r1OptionsPageControl control = (Manufacturing_v25r1OptionsPageControl)pageControl;
            control.SaveOptions();
        }
    }

    /// <summary>
    /// Shows a read-only "Area" value under the "Geometry" category for design curves whose shape
    /// is a circle.
    /// </summary>
    class AreaProperty : ReadOnlyPropertyDisplay
    {
        /// <summary>
        /// The two base arguments are the category and the property name shown in the host's
        /// property display.
        /// </summary>
        public AreaProperty()
            : base("Geometry", "Area")
        {
        }

        /// <summary>
        /// The value is pi times the radius squared, formatted in the active window's area units.
        /// For radius 10 mm the area is about 314.16 mm².
        /// </summary>
        public override string GetValue(IDocObject obj)
        {
            // Debug.Assert runs only in debug builds. In a release build a null obj just fails the
            // cast test below and yields null.
            Debug.Assert(obj != null);
            // The as-cast turns any object that isn't a design curve into null, so those objects
            // get no value.
            IDesignCurve designCurve = obj as IDesignCurve;
            if (designCurve != null)
            {
                // The null check that follows covers a curve whose shape gives no Circle, such as
                // a line or an arc of another kind.
                var circle = designCurve.Shape.GetGeometry<OblaLio.Api.V251.Geometry.Circle>();
                if (circle != null)
                {
                    // Radius is squared by multiplying it twice. For radius 2 this gives pi times
                    // 4, about 12.566.
                    double area = Math.PI * circle.Radius * circle.Radius;
                    return Window.ActiveWindow.Units.Area.Format(area);
                }
            }
            // Null is returned for non-curves and non-circles alike.
            return null;
        }
    }
}
