/*
 * Gives typed access to bitmaps embedded in the assembly. Every image property goes through
 * GetBitmap, which asks a single lazily created ResourceManager for the object stored under the
 * property's own name and casts it to Bitmap. The manager is built on the first property read and
 * shared by all later reads, so callers need no set-up call or call order.
 */
namespace TELVILIO.Taceo.Properties {

    /// <summary>
    ///   The strongly-typed resource class of the desktop program's images, read from
    ///   Resources.resx (embedded as TELVILIO.Taceo.Properties.Resources.resources). Each
    ///   property returns a new image.
    /// </summary>
    internal class Resources {

        /// <summary>
        /// Null until ResourceManager is first read. After that it holds the one manager every
        /// lookup uses, so the manager's per-culture resource sets stay cached across lookups.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Internal, so other code in the assembly can fetch resources by name directly through the
        /// same cached manager as the typed properties.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // ReferenceEquals compares by reference, so the null test does not depend on any
                // equality operator.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the embedded resources' manifest name minus its
                    // .resources extension, and is searched for in this class's assembly. If the
                    // namespace or resource file name changes without this string, the first
                    // GetObject throws MissingManifestResourceException instead of returning an
                    // image.
                    resourceMan = new global::System.Resources.ResourceManager("TELVILIO.Taceo.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// No culture is passed, so the lookup uses the current UI culture and falls back to the
        /// neutral resources. An unknown name returns null, and the cast lets null through, so a
        /// misspelled key surfaces later as a null image. A resource that exists but is not a
        /// Bitmap makes the cast throw InvalidCastException.
        /// </summary>
        private static System.Drawing.Bitmap GetBitmap(string name) {
            // Key matching is case-sensitive because IgnoreCase stays at its default of false; for
            // example, "zoomIn" would not find "ZoomIn".
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(name)));
        }

        /// <summary>
        /// Each property passes a literal equal to its own name. Adding an image means adding a
        /// resx entry and a property whose literal matches that entry's key exactly.
        /// </summary>
        internal static System.Drawing.Bitmap ActualSize {
            get { return GetBitmap("ActualSize"); }
        }

        internal static System.Drawing.Bitmap AddBCCRecipient {
            get { return GetBitmap("AddBCCRecipient"); }
        }

        internal static System.Drawing.Bitmap AddRecipient {
            get { return GetBitmap("AddRecipient"); }
        }

        internal static System.Drawing.Bitmap AddRightsGroup {
            get { return GetBitmap("AddRightsGroup"); }
        }

        internal static System.Drawing.Bitmap AddSignature {
            get { return GetBitmap("AddSignature"); }
        }

        internal static System.Drawing.Bitmap BestFit {
            get { return GetBitmap("BestFit"); }
        }

        /// <summary>
        /// ButtonNormal, ButtonRoll and ButtonDown are three separate keys looked up independently,
        /// so a missing one yields null for that property alone.
        /// </summary>
        internal static System.Drawing.Bitmap ButtonDown {
            get { return GetBitmap("ButtonDown"); }
        }

        internal static System.Drawing.Bitmap ButtonNormal {
            get { return GetBitmap("ButtonNormal"); }
        }

        internal static System.Drawing.Bitmap ButtonRoll {
            get { return GetBitmap("ButtonRoll"); }
        }

        internal static System.Drawing.Bitmap BuyNow {
            get { return GetBitmap("BuyNow"); }
        }

        internal static System.Drawing.Bitmap Certificate {
            get { return GetBitmap("Certificate"); }
        }

        internal static System.Drawing.Bitmap Close {
            get { return GetBitmap("Close"); }
        }

        internal static System.Drawing.Bitmap Delete {
            get { return GetBitmap("Delete"); }
        }

        internal static System.Drawing.Bitmap Documents {
            get { return GetBitmap("Documents"); }
        }

        internal static System.Drawing.Bitmap EditorMode {
            get { return GetBitmap("EditorMode"); }
        }

        /// <summary>
        /// Feedback0 through Feedback3 are four keys numbered from zero. Code that builds these
        /// names from an index must use 0 to 3; an index of 4 yields null.
        /// </summary>
        internal static System.Drawing.Bitmap Feedback0 {
            get { return GetBitmap("Feedback0"); }
        }

        internal static System.Drawing.Bitmap Feedback1 {
            get { return GetBitmap("Feedback1"); }
        }

        internal static System.Drawing.Bitmap Feedback2 {
            get { return GetBitmap("Feedback2"); }
        }

        internal static System.Drawing.Bitmap Feedback3 {
            get { return GetBitmap("Feedback3"); }
        }

        internal static System.Drawing.Bitmap File {
            get { return GetBitmap("File"); }
        }

        internal static System.Drawing.Bitmap FirstPage {
            get { return GetBitmap("FirstPage"); }
        }

        internal static System.Drawing.Bitmap Help {
            get { return GetBitmap("Help"); }
        }

        internal static System.Drawing.Bitmap LastPage {
            get { return GetBitmap("LastPage"); }
        }

        internal static System.Drawing.Bitmap New {
            get { return GetBitmap("New"); }
        }

        internal static System.Drawing.Bitmap NextPage {
            get { return GetBitmap("NextPage"); }
        }

        internal static System.Drawing.Bitmap Open {
            get { return GetBitmap("Open"); }
        }

        internal static System.Drawing.Bitmap PageSetup {
            get { return GetBitmap("PageSetup"); }
        }

        /// <summary>
        /// PermitNo and PermitYes are two independent keys, so code choosing between them gets null
        /// only for the one that is missing.
        /// </summary>
        internal static System.Drawing.Bitmap PermitNo {
            get { return GetBitmap("PermitNo"); }
        }

