/*
 * Exposes localized user-facing strings from the assembly's embedded resource table named
 * Incise.FrameworkConfiguration.Properties.UserFacingText, with one static read-only property per
 * entry. Every property goes through the shared ResourceManager, which is built on first access
 * and then reused for the life of the process. Each lookup passes the static Culture value, and
 * while that is null the platform resolves strings with the calling thread's current UI culture.
 * Setting Culture changes the language for every later read from any caller, because the field is
 * shared static state. No string is cached here, so a culture change takes effect on the next
 * property read.
 */
namespace Incise.FrameworkConfiguration.Properties {
    /// <summary>
    /// Marks every member as non-user code, so a debugger set to show only user code steps over
    /// these getters instead of into them.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    public class UserFacingText {
        
        /// <summary>
        /// Null until ResourceManager is first read; after that it holds the single instance every
        /// text property uses.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null unless a caller assigns Culture. Null is passed straight to GetString, which
        /// then falls back to the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Builds nothing and sets no state. Every member is static, so text can be read without an
        /// instance.
        /// </summary>
        public UserFacingText() {
        }
        
        /// <summary>
        /// Hidden from ordinary code completion in editors that honour this attribute, though still
        /// callable.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The check and the assignment are not locked. Two threads arriving together may
                // each build a manager, and the later write replaces the earlier one. Both are
                // built from the same base name and assembly.
                if ((resourceMan == null)) {
                    // The base name must match the embedded resource's full name. The given
                    // assembly holds the neutral strings and is the starting point for probing
                    // satellite assemblies for other cultures.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Incise.FrameworkConfiguration.Properties.UserFacingText", typeof(UserFacingText).Assembly);
                    // The field is written only after the constructor has returned.
                    resourceMan = temp;
                }
                // Returns the same instance on every later call; nothing here resets it.
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Overrides the culture for all lookups in this class, and assigning null restores the
        /// default of the thread's current UI culture. Because it is static, one assignment affects
        /// every thread.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns whatever was last assigned, including null; it does not report the
                // culture actually used for lookups.
                return resourceCulture;
            }
            set {
                // No validation is done, so any CultureInfo is accepted. A culture with no
                // matching satellite resources falls back through its parents to the neutral
                // strings.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each property passes its own name as the resource key. Renaming a property or its
        /// resource entry on its own makes the getter return null, which GetString returns for a
        /// key absent from every culture in the fallback chain. For example, with Culture null and
        /// UI culture fr-CA, the lookup tries fr-CA, then fr, then the neutral resources.
        /// </summary>
        public static string AbutmentCopingText {
            get {
                return ResourceManager.GetString("AbutmentCopingText", resourceCulture);
            }
        }
        
        public static string AbutmentWaxupCopingText {
            get {
                return ResourceManager.GetString("AbutmentWaxupCopingText", resourceCulture);
            }
        }
        
        public static string AnatomicalAbutmentCopingText {
            get {
                return ResourceManager.GetString("AnatomicalAbutmentCopingText", resourceCulture);
            }
        }
        
        public static string AnatomicalCopingText {
            get {
                return ResourceManager.GetString("AnatomicalCopingText", resourceCulture);
            }
        }
        
        public static string AnatomicalPonticText {
            get {
                return ResourceManager.GetString("AnatomicalPonticText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys ending in FamilyText are independent entries. Nothing in this class links a family
        /// label to the member entries listed near it, so any grouping is done by the callers that
        /// pair them.
        /// </summary>
        public static string AnatomicalUnitsFamilyText {
            get {
                return ResourceManager.GetString("AnatomicalUnitsFamilyText", resourceCulture);
            }
        }
        
        public static string AstraTech20UniAbutment3540Text {
            get {
                return ResourceManager.GetString("AstraTech20UniAbutment3540Text", resourceCulture);
            }
        }
        
        public static string AstraTech20UniAbutment4550Text {
            get {
                return ResourceManager.GetString("AstraTech20UniAbutment4550Text", resourceCulture);
            }
        }
        
        public static string AstraTech45UniAbutment3540Text {
            get {
                return ResourceManager.GetString("AstraTech45UniAbutment3540Text", resourceCulture);
            }
        }
        
        public static string AstraTech45UniAbutment4550Text {
            get {
                return ResourceManager.GetString("AstraTech45UniAbutment4550Text", resourceCulture);
            }
        }
        
        public static string AstraTechFamilyText {
            get {
                return ResourceManager.GetString("AstraTechFamilyText", resourceCulture);
            }
        }
        
        public static string AvinentHE35Text {
            get {
                return ResourceManager.GetString("AvinentHE35Text", resourceCulture);
            }
        }
        
        public static string AvinentHE41Text {
            get {
                return ResourceManager.GetString("AvinentHE41Text", resourceCulture);
            }
        }
        
        public static string AvinentHE51Text {
            get {
                return ResourceManager.GetString("AvinentHE51Text", resourceCulture);
            }
        }
        
        public static string AvinentHEFamilyText {
            get {
                return ResourceManager.GetString("AvinentHEFamilyText", resourceCulture);
            }
        }
        
        public static string AvinentTransepithelialText {
            get {
                return ResourceManager.GetString("AvinentTransepithelialText", resourceCulture);
            }
        }
        
        public static string BasicUnitsFamilyText {
            get {
                return ResourceManager.GetString("BasicUnitsFamilyText", resourceCulture);
            }
        }
        
        /// <summary>
        /// If a culture-specific resource file lacks this key, the value comes from a parent
        /// culture or the neutral file instead of failing. A partly translated satellite therefore
        /// shows mixed languages.
        /// </summary>
        public static string Biomet3ICertain34Text {
            get {
                return ResourceManager.GetString("Biomet3ICertain34Text", resourceCulture);
            }
        }
        
        public static string Biomet3ICertain41Text {
            get {
                return ResourceManager.GetString("Biomet3ICertain41Text", resourceCulture);
            }
        }
        
        public static string Biomet3ICertain50Text {
            get {
                return ResourceManager.GetString("Biomet3ICertain50Text", resourceCulture);
            }
        }
        
        public static string Biomet3ICertain60Text {
            get {
                return ResourceManager.GetString("Biomet3ICertain60Text", resourceCulture);
            }
        }
        
        public static string Biomet3IExternalHex34Text {
            get {
                return ResourceManager.GetString("Biomet3IExternalHex34Text", resourceCulture);
            }
        }
        
        public static string Biomet3IExternalHex41Text {
            get {
                return ResourceManager.GetString("Biomet3IExternalHex41Text", resourceCulture);
            }
        }
        
        public static string Biomet3IExternalHex50Text {
            get {
                return ResourceManager.GetString("Biomet3IExternalHex50Text", resourceCulture);
            }
        }
        
        public static string Biomet3IExternalHex60Text {
            get {
                return ResourceManager.GetString("Biomet3IExternalHex60Text", resourceCulture);
            }
        }
        
        public static string Biomet3IFamilyText {
            get {
                return ResourceManager.GetString("Biomet3IFamilyText", resourceCulture);
            }
        }
        
        /// <summary>
        /// This text is returned whatever the locale. Whether cobalt chrome may be chosen is
        /// decided by FrameworkConfiguration.CobaltChromeAllowed, which reads
        /// CultureInfo.CurrentCulture rather than the UI culture or the Culture property used here.
        /// The two can disagree when those cultures differ.
        /// </summary>
        public static string CobaltChromeText {
            get {
                return ResourceManager.GetString("CobaltChromeText", resourceCulture);
            }
        }
        
        /// <summary>
        /// GetString throws if the entry exists but is not a string, and returns null if it is
        /// missing everywhere. Callers that concatenate or measure the result should allow for
        /// null.
        /// </summary>
        public static string CopingText {
            get {
                return ResourceManager.GetString("CopingText", resourceCulture);
            }
        }
        
        public static string CrownBridgeText {
            get {
                return ResourceManager.GetString("CrownBridgeText", resourceCulture);
            }
        }
        
        public static string FullWaxAbutmentCopingText {
            get {
                return ResourceManager.GetString("FullWaxAbutmentCopingText", resourceCulture);
            }
        }
        
        public static string FullWaxCopingText {
            get {
                return ResourceManager.GetString("FullWaxCopingText", resourceCulture);
            }
        }
        
        public static string FullWaxPonticText {
            get {
                return ResourceManager.GetString("FullWaxPonticText", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with every property here, the key string is the property name character for
        /// character. Lookups match the key exactly, so the resource entry must use the same
        /// characters.
        /// </summary>
        public static string FulWaxBridgeText {
            get {
                return ResourceManager.GetString("FulWaxBridgeText", resourceCulture);
            }
        }
        
        public static string ImplantBridgePonticText {
            get {
                return ResourceManager.GetString("ImplantBridgePonticText", resourceCulture);
            }
        }
        
        public static string ImplantBridgeText {
            get {
                return ResourceManager.GetString("ImplantBridgeText", resourceCulture);
            }
        }
        
        public static string LinkAbutmentText {
            get {
                return ResourceManager.GetString("LinkAbutmentText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each read does a fresh lookup under the culture in effect at that moment. A label stored
        /// in a variable keeps its old language after Culture changes.
        /// </summary>
        public static string LooseText {
            get {
                return ResourceManager.GetString("LooseText", resourceCulture);
            }
        }
        
        public static string MediumText {
            get {
                return ResourceManager.GetString("MediumText", resourceCulture);
            }
        }
        
        public static string NeossFamilyText {
            get {
                return ResourceManager.GetString("NeossFamilyText", resourceCulture);
            }
        }
        
        public static string NeossImplantSystemText {
            get {
                return ResourceManager.GetString("NeossImplantSystemText", resourceCulture);
            }
        }
        
        public static string NobelActiveInternal35NPText {
            get {
                return ResourceManager.GetString("NobelActiveInternal35NPText", resourceCulture);
            }
        }
        
        public static string NobelActiveInternal43RPText {
            get {
                return ResourceManager.GetString("NobelActiveInternal43RPText", resourceCulture);
            }
        }
        
        public static string NobelActiveInternal50RPText {
            get {
                return ResourceManager.GetString("NobelActiveInternal50RPText", resourceCulture);
            }
        }
        
        public static string NobelBranemarkMUNPAbutText {
            get {
                return ResourceManager.GetString("NobelBranemarkMUNPAbutText", resourceCulture);
            }
        }
        
        public static string NobelBranemarkMURPAbutText {
            get {
                return ResourceManager.GetString("NobelBranemarkMURPAbutText", resourceCulture);
            }
        }
        
        public static string NobelBranemarkMUWPAbutText {
            get {
                return ResourceManager.GetString("NobelBranemarkMUWPAbutText", resourceCulture);
            }
        }
        
        public static string NobelBranemarkNPText {
            get {
                return ResourceManager.GetString("NobelBranemarkNPText", resourceCulture);
            }
        }
        
        public static string NobelBranemarkRPText {
            get {
                return ResourceManager.GetString("NobelBranemarkRPText", resourceCulture);
            }
        }
        
        public static string NobelBranemarkWPText {
            get {
                return ResourceManager.GetString("NobelBranemarkWPText", resourceCulture);
            }
        }
        
        public static string NobelFamilyText {
            get {
                return ResourceManager.GetString("NobelFamilyText", resourceCulture);
            }
        }
        
        public static string NobelReplace60Text {
            get {
                return ResourceManager.GetString("NobelReplace60Text", resourceCulture);
            }
        }
        
        public static string NobelReplaceNPText {
            get {
                return ResourceManager.GetString("NobelReplaceNPText", resourceCulture);
            }
        }
        
        public static string NobelReplaceRPText {
            get {
                return ResourceManager.GetString("NobelReplaceRPText", resourceCulture);
            }
        }
        
        public static string NobelReplaceWPText {
            get {
                return ResourceManager.GetString("NobelReplaceWPText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the localized label only. It has no link to UnitType.None or to the None
        /// descriptor in FrameworkConfiguration, so callers must pair them themselves.
        /// </summary>
        public static string NoneText {
            get {
                return ResourceManager.GetString("NoneText", resourceCulture);
            }
        }
        
        public static string OsstemExternalNonHex35Text {
            get {
                return ResourceManager.GetString("OsstemExternalNonHex35Text", resourceCulture);
            }
        }
        
        public static string OsstemExternalNonHex41Text {
            get {
                return ResourceManager.GetString("OsstemExternalNonHex41Text", resourceCulture);
            }
        }
        
        public static string OsstemExternalNonHex51Text {
            get {
                return ResourceManager.GetString("OsstemExternalNonHex51Text", resourceCulture);
            }
        }
        
        public static string OsstemExternalNonHexFamilyText {
            get {
                return ResourceManager.GetString("OsstemExternalNonHexFamilyText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Nothing is cached in this class, so every read repeats the lookup. ResourceManager keeps
        /// the resource sets it has loaded, so repeated reads do not reload the file.
        /// </summary>
        public static string OsstemMultiUnit48Text {
            get {
                return ResourceManager.GetString("OsstemMultiUnit48Text", resourceCulture);
            }
        }
        
        public static string OsstemMultiUnitFamilyText {
            get {
                return ResourceManager.GetString("OsstemMultiUnitFamilyText", resourceCulture);
            }
        }
        
        public static string PonticText {
            get {
                return ResourceManager.GetString("PonticText", resourceCulture);
            }
        }
        
        public static string ReferenceText {
            get {
                return ResourceManager.GetString("ReferenceText", resourceCulture);
            }
        }
        
        public static string StraumannBoneLevel33NCText {
            get {
                return ResourceManager.GetString("StraumannBoneLevel33NCText", resourceCulture);
            }
        }
        
        public static string StraumannBoneLevel41RCText {
            get {
                return ResourceManager.GetString("StraumannBoneLevel41RCText", resourceCulture);
            }
        }
        
        public static string StraumannBoneLevel48RCText {
            get {
                return ResourceManager.GetString("StraumannBoneLevel48RCText", resourceCulture);
            }
        }
        
        public static string StraumannFamilyText {
            get {
                return ResourceManager.GetString("StraumannFamilyText", resourceCulture);
            }
        }
        
        public static string StraumannSynOcta48RNText {
            get {
                return ResourceManager.GetString("StraumannSynOcta48RNText", resourceCulture);
            }
        }
        
        public static string StraumannSynOcta65WNText {
            get {
                return ResourceManager.GetString("StraumannSynOcta65WNText", resourceCulture);
            }
        }
        
        public static string ThickText {
            get {
                return ResourceManager.GetString("ThickText", resourceCulture);
            }
        }
        
        public static string ThinText {
            get {
                return ResourceManager.GetString("ThinText", resourceCulture);
            }
        }
        
        public static string TightText {
            get {
                return ResourceManager.GetString("TightText", resourceCulture);
            }
        }
        
        public static string TitaniumForAcrylicText {
            get {
                return ResourceManager.GetString("TitaniumForAcrylicText", resourceCulture);
            }
        }
        
        public static string TitaniumForPorcelainText {
            get {
                return ResourceManager.GetString("TitaniumForPorcelainText", resourceCulture);
            }
        }
        
        public static string TitaniumText {
            get {
                return ResourceManager.GetString("TitaniumText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading any property first triggers creation of ResourceManager, so the first text read
        /// in a process pays the cost of locating and opening the resources.
        /// </summary>
        public static string WaxText {
            get {
                return ResourceManager.GetString("WaxText", resourceCulture);
            }
        }
        
        public static string WaxupCopingText {
            get {
                return ResourceManager.GetString("WaxupCopingText", resourceCulture);
            }
        }
        
        public static string WaxupPonticText {
            get {
                return ResourceManager.GetString("WaxupPonticText", resourceCulture);
            }
        }
        
        public static string WaxupUnitsFamilyText {
            get {
                return ResourceManager.GetString("WaxupUnitsFamilyText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The digit in Zirconia1Text through Zirconia5Text is only part of the key. Nothing here
        /// maps it to a material value or index, so adding another needs both a new resource entry
        /// and a new property.
        /// </summary>
        public static string Zirconia1Text {
            get {
                return ResourceManager.GetString("Zirconia1Text", resourceCulture);
            }
        }
        
        public static string Zirconia2Text {
            get {
                return ResourceManager.GetString("Zirconia2Text", resourceCulture);
            }
        }
        
        public static string Zirconia3Text {
            get {
                return ResourceManager.GetString("Zirconia3Text", resourceCulture);
            }
        }
        
        public static string Zirconia4Text {
            get {
                return ResourceManager.GetString("Zirconia4Text", resourceCulture);
            }
        }
        
        public static string Zirconia5Text {
            get {
                return ResourceManager.GetString("Zirconia5Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// To add an entry, create a resource string under a new key plus a getter of this shape.
        /// Without the getter the text cannot be reached through this class, though
        /// ResourceManager.GetString can still fetch it by key.
        /// </summary>
        public static string ZirconiaText {
            get {
                return ResourceManager.GetString("ZirconiaText", resourceCulture);
            }
        }
    }
}
