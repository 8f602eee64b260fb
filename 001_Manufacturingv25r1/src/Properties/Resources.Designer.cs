namespace OblaLio.Api.V251.Examples.Properties {
    using System;
    
    
    /// <summary>
    ///   Classe de ressource fortement type, pour la recherche des chaînes localisées, etc.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("OblaLio.Api.V251.Examples.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap activation {
            get {
                object obj = ResourceManager.GetObject("activation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Activation Request.
        /// </summary>
        internal static string activationCommandHint {
            get {
                return ResourceManager.GetString("activationCommandHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Activation Request.
        /// </summary>
        internal static string activationCommandText {
            get {
                return ResourceManager.GetString("activationCommandText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Add Chamfer.
        /// </summary>
        internal static string AddChamfer {
            get {
                return ResourceManager.GetString("AddChamfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap AddColorFacesByType {
            get {
                object obj = ResourceManager.GetObject("AddColorFacesByType", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Assigne une couleur aux faces en fonction de leur type..
        /// </summary>
        internal static string AddColorFacesByTypeHint {
            get {
                return ResourceManager.GetString("AddColorFacesByTypeHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Add Color Faces By Type.
        /// </summary>
        internal static string AddColorFacesByTypeText {
            get {
                return ResourceManager.GetString("AddColorFacesByTypeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Add Holes.
        /// </summary>
        internal static string AddHole {
            get {
                return ResourceManager.GetString("AddHole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Add Cuts and Holes to Material.
        /// </summary>
        internal static string AddInManifestInfo {
            get {
                return ResourceManager.GetString("AddInManifestInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Add Radius.
        /// </summary>
        internal static string AddRadius {
            get {
                return ResourceManager.GetString("AddRadius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap AlignToOrigin {
            get {
                object obj = ResourceManager.GetObject("AlignToOrigin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aligne la géométrie sélectionnée avec le repère global.
        /// </summary>
        internal static string AlignToOriginHint {
            get {
                return ResourceManager.GetString("AlignToOriginHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aligner sur l&apos;origine.
        /// </summary>
        internal static string AlignToOriginText {
            get {
                return ResourceManager.GetString("AlignToOriginText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Angle {
            get {
                object obj = ResourceManager.GetObject("Angle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Colore les marqurage d&apos;angles en bleu.
        /// </summary>
        internal static string AngleColorHint {
            get {
                return ResourceManager.GetString("AngleColorHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Couleurs Bleu.
        /// </summary>
        internal static string AngleColorText {
            get {
                return ResourceManager.GetString("AngleColorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Calcule les angles des faces d&apos;un goussett.
        /// </summary>
        internal static string AngleHint {
            get {
                return ResourceManager.GetString("AngleHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Angle moyen entre les surfaces de la sélection.
        /// </summary>
        internal static string AngleMoyenneHint {
            get {
                return ResourceManager.GetString("AngleMoyenneHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Angle moyen.
        /// </summary>
        internal static string AngleMoyenneText {
            get {
                return ResourceManager.GetString("AngleMoyenneText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mesure l&apos;angle entre les extremitées d&apos;une ligne.
        /// </summary>
        internal static string AngleSimplifiedHint {
            get {
                return ResourceManager.GetString("AngleSimplifiedHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Angle simplifié.
        /// </summary>
        internal static string AngleSimplifiedText {
            get {
                return ResourceManager.GetString("AngleSimplifiedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Angle.
        /// </summary>
        internal static string AngleTab {
            get {
                return ResourceManager.GetString("AngleTab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Angle.
        /// </summary>
        internal static string AngleText {
            get {
                return ResourceManager.GetString("AngleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mesure la moyenne des normales de toutes les faces de triangles.
        /// </summary>
        internal static string AngleTriangulatedHint {
            get {
                return ResourceManager.GetString("AngleTriangulatedHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Angle Triangulé.
        /// </summary>
        internal static string AngleTriangulatedText {
            get {
                return ResourceManager.GetString("AngleTriangulatedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annotation.
        /// </summary>
        internal static string AnnotationLayerName {
            get {
                return ResourceManager.GetString("AnnotationLayerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annotations.
        /// </summary>
        internal static string AnnotationLayerNameText {
            get {
                return ResourceManager.GetString("AnnotationLayerNameText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Plan d&apos;annotations.
        /// </summary>
        internal static string AnnotationPlaneLayerNameText {
            get {
                return ResourceManager.GetString("AnnotationPlaneLayerNameText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Plane annotations.
        /// </summary>
        internal static string AnnotationPlaneName {
            get {
                return ResourceManager.GetString("AnnotationPlaneName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Plane annotations.
        /// </summary>
        internal static string AnnotationPlaneNameText {
            get {
                return ResourceManager.GetString("AnnotationPlaneNameText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Projection des appariages.
        /// </summary>
        internal static string AnnotationPlanesLayerName {
            get {
                return ResourceManager.GetString("AnnotationPlanesLayerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Base.
        /// </summary>
        internal static string BaseText {
            get {
                return ResourceManager.GetString("BaseText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dash Size.
        /// </summary>
        internal static string BreakLinesDashSize {
            get {
                return ResourceManager.GetString("BreakLinesDashSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BreakLines.
        /// </summary>
        internal static string BreakLinesLayerName {
            get {
                return ResourceManager.GetString("BreakLinesLayerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Minimum Angle.
        /// </summary>
        internal static string BreakLinesMinimumAngle {
            get {
                return ResourceManager.GetString("BreakLinesMinimumAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Centre de X.
        /// </summary>
        internal static string CenterXText {
            get {
                return ResourceManager.GetString("CenterXText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Centre de Y.
        /// </summary>
        internal static string CenterYText {
            get {
                return ResourceManager.GetString("CenterYText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chanfrein.
        /// </summary>
        internal static string ChanfreinText {
            get {
                return ResourceManager.GetString("ChanfreinText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Option Percage Mortaise.
        /// </summary>
        internal static string checkBoxOptionPercageMortaiseText {
            get {
                return ResourceManager.GetString("checkBoxOptionPercageMortaiseText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Renommer les points.
        /// </summary>
        internal static string checkBoxRenamePointsText {
            get {
                return ResourceManager.GetString("checkBoxRenamePointsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Cintrage {
            get {
                object obj = ResourceManager.GetObject("Cintrage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Créé un cintrage.
        /// </summary>
        internal static string CintrageHint {
            get {
                return ResourceManager.GetString("CintrageHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap CintrageRP {
            get {
                object obj = ResourceManager.GetObject("CintrageRP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cintrage.
        /// </summary>
        internal static string CintrageText {
            get {
                return ResourceManager.GetString("CintrageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Créé un cintrage.
        /// </summary>
        internal static string CintrageWithBendInfosHint {
            get {
                return ResourceManager.GetString("CintrageWithBendInfosHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cintrage.
        /// </summary>
        internal static string CintrageWithBendInfoText {
            get {
                return ResourceManager.GetString("CintrageWithBendInfoText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Circular corner options.
        /// </summary>
        internal static string CircularCornerOptions {
            get {
                return ResourceManager.GetString("CircularCornerOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ferme les lignes.
        /// </summary>
        internal static string CloseAllHint {
            get {
                return ResourceManager.GetString("CloseAllHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Complète lignes.
        /// </summary>
        internal static string CloseAllText {
            get {
                return ResourceManager.GetString("CloseAllText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap CloseWindows {
            get {
                object obj = ResourceManager.GetObject("CloseWindows", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Color.
        /// </summary>
        internal static string ColorText {
            get {
                return ResourceManager.GetString("ColorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Cone {
            get {
                object obj = ResourceManager.GetObject("Cone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Diametre grand rayon ou extremité.
        /// </summary>
        internal static string ConeEndDiameterText {
            get {
                return ResourceManager.GetString("ConeEndDiameterText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hauteur.
        /// </summary>
        internal static string ConeHauteurText {
            get {
                return ResourceManager.GetString("ConeHauteurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pour générer des cone.
        /// </summary>
        internal static string ConeHint {
            get {
                return ResourceManager.GetString("ConeHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ConeImage {
            get {
                object obj = ResourceManager.GetObject("ConeImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cone Creation.
        /// </summary>
        internal static string ConeOptions {
            get {
                return ResourceManager.GetString("ConeOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Diametre petit rayon ou debut.
        /// </summary>
        internal static string ConeStartDiameterText {
            get {
                return ResourceManager.GetString("ConeStartDiameterText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cone.
        /// </summary>
        internal static string ConeText {
            get {
                return ResourceManager.GetString("ConeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Validate creation of the Cone.
        /// </summary>
        internal static string ConeValidateHint {
            get {
                return ResourceManager.GetString("ConeValidateHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ConeValidateImage {
            get {
                object obj = ResourceManager.GetObject("ConeValidateImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Validate creation of the Cone.
        /// </summary>
        internal static string ConeValidateText {
            get {
                return ResourceManager.GetString("ConeValidateText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Faire une copie des éléments courbes ou ligne.
        /// </summary>
        internal static string CopyCurvesHint {
            get {
                return ResourceManager.GetString("CopyCurvesHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Copier les lignes.
        /// </summary>
        internal static string CopyCurvesText {
            get {
                return ResourceManager.GetString("CopyCurvesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Generation de Croquage entre plans.
        /// </summary>
        internal static string CroquageHint {
            get {
                return ResourceManager.GetString("CroquageHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Generation de Croquage entre plans parallèles inverse.
        /// </summary>
        internal static string CroquageInverseHint {
            get {
                return ResourceManager.GetString("CroquageInverseHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Option Croquage Inversé.
        /// </summary>
        internal static string CroquageInverseOptions {
            get {
                return ResourceManager.GetString("CroquageInverseOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Croquage Inversé.
        /// </summary>
        internal static string CroquageInverseText {
            get {
                return ResourceManager.GetString("CroquageInverseText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Croquage NB Inverse.
        /// </summary>
        internal static string CroquageNBInverseText {
            get {
                return ResourceManager.GetString("CroquageNBInverseText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Option Croquage NB.
        /// </summary>
        internal static string CroquageNBOptionsText {
            get {
                return ResourceManager.GetString("CroquageNBOptionsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Croquage NB.
        /// </summary>
        internal static string CroquageNBText {
            get {
                return ResourceManager.GetString("CroquageNBText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Option Croquage.
        /// </summary>
        internal static string CroquageOptions {
            get {
                return ResourceManager.GetString("CroquageOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Croquage.
        /// </summary>
        internal static string CroquageText {
            get {
                return ResourceManager.GetString("CroquageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Validate Croquage.
        /// </summary>
        internal static string CroquageValidateHint {
            get {
                return ResourceManager.GetString("CroquageValidateHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Validate Croquage.
        /// </summary>
        internal static string CroquageValidateText {
            get {
                return ResourceManager.GetString("CroquageValidateText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Textes.
        /// </summary>
        internal static string CustomToolMiniToolbar {
            get {
                return ResourceManager.GetString("CustomToolMiniToolbar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options.
        /// </summary>
        internal static string CustomToolOptions {
            get {
                return ResourceManager.GetString("CustomToolOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dotted Chain.
        /// </summary>
        internal static string DashChainHint {
            get {
                return ResourceManager.GetString("DashChainHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dashed Chain.
        /// </summary>
        internal static string DashChainText {
            get {
                return ResourceManager.GetString("DashChainText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Non implémenté..
        /// </summary>
        internal static string DashesHint {
            get {
                return ResourceManager.GetString("DashesHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dashes.
        /// </summary>
        internal static string DashesText {
            get {
                return ResourceManager.GetString("DashesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Longueur des tirets.
        /// </summary>
        internal static string DashSizeText {
            get {
                return ResourceManager.GetString("DashSizeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Detach {
            get {
                object obj = ResourceManager.GetObject("Detach", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Détaché les faces de leur solide.
        /// </summary>
        internal static string DetachHint {
            get {
                return ResourceManager.GetString("DetachHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Détacher.
        /// </summary>
        internal static string DetachText {
            get {
                return ResourceManager.GetString("DetachText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Diameter.
        /// </summary>
        internal static string DiameterText {
            get {
                return ResourceManager.GetString("DiameterText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Diametre.
        /// </summary>
        internal static string DiametreText {
            get {
                return ResourceManager.GetString("DiametreText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dimensions.
        /// </summary>
        internal static string DimensionsText {
            get {
                return ResourceManager.GetString("DimensionsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Distance.
        /// </summary>
        internal static string DistanceText {
            get {
                return ResourceManager.GetString("DistanceText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Place des points dans les flanges d&apos;un dxf.
        /// </summary>
        internal static string DxfPointHint {
            get {
                return ResourceManager.GetString("DxfPointHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dxf.
        /// </summary>
        internal static string DxfTab {
            get {
                return ResourceManager.GetString("DxfTab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Epaisseur.
        /// </summary>
        internal static string EpaisseurText {
            get {
                return ResourceManager.GetString("EpaisseurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Export l&apos;esquisse active en .svg pour Illustrator.
        /// </summary>
        internal static string ExportHint {
            get {
                return ResourceManager.GetString("ExportHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ExportImage {
            get {
                object obj = ResourceManager.GetObject("ExportImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Export Image.
        /// </summary>
        internal static string ExportText {
            get {
                return ResourceManager.GetString("ExportText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Filetage {
            get {
                object obj = ResourceManager.GetObject("Filetage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Panel des taudages.
        /// </summary>
        internal static string FiletagePanelHint {
            get {
                return ResourceManager.GetString("FiletagePanelHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Taraudages.
        /// </summary>
        internal static string FiletagePanelText {
            get {
                return ResourceManager.GetString("FiletagePanelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Taraudages.
        /// </summary>
        internal static string FiletageTabText {
            get {
                return ResourceManager.GetString("FiletageTabText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Finds adjacent faces on othervice identically created.
        /// </summary>
        internal static string FindMatchingFacesHint {
            get {
                return ResourceManager.GetString("FindMatchingFacesHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Find Matching Faces.
        /// </summary>
        internal static string FindMatchingFacesText {
            get {
                return ResourceManager.GetString("FindMatchingFacesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Fix {
            get {
                object obj = ResourceManager.GetObject("Fix", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fix.
        /// </summary>
        internal static string FixHint {
            get {
                return ResourceManager.GetString("FixHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fix.
        /// </summary>
        internal static string FixText {
            get {
                return ResourceManager.GetString("FixText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Flat Cutting Lines.
        /// </summary>
        internal static string FlatCuttingLinesLayerName {
            get {
                return ResourceManager.GetString("FlatCuttingLinesLayerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sheet Metal Face.
        /// </summary>
        internal static string FlatFaceLayerName {
            get {
                return ResourceManager.GetString("FlatFaceLayerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sheet Metal Face Lines.
        /// </summary>
        internal static string FlatFaceName {
            get {
                return ResourceManager.GetString("FlatFaceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Flat Medium Engraving.
        /// </summary>
        internal static string FlatMediumEngravingLayerName {
            get {
                return ResourceManager.GetString("FlatMediumEngravingLayerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Flat Pattern.
        /// </summary>
        internal static string FlatPatternText {
            get {
                return ResourceManager.GetString("FlatPatternText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Gap.
        /// </summary>
        internal static string GapText {
            get {
                return ResourceManager.GetString("GapText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Génération de lignes.
        /// </summary>
        internal static string groupBox1Text {
            get {
                return ResourceManager.GetString("groupBox1Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hexagone.
        /// </summary>
        internal static string groupBoxHexagoneText {
            get {
                return ResourceManager.GetString("groupBoxHexagoneText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Grugeage de cercle ou morceau de cercle.
        /// </summary>
        internal static string GrugeageCirculaireText {
            get {
                return ResourceManager.GetString("GrugeageCirculaireText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap GrugeageEdge {
            get {
                object obj = ResourceManager.GetObject("GrugeageEdge", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Grugeage sur coins.
        /// </summary>
        internal static string GrugeageEdgeCornerText {
            get {
                return ResourceManager.GetString("GrugeageEdgeCornerText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Grugeage d&apos;une arrête avec un petit cercle.
        /// </summary>
        internal static string GrugeageEdgeHint {
            get {
                return ResourceManager.GetString("GrugeageEdgeHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Edge Grugage.
        /// </summary>
        internal static string GrugeageEdgeOptions {
            get {
                return ResourceManager.GetString("GrugeageEdgeOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Grugeage des arrêtes.
        /// </summary>
        internal static string GrugeageEdgeSelectionText {
            get {
                return ResourceManager.GetString("GrugeageEdgeSelectionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Grugeage Arrête.
        /// </summary>
        internal static string GrugeageEdgeText {
            get {
                return ResourceManager.GetString("GrugeageEdgeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Grugeage.
        /// </summary>
        internal static string GrugeageStatus {
            get {
                return ResourceManager.GetString("GrugeageStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hauteur.
        /// </summary>
        internal static string HauteurText {
            get {
                return ResourceManager.GetString("HauteurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hauteur max.
        /// </summary>
        internal static string HeightMaxi {
            get {
                return ResourceManager.GetString("HeightMaxi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à NIY.
        /// </summary>
        internal static string HeightTenonTubeText {
            get {
                return ResourceManager.GetString("HeightTenonTubeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hauteur.
        /// </summary>
        internal static string HeightText {
            get {
                return ResourceManager.GetString("HeightText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Hexagone {
            get {
                object obj = ResourceManager.GetObject("Hexagone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap HexagoneFromCylinder {
            get {
                object obj = ResourceManager.GetObject("HexagoneFromCylinder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hexagone.
        /// </summary>
        internal static string HexagoneFromCylinderHint {
            get {
                return ResourceManager.GetString("HexagoneFromCylinderHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hexagone cylinder.
        /// </summary>
        internal static string HexagoneFromCylinderText {
            get {
                return ResourceManager.GetString("HexagoneFromCylinderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hexonage.
        /// </summary>
        internal static string HexagoneHint {
            get {
                return ResourceManager.GetString("HexagoneHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Taraudage.
        /// </summary>
        internal static string HexagoneTaraudageText {
            get {
                return ResourceManager.GetString("HexagoneTaraudageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hexagone.
        /// </summary>
        internal static string HexagoneText {
            get {
                return ResourceManager.GetString("HexagoneText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Import a part in .scdoc.
        /// </summary>
        internal static string ImportBodyHint {
            get {
                return ResourceManager.GetString("ImportBodyHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Import a part in .scdoc.
        /// </summary>
        internal static string ImportBodyText {
            get {
                return ResourceManager.GetString("ImportBodyText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap IntersectCurve {
            get {
                object obj = ResourceManager.GetObject("IntersectCurve", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Calcul l&apos;intersection entre 2 courbes.
        /// </summary>
        internal static string IntersectCurveHint {
            get {
                return ResourceManager.GetString("IntersectCurveHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Intersection entre 2 courbes.
        /// </summary>
        internal static string IntersectCurveText {
            get {
                return ResourceManager.GetString("IntersectCurveText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Is Creating BreakLines.
        /// </summary>
        internal static string IsCreatingBreakLines {
            get {
                return ResourceManager.GetString("IsCreatingBreakLines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Check marking validation.
        /// </summary>
        internal static string JunctionPiquageDoneHint {
            get {
                return ResourceManager.GetString("JunctionPiquageDoneHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hexagone.
        /// </summary>
        internal static string labelHexagoneText {
            get {
                return ResourceManager.GetString("labelHexagoneText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Profondeur.
        /// </summary>
        internal static string labelProfondeurText {
            get {
                return ResourceManager.GetString("labelProfondeurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Largeur (Y).
        /// </summary>
        internal static string LargeurText {
            get {
                return ResourceManager.GetString("LargeurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Length.
        /// </summary>
        internal static string LengthText {
            get {
                return ResourceManager.GetString("LengthText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Bend List.
        /// </summary>
        internal static string ListeBend {
            get {
                return ResourceManager.GetString("ListeBend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Longueur (X).
        /// </summary>
        internal static string LongueurText {
            get {
                return ResourceManager.GetString("LongueurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Machining.
        /// </summary>
        internal static string MachiningTabText {
            get {
                return ResourceManager.GetString("MachiningTabText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options de l&apos;application Manufacturing.
        /// </summary>
        internal static string Manufacturing_v25r1OptionsHint {
            get {
                return ResourceManager.GetString("Manufacturing_v25r1OptionsHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options Manufacturing....
        /// </summary>
        internal static string Manufacturing_v25r1OptionsText {
            get {
                return ResourceManager.GetString("Manufacturing_v25r1OptionsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Marquage {
            get {
                object obj = ResourceManager.GetObject("Marquage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sélectionnez vos pliages.
        /// </summary>
        internal static string MessageBendSelection {
            get {
                return ResourceManager.GetString("MessageBendSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sélectionner les 4 plans de croquage..
        /// </summary>
        internal static string messageSelection1 {
            get {
                return ResourceManager.GetString("messageSelection1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sélectionnez les 4 plans de croquage paralleles 2 a 2.
        /// </summary>
        internal static string messageSelection2 {
            get {
                return ResourceManager.GetString("messageSelection2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Metal Work.
        /// </summary>
        internal static string MetalWorksTabText {
            get {
                return ResourceManager.GetString("MetalWorksTabText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Multiple {
            get {
                object obj = ResourceManager.GetObject("Multiple", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Multiple.
        /// </summary>
        internal static string MultipleHint {
            get {
                return ResourceManager.GetString("MultipleHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Multiple.
        /// </summary>
        internal static string MultipleText {
            get {
                return ResourceManager.GetString("MultipleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pliage.
        /// </summary>
        internal static string NameBendTube {
            get {
                return ResourceManager.GetString("NameBendTube", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Numéro.
        /// </summary>
        internal static string NumberText {
            get {
                return ResourceManager.GetString("NumberText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Goupe des parts.
        /// </summary>
        internal static string PartGroupText {
            get {
                return ResourceManager.GetString("PartGroupText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mets les boucles VBA en mode pause.
        /// </summary>
        internal static string PauseHint {
            get {
                return ResourceManager.GetString("PauseHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap PauseImage {
            get {
                object obj = ResourceManager.GetObject("PauseImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pause.
        /// </summary>
        internal static string PauseText {
            get {
                return ResourceManager.GetString("PauseText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Percage.
        /// </summary>
        internal static string PercageText {
            get {
                return ResourceManager.GetString("PercageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap perimeter_assembly {
            get {
                object obj = ResourceManager.GetObject("perimeter_assembly", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap PlatineChanfrein {
            get {
                object obj = ResourceManager.GetObject("PlatineChanfrein", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap PlatineConge {
            get {
                object obj = ResourceManager.GetObject("PlatineConge", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap PlatineCongeHole {
            get {
                object obj = ResourceManager.GetObject("PlatineCongeHole", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Platine.
        /// </summary>
        internal static string PlatineHint {
            get {
                return ResourceManager.GetString("PlatineHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Platine.
        /// </summary>
        internal static string PlatineOptions {
            get {
                return ResourceManager.GetString("PlatineOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Longueur la platine.
        /// </summary>
        internal static string PlatinePartLongueurText {
            get {
                return ResourceManager.GetString("PlatinePartLongueurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options des parts num.
        /// </summary>
        internal static string PlatinePartOptions {
            get {
                return ResourceManager.GetString("PlatinePartOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Part num..
        /// </summary>
        internal static string PlatinePartText {
            get {
                return ResourceManager.GetString("PlatinePartText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Platines Chanfreins Conges.
        /// </summary>
        internal static string PlatineTabText {
            get {
                return ResourceManager.GetString("PlatineTabText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Platine.
        /// </summary>
        internal static string PlatineText {
            get {
                return ResourceManager.GetString("PlatineText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Execute les boucles de VBA.
        /// </summary>
        internal static string PlayHint {
            get {
                return ResourceManager.GetString("PlayHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap PlayImage {
            get {
                object obj = ResourceManager.GetObject("PlayImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Play.
        /// </summary>
        internal static string PlayText {
            get {
                return ResourceManager.GetString("PlayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap PointsTable {
            get {
                object obj = ResourceManager.GetObject("PointsTable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fill a table with the position of each face&apos;s point in the selected part.
        ///BE CARFULL : do not move point manually after selecting points.
        /// </summary>
        internal static string PointsTableHint {
            get {
                return ResourceManager.GetString("PointsTableHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Points Table.
        /// </summary>
        internal static string PointsTableText {
            get {
                return ResourceManager.GetString("PointsTableText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap PolygonMeshImage {
            get {
                object obj = ResourceManager.GetObject("PolygonMeshImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Position.
        /// </summary>
        internal static string PositionText {
            get {
                return ResourceManager.GetString("PositionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Printing.
        /// </summary>
        internal static string PrintingTabText {
            get {
                return ResourceManager.GetString("PrintingTabText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Rayon.
        /// </summary>
        internal static string RayonText {
            get {
                return ResourceManager.GetString("RayonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Removes empty layers.
        /// </summary>
        internal static string RemoveEmptyLayerHint {
            get {
                return ResourceManager.GetString("RemoveEmptyLayerHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à RemoveEmpty.
        /// </summary>
        internal static string RemoveEmptyLayerText {
            get {
                return ResourceManager.GetString("RemoveEmptyLayerText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Manufacturing.
        /// </summary>
        internal static string Ribbon {
            get {
                return ResourceManager.GetString("Ribbon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ribbon (Beta).
        /// </summary>
        internal static string RibbonBeta {
            get {
                return ResourceManager.GetString("RibbonBeta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Manufacturing_v25r1.
        /// </summary>
        internal static string RibbonTabText {
            get {
                return ResourceManager.GetString("RibbonTabText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Rond.
        /// </summary>
        internal static string RondText {
            get {
                return ResourceManager.GetString("RondText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à OblaLio API Add-In Sample.
        /// </summary>
        internal static string SampleAddIn {
            get {
                return ResourceManager.GetString("SampleAddIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap SaveAsDXF {
            get {
                object obj = ResourceManager.GetObject("SaveAsDXF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Enregistre le fichier en dxf.
        /// </summary>
        internal static string SaveAsDXFHint {
            get {
                return ResourceManager.GetString("SaveAsDXFHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à enregistre Dxf.
        /// </summary>
        internal static string SaveAsDXFText {
            get {
                return ResourceManager.GetString("SaveAsDXFText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Save.
        /// </summary>
        internal static string SaveTabText {
            get {
                return ResourceManager.GetString("SaveTabText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sélection.
        /// </summary>
        internal static string SelectionText {
            get {
                return ResourceManager.GetString("SelectionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tôlerie.
        /// </summary>
        internal static string SheetMetalTabText {
            get {
                return ResourceManager.GetString("SheetMetalTabText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Simplify {
            get {
                object obj = ResourceManager.GetObject("Simplify", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Effectue une simplification sur la sélection unique.
        /// </summary>
        internal static string SimplifyHint {
            get {
                return ResourceManager.GetString("SimplifyHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Simplifier.
        /// </summary>
        internal static string SimplifyTab {
            get {
                return ResourceManager.GetString("SimplifyTab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Simplifier.
        /// </summary>
        internal static string SimplifyText {
            get {
                return ResourceManager.GetString("SimplifyText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Slice {
            get {
                object obj = ResourceManager.GetObject("Slice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Allows you to slice a sheet metal part bend.
        ///You can select up to 4 bends for a quad curve..
        /// </summary>
        internal static string SliceHint {
            get {
                return ResourceManager.GetString("SliceHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Slice.
        /// </summary>
        internal static string SliceTab {
            get {
                return ResourceManager.GetString("SliceTab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Slice.
        /// </summary>
        internal static string SliceText {
            get {
                return ResourceManager.GetString("SliceText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Stitch {
            get {
                object obj = ResourceManager.GetObject("Stitch", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Stitches triangles to create a single solid..
        /// </summary>
        internal static string StitchHint {
            get {
                return ResourceManager.GetString("StitchHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Create a solid.
        /// </summary>
        internal static string StitchText {
            get {
                return ResourceManager.GetString("StitchText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap StitchTriangulated {
            get {
                object obj = ResourceManager.GetObject("StitchTriangulated", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Stitches triangles to create a single solid..
        /// </summary>
        internal static string StitchTriangulatedHint {
            get {
                return ResourceManager.GetString("StitchTriangulatedHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap StitchTriangulatedSelected {
            get {
                object obj = ResourceManager.GetObject("StitchTriangulatedSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Stitches triangles to create a single solid by selected faces...
        /// </summary>
        internal static string StitchTriangulatedSelectedHint {
            get {
                return ResourceManager.GetString("StitchTriangulatedSelectedHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Stitch Selected.
        /// </summary>
        internal static string StitchTriangulatedSelectedText {
            get {
                return ResourceManager.GetString("StitchTriangulatedSelectedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Stitch Shell Maker.
        /// </summary>
        internal static string StitchTriangulatedText {
            get {
                return ResourceManager.GetString("StitchTriangulatedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap SuppressColor {
            get {
                object obj = ResourceManager.GetObject("SuppressColor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Supprime les couleurs des faces du solide.
        /// </summary>
        internal static string SuppressColorHint {
            get {
                return ResourceManager.GetString("SuppressColorHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Remove face coloration.
        /// </summary>
        internal static string SuppressColorText {
            get {
                return ResourceManager.GetString("SuppressColorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Taraudage {
            get {
                object obj = ResourceManager.GetObject("Taraudage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fait les Taraudages.
        /// </summary>
        internal static string TaraudageHint {
            get {
                return ResourceManager.GetString("TaraudageHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Taraudages.
        /// </summary>
        internal static string TaraudageText {
            get {
                return ResourceManager.GetString("TaraudageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Jeu.
        /// </summary>
        internal static string TenonGroupGapText {
            get {
                return ResourceManager.GetString("TenonGroupGapText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tenons et Mortaises.
        /// </summary>
        internal static string TenonGroupText {
            get {
                return ResourceManager.GetString("TenonGroupText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Edition des tenons.
        /// </summary>
        internal static string TenonHint {
            get {
                return ResourceManager.GetString("TenonHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap TenonImage {
            get {
                object obj = ResourceManager.GetObject("TenonImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Jeu Hauteur.
        /// </summary>
        internal static string TenonJeuHauteurText {
            get {
                return ResourceManager.GetString("TenonJeuHauteurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Jeu Largeur.
        /// </summary>
        internal static string TenonJeuLargeurText {
            get {
                return ResourceManager.GetString("TenonJeuLargeurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Jeu Longueur.
        /// </summary>
        internal static string TenonJeuLongueurText {
            get {
                return ResourceManager.GetString("TenonJeuLongueurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Longueur.
        /// </summary>
        internal static string TenonLongueurText {
            get {
                return ResourceManager.GetString("TenonLongueurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Multiple Tenons Mortaises.
        /// </summary>
        internal static string TenonMultipleOptions {
            get {
                return ResourceManager.GetString("TenonMultipleOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Option Tenons Mortaises.
        /// </summary>
        internal static string TenonOptions {
            get {
                return ResourceManager.GetString("TenonOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Quantitées.
        /// </summary>
        internal static string TenonQtyText {
            get {
                return ResourceManager.GetString("TenonQtyText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tenons - Mortaise.
        /// </summary>
        internal static string TenonTabText {
            get {
                return ResourceManager.GetString("TenonTabText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tenon.
        /// </summary>
        internal static string TenonText {
            get {
                return ResourceManager.GetString("TenonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap TenonTube {
            get {
                object obj = ResourceManager.GetObject("TenonTube", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Edition des tenons d&apos;un tube.
        /// </summary>
        internal static string TenonTubeHint {
            get {
                return ResourceManager.GetString("TenonTubeHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tenon Tube in Multiple.
        /// </summary>
        internal static string TenonTubeMultipleOptions {
            get {
                return ResourceManager.GetString("TenonTubeMultipleOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Option Tenons tubes.
        /// </summary>
        internal static string TenonTubeOptions {
            get {
                return ResourceManager.GetString("TenonTubeOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap TenonTubePiquage {
            get {
                object obj = ResourceManager.GetObject("TenonTubePiquage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à En attente..
        /// </summary>
        internal static string TenonTubeStatusText {
            get {
                return ResourceManager.GetString("TenonTubeStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tenon - Tube.
        /// </summary>
        internal static string TenonTubeText {
            get {
                return ResourceManager.GetString("TenonTubeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Validation de la création des Tenons.
        /// </summary>
        internal static string TenonTubeValidateHint {
            get {
                return ResourceManager.GetString("TenonTubeValidateHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Validate Tenon.
        /// </summary>
        internal static string TenonTubeValidateText {
            get {
                return ResourceManager.GetString("TenonTubeValidateText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tesselation Loft.
        /// </summary>
        internal static string TesselateLoftStatusText {
            get {
                return ResourceManager.GetString("TesselateLoftStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tesselation.
        /// </summary>
        internal static string TesselateStatusText {
            get {
                return ResourceManager.GetString("TesselateStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Tessellate {
            get {
                object obj = ResourceManager.GetObject("Tessellate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tesselate.
        /// </summary>
        internal static string TessellateGroupText {
            get {
                return ResourceManager.GetString("TessellateGroupText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tessellate all the Part of an Ensemble or part.
        /// </summary>
        internal static string TessellateHint {
            get {
                return ResourceManager.GetString("TessellateHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap TessellateLoft {
            get {
                object obj = ResourceManager.GetObject("TessellateLoft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tesselate to a Script1.py to calculate an SVR for Machining application.
        /// </summary>
        internal static string TessellateLoft_script1Hint {
            get {
                return ResourceManager.GetString("TessellateLoft_script1Hint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tesselate Loft.
        /// </summary>
        internal static string TessellateLoft_script1Text {
            get {
                return ResourceManager.GetString("TessellateLoft_script1Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à BodyLoft.
        /// </summary>
        internal static string TessellateLoftBodyName {
            get {
                return ResourceManager.GetString("TessellateLoftBodyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tesselation Loft.
        /// </summary>
        internal static string TessellateLoftGroupText {
            get {
                return ResourceManager.GetString("TessellateLoftGroupText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tessellate all the Part of an Ensemble or part.
        ///To be used for scdoc used to CAO application.
        /// </summary>
        internal static string TessellateLoftHint {
            get {
                return ResourceManager.GetString("TessellateLoftHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Number.
        /// </summary>
        internal static string TessellateLoftNumberText {
            get {
                return ResourceManager.GetString("TessellateLoftNumberText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options Tesselation Loft.
        /// </summary>
        internal static string TessellateLoftOptions {
            get {
                return ResourceManager.GetString("TessellateLoftOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tesselate Loft.
        /// </summary>
        internal static string TessellateLoftText {
            get {
                return ResourceManager.GetString("TessellateLoftText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Validate creation pf the Loft.
        /// </summary>
        internal static string TessellateLoftValidateHint {
            get {
                return ResourceManager.GetString("TessellateLoftValidateHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Validate Tesselation Loft.
        /// </summary>
        internal static string TessellateLoftValidateText {
            get {
                return ResourceManager.GetString("TessellateLoftValidateText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Number.
        /// </summary>
        internal static string TessellateNumberText {
            get {
                return ResourceManager.GetString("TessellateNumberText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options Tesselate.
        /// </summary>
        internal static string TessellateOptions {
            get {
                return ResourceManager.GetString("TessellateOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tesselate.
        /// </summary>
        internal static string TessellateText {
            get {
                return ResourceManager.GetString("TessellateText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tesselate.
        /// </summary>
        internal static string TesselletateTab {
            get {
                return ResourceManager.GetString("TesselletateTab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Longueur totale.
        /// </summary>
        internal static string TotalLengthText {
            get {
                return ResourceManager.GetString("TotalLengthText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Diametre.
        /// </summary>
        internal static string Tremie1DiametreText {
            get {
                return ResourceManager.GetString("Tremie1DiametreText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hauteur.
        /// </summary>
        internal static string Tremie1HauteurText {
            get {
                return ResourceManager.GetString("Tremie1HauteurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à editition d&apos;une trémie..
        /// </summary>
        internal static string Tremie1Hint {
            get {
                return ResourceManager.GetString("Tremie1Hint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Tremie1Image {
            get {
                object obj = ResourceManager.GetObject("Tremie1Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Largeur.
        /// </summary>
        internal static string Tremie1LargText {
            get {
                return ResourceManager.GetString("Tremie1LargText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Longueur.
        /// </summary>
        internal static string Tremie1LongText {
            get {
                return ResourceManager.GetString("Tremie1LongText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Option Tremie N°1.
        /// </summary>
        internal static string Tremie1Options {
            get {
                return ResourceManager.GetString("Tremie1Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Trémie.
        /// </summary>
        internal static string Tremie1Text {
            get {
                return ResourceManager.GetString("Tremie1Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Angle.
        /// </summary>
        internal static string TremieDecentreAllAngle1Text {
            get {
                return ResourceManager.GetString("TremieDecentreAllAngle1Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Angle.
        /// </summary>
        internal static string TremieDecentreAllAngleText {
            get {
                return ResourceManager.GetString("TremieDecentreAllAngleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Abscisse Centre.
        /// </summary>
        internal static string TremieDecentreAllCenterXText {
            get {
                return ResourceManager.GetString("TremieDecentreAllCenterXText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ordonnée Centre.
        /// </summary>
        internal static string TremieDecentreAllCenterYText {
            get {
                return ResourceManager.GetString("TremieDecentreAllCenterYText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Croquage.
        /// </summary>
        internal static string TremieDecentreAllCroquageText {
            get {
                return ResourceManager.GetString("TremieDecentreAllCroquageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Diametre decentré.
        /// </summary>
        internal static string TremieDecentreAllDiametreText {
            get {
                return ResourceManager.GetString("TremieDecentreAllDiametreText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Départ.
        /// </summary>
        internal static string TremieDecentreAllGroup1Text {
            get {
                return ResourceManager.GetString("TremieDecentreAllGroup1Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Angle.
        /// </summary>
        internal static string TremieDecentreAllGroupAngleText {
            get {
                return ResourceManager.GetString("TremieDecentreAllGroupAngleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Forme rond carré.
        /// </summary>
        internal static string TremieDecentreAllGroupText {
            get {
                return ResourceManager.GetString("TremieDecentreAllGroupText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hauteur.
        /// </summary>
        internal static string TremieDecentreAllHauteurText {
            get {
                return ResourceManager.GetString("TremieDecentreAllHauteurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Création d&apos;un trou decentré inclinée.
        /// </summary>
        internal static string TremieDecentreAllHint {
            get {
                return ResourceManager.GetString("TremieDecentreAllHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options Trèmie decentré.
        /// </summary>
        internal static string TremieDecentreAllOptions {
            get {
                return ResourceManager.GetString("TremieDecentreAllOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Rayon / Rond.
        /// </summary>
        internal static string TremieDecentreAllRayonText {
            get {
                return ResourceManager.GetString("TremieDecentreAllRayonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Largeur Départ.
        /// </summary>
        internal static string TremieDecentreAllStartLargeurText {
            get {
                return ResourceManager.GetString("TremieDecentreAllStartLargeurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Longeur Départ.
        /// </summary>
        internal static string TremieDecentreAllStartLongueurText {
            get {
                return ResourceManager.GetString("TremieDecentreAllStartLongueurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Trèmie rond decentré.
        /// </summary>
        internal static string TremieDecentreAllText {
            get {
                return ResourceManager.GetString("TremieDecentreAllText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap TremieRectangle {
            get {
                object obj = ResourceManager.GetObject("TremieRectangle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Largeur.
        /// </summary>
        internal static string TremieRectangleEndLargeurText {
            get {
                return ResourceManager.GetString("TremieRectangleEndLargeurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Longeur.
        /// </summary>
        internal static string TremieRectangleEndLongueurText {
            get {
                return ResourceManager.GetString("TremieRectangleEndLongueurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Epaisseure.
        /// </summary>
        internal static string TremieRectangleEpaisseurText {
            get {
                return ResourceManager.GetString("TremieRectangleEpaisseurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Départ.
        /// </summary>
        internal static string TremieRectangleGroupDepartText {
            get {
                return ResourceManager.GetString("TremieRectangleGroupDepartText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Diamètre.
        /// </summary>
        internal static string TremieRectangleGroupDiametreText {
            get {
                return ResourceManager.GetString("TremieRectangleGroupDiametreText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fin.
        /// </summary>
        internal static string TremieRectangleGroupFinText {
            get {
                return ResourceManager.GetString("TremieRectangleGroupFinText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hauteur.
        /// </summary>
        internal static string TremieRectangleGroupHauteurText {
            get {
                return ResourceManager.GetString("TremieRectangleGroupHauteurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Forme Rectangle.
        /// </summary>
        internal static string TremieRectangleGroupText {
            get {
                return ResourceManager.GetString("TremieRectangleGroupText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hauteur.
        /// </summary>
        internal static string TremieRectangleHauteurText {
            get {
                return ResourceManager.GetString("TremieRectangleHauteurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Editition trèmie rectangle pour transition de forme rond a plat..
        /// </summary>
        internal static string TremieRectangleHint {
            get {
                return ResourceManager.GetString("TremieRectangleHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Largeur.
        /// </summary>
        internal static string TremieRectangleLargeurText {
            get {
                return ResourceManager.GetString("TremieRectangleLargeurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Longueur.
        /// </summary>
        internal static string TremieRectangleLongueurText {
            get {
                return ResourceManager.GetString("TremieRectangleLongueurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Option Trèmie rectangle.
        /// </summary>
        internal static string TremieRectangleOptions {
            get {
                return ResourceManager.GetString("TremieRectangleOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Trèmie rectangle.
        /// </summary>
        internal static string TremieRectangleText {
            get {
                return ResourceManager.GetString("TremieRectangleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Valdiation creation In Bend Sheet Metal.
        /// </summary>
        internal static string TremieRectangleValidateHint {
            get {
                return ResourceManager.GetString("TremieRectangleValidateHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Validate rectangle.
        /// </summary>
        internal static string TremieRectangleValidateText {
            get {
                return ResourceManager.GetString("TremieRectangleValidateText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap TremieRondCarreIncline {
            get {
                object obj = ResourceManager.GetObject("TremieRondCarreIncline", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Angle.
        /// </summary>
        internal static string TremieRondCarreInclineAngleText {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineAngleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Angle.
        /// </summary>
        internal static string TremieRondCarreInclineDecentreAngleText {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineDecentreAngleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Décentré Décalé.
        /// </summary>
        internal static string TremieRondCarreInclineDecentreDiametreText {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineDecentreDiametreText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Forme rond carré décalé / décentré.
        /// </summary>
        internal static string TremieRondCarreInclineDecentreGroupText {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineDecentreGroupText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hauteur.
        /// </summary>
        internal static string TremieRondCarreInclineDecentreHauteurText {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineDecentreHauteurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Création d&apos;un trou décentré et incliné.
        /// </summary>
        internal static string TremieRondCarreInclineDecentreHint {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineDecentreHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options rond-carré décentré décalé.
        /// </summary>
        internal static string TremieRondCarreInclineDecentreOptions {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineDecentreOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Rayon/Rond.
        /// </summary>
        internal static string TremieRondCarreInclineDecentreRayonText {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineDecentreRayonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Largeur Départ.
        /// </summary>
        internal static string TremieRondCarreInclineDecentreStartLargeurText {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineDecentreStartLargeurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Longeur Départ.
        /// </summary>
        internal static string TremieRondCarreInclineDecentreStartLongueurText {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineDecentreStartLongueurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Trèmie rond-carré décentré décalé.
        /// </summary>
        internal static string TremieRondCarreInclineDecentreText {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineDecentreText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Diametre.
        /// </summary>
        internal static string TremieRondCarreInclineDiametreText {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineDiametreText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Forme rond carré.
        /// </summary>
        internal static string TremieRondCarreInclineGroupText {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineGroupText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hauteur.
        /// </summary>
        internal static string TremieRondCarreInclineHauteurText {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineHauteurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Création d&apos;un trou inclinée.
        /// </summary>
        internal static string TremieRondCarreInclineHint {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options Trèmie inclinée.
        /// </summary>
        internal static string TremieRondCarreInclineOptions {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Rayon / Rond.
        /// </summary>
        internal static string TremieRondCarreInclineRayonText {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineRayonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Largeur Départ.
        /// </summary>
        internal static string TremieRondCarreInclineStartLargeurText {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineStartLargeurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Longeur Départ.
        /// </summary>
        internal static string TremieRondCarreInclineStartLongueurText {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineStartLongueurText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Trèmie rond-carré inclinée.
        /// </summary>
        internal static string TremieRondCarreInclineText {
            get {
                return ResourceManager.GetString("TremieRondCarreInclineText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Validate creation.
        /// </summary>
        internal static string TremieValidateHint {
            get {
                return ResourceManager.GetString("TremieValidateHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap TremieValidateImage {
            get {
                object obj = ResourceManager.GetObject("TremieValidateImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Validate Trèmie.
        /// </summary>
        internal static string TremieValidateText {
            get {
                return ResourceManager.GetString("TremieValidateText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Exterieure.
        /// </summary>
        internal static string TypeTremieExt {
            get {
                return ResourceManager.GetString("TypeTremieExt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Interieure.
        /// </summary>
        internal static string TypeTremieInt {
            get {
                return ResourceManager.GetString("TypeTremieInt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Type de la Trèmie.
        /// </summary>
        internal static string TypeTremieLabelText {
            get {
                return ResourceManager.GetString("TypeTremieLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Unfold {
            get {
                object obj = ResourceManager.GetObject("Unfold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dépliages des tôles avec courbes d&apos;esquisses si non plannaires.
        /// </summary>
        internal static string UnfoldHint {
            get {
                return ResourceManager.GetString("UnfoldHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez ouvrir un document ayant des lignes non planaires.
        /// </summary>
        internal static string UnfoldNotPlanarError {
            get {
                return ResourceManager.GetString("UnfoldNotPlanarError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Déplier.
        /// </summary>
        internal static string UnfoldTabText {
            get {
                return ResourceManager.GetString("UnfoldTabText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Déplier en courbe.
        /// </summary>
        internal static string UnfoldText {
            get {
                return ResourceManager.GetString("UnfoldText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à {0}
        ///Status: [PLANAR].
        /// </summary>
        internal static string UnfoldVerifyPlanarCommandHint {
            get {
                return ResourceManager.GetString("UnfoldVerifyPlanarCommandHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Verification de planarité de l&apos;esquisse..
        /// </summary>
        internal static string UnfoldVerifyPlanarCommandText {
            get {
                return ResourceManager.GetString("UnfoldVerifyPlanarCommandText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Déplier une courbe doit être plannaire, sinon la courbe sera déformée.
        /// </summary>
        internal static string UnfoldWithCurvesCommandHint {
            get {
                return ResourceManager.GetString("UnfoldWithCurvesCommandHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Déplier courbe.
        /// </summary>
        internal static string UnfoldWithCurvesCommanText {
            get {
                return ResourceManager.GetString("UnfoldWithCurvesCommanText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Validate {
            get {
                object obj = ResourceManager.GetObject("Validate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Valider la création des plis.
        /// </summary>
        internal static string ValidateHint {
            get {
                return ResourceManager.GetString("ValidateHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée de type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ValidateImage {
            get {
                object obj = ResourceManager.GetObject("ValidateImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Validate creation.
        /// </summary>
        internal static string ValidateText {
            get {
                return ResourceManager.GetString("ValidateText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Largeur.
        /// </summary>
        internal static string WidthText {
            get {
                return ResourceManager.GetString("WidthText", resourceCulture);
            }
        }
    }
}