        internal static System.Drawing.Bitmap PermitYes {
            get { return GetBitmap("PermitYes"); }
        }

        internal static System.Drawing.Bitmap PreviousPage {
            get { return GetBitmap("PreviousPage"); }
        }

        internal static System.Drawing.Bitmap Print {
            get { return GetBitmap("Print"); }
        }

        internal static System.Drawing.Bitmap PrintPreview {
            get { return GetBitmap("PrintPreview"); }
        }

        internal static System.Drawing.Bitmap Recipient {
            get { return GetBitmap("Recipient"); }
        }

        internal static System.Drawing.Bitmap RecipientFromAddressBook {
            get { return GetBitmap("RecipientFromAddressBook"); }
        }

        internal static System.Drawing.Bitmap RemoveRecipient {
            get { return GetBitmap("RemoveRecipient"); }
        }

        internal static System.Drawing.Bitmap RemoveRightsGroup {
            get { return GetBitmap("RemoveRightsGroup"); }
        }

        internal static System.Drawing.Bitmap Rename {
            get { return GetBitmap("Rename"); }
        }

        internal static System.Drawing.Bitmap Revert {
            get { return GetBitmap("Revert"); }
        }

        internal static System.Drawing.Bitmap RightsGroup {
            get { return GetBitmap("RightsGroup"); }
        }

        /// <summary>
        /// Rotate, RotateCCW and RotateCW are three distinct stored images; none is produced by
        /// transforming another in code.
        /// </summary>
        internal static System.Drawing.Bitmap Rotate {
            get { return GetBitmap("Rotate"); }
        }

        internal static System.Drawing.Bitmap RotateCCW {
            get { return GetBitmap("RotateCCW"); }
        }

        internal static System.Drawing.Bitmap RotateCW {
            get { return GetBitmap("RotateCW"); }
        }

        internal static System.Drawing.Bitmap Save {
            get { return GetBitmap("Save"); }
        }

        internal static System.Drawing.Bitmap SelectedRightsGroup {
            get { return GetBitmap("SelectedRightsGroup"); }
        }

        internal static System.Drawing.Bitmap Settings {
            get { return GetBitmap("Settings"); }
        }

        internal static System.Drawing.Bitmap SignFile {
            get { return GetBitmap("SignFile"); }
        }

        internal static System.Drawing.Bitmap Signature {
            get { return GetBitmap("Signature"); }
        }

        internal static System.Drawing.Bitmap SignatureRequest {
            get { return GetBitmap("SignatureRequest"); }
        }

        internal static System.Drawing.Bitmap Thumbnails {
            get { return GetBitmap("Thumbnails"); }
        }

        /// <summary>
        /// Each timeline piece has a Hilite twin under its own key, making six entries: Left,
        /// Middle and Right, each plain and highlighted.
        /// </summary>
        internal static System.Drawing.Bitmap TimelineLeft {
            get { return GetBitmap("TimelineLeft"); }
        }

        internal static System.Drawing.Bitmap TimelineLeftHilite {
            get { return GetBitmap("TimelineLeftHilite"); }
        }

        internal static System.Drawing.Bitmap TimelineMiddle {
            get { return GetBitmap("TimelineMiddle"); }
        }

        internal static System.Drawing.Bitmap TimelineMiddleHilite {
            get { return GetBitmap("TimelineMiddleHilite"); }
        }

        internal static System.Drawing.Bitmap TimelineRight {
            get { return GetBitmap("TimelineRight"); }
        }

        internal static System.Drawing.Bitmap TimelineRightHilite {
            get { return GetBitmap("TimelineRightHilite"); }
        }

        internal static System.Drawing.Bitmap Users {
            get { return GetBitmap("Users"); }
        }

        internal static System.Drawing.Bitmap ViewerMode {
            get { return GetBitmap("ViewerMode"); }
        }

        /// <summary>
        /// WizardOne, WizardTwo and WizardThree spell their numbers as words, unlike the
        /// digit-numbered Feedback keys. Names built from an index would not match them.
        /// </summary>
        internal static System.Drawing.Bitmap Wizard {
            get { return GetBitmap("Wizard"); }
        }

        internal static System.Drawing.Bitmap WizardExportIcon {
            get { return GetBitmap("WizardExportIcon"); }
        }

        internal static System.Drawing.Bitmap WizardOne {
            get { return GetBitmap("WizardOne"); }
        }

        internal static System.Drawing.Bitmap WizardPrintIcon {
            get { return GetBitmap("WizardPrintIcon"); }
        }

        internal static System.Drawing.Bitmap WizardThree {
            get { return GetBitmap("WizardThree"); }
        }

        internal static System.Drawing.Bitmap WizardTimelineIcon {
            get { return GetBitmap("WizardTimelineIcon"); }
        }

        internal static System.Drawing.Bitmap WizardTwo {
            get { return GetBitmap("WizardTwo"); }
        }

        internal static System.Drawing.Bitmap WizardViewIcon {
            get { return GetBitmap("WizardViewIcon"); }
        }

        /// <summary>
        /// Zoom, ZoomIn and ZoomOut are three separate keys, each resolved on its own read.
        /// </summary>
        internal static System.Drawing.Bitmap Zoom {
            get { return GetBitmap("Zoom"); }
        }

        internal static System.Drawing.Bitmap ZoomIn {
            get { return GetBitmap("ZoomIn"); }
        }

        /// <summary>
        /// The properties run in ordinal order of their keys, for example SignFile before
        /// Signature. The order has no effect on lookup.
        /// </summary>
        internal static System.Drawing.Bitmap ZoomOut {
            get { return GetBitmap("ZoomOut"); }
        }
    }
}
